/* Strongly typed access to the strings of TargetingStrings.resx. */
namespace ObvaVex.Targeting.Resources {
    using System;
    
    
    /// <summary>
    ///   A strongly typed resource class for looking up localized strings.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class TargetingStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal TargetingStrings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObvaVex.Targeting.Resources.TargetingStrings", typeof(TargetingStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CRC error parsing the header of the {0} log.
        /// </summary>
        public static string CRCErrorParsingLogHeader {
            get {
                return ResourceManager.GetString("CRCErrorParsingLogHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The data logs are not initialized: call {0} first.
        /// </summary>
        public static string DataLogNotInitialized {
            get {
                return ResourceManager.GetString("DataLogNotInitialized", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Firmware
        /// </summary>
        public static string Firmware {
            get {
                return ResourceManager.GetString("Firmware", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid header length.
        /// </summary>
        public static string InvalidHeaderLength {
            get {
                return ResourceManager.GetString("InvalidHeaderLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to '{0}' is not a valid {1} value.
        /// </summary>
        public static string InvalidValueForKind {
            get {
                return ResourceManager.GetString("InvalidValueForKind", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} is not initialized.
        /// </summary>
        public static string ItemNotInitialized {
            get {
                return ResourceManager.GetString("ItemNotInitialized", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Values of kind {0} are not supported.
        /// </summary>
        public static string KindNotSupported {
            get {
                return ResourceManager.GetString("KindNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layout not found for the log {0}.
        /// </summary>
        public static string LayoutInfoNotFoundForLog {
            get {
                return ResourceManager.GetString("LayoutInfoNotFoundForLog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Log kind {0} is not valid.
        /// </summary>
        public static string LogKindNotValid {
            get {
                return ResourceManager.GetString("LogKindNotValid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Received {0} bytes instead of {1}.
        /// </summary>
        public static string ReceivedNBytesInsteadOf {
            get {
                return ResourceManager.GetString("ReceivedNBytesInsteadOf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The text is longer than {0} characters.
        /// </summary>
        public static string TextTooLong {
            get {
                return ResourceManager.GetString("TextTooLong", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} is greater than the maximum {1}.
        /// </summary>
        public static string ValueGreaterThanMax {
            get {
                return ResourceManager.GetString("ValueGreaterThanMax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} is less than the minimum {1}.
        /// </summary>
        public static string ValueLessThanMin {
            get {
                return ResourceManager.GetString("ValueLessThanMin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wrong CRC of the logs header.
        /// </summary>
        public static string WrongGenericLogsHeaderCRC {
            get {
                return ResourceManager.GetString("WrongGenericLogsHeaderCRC", resourceCulture);
            }
        }
    }
}
