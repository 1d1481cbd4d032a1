namespace Rendarel.Resources {
    using System;
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class RendarelStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal RendarelStrings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Rendarel.Resources.RendarelStrings", typeof(RendarelStrings).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all resource lookups.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Communication error.
        /// </summary>
        public static string CommunicationError {
            get {
                return ResourceManager.GetString("CommunicationError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The CRC check of the firmware failed.
        /// </summary>
        public static string ErrorCRC {
            get {
                return ResourceManager.GetString("ErrorCRC", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: please reboot the device and check it.
        /// </summary>
        public static string ErrorPleaseRebootAndCheck {
            get {
                return ResourceManager.GetString("ErrorPleaseRebootAndCheck", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to File not found.
        /// </summary>
        public static string FileNotFound {
            get {
                return ResourceManager.GetString("FileNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The device cannot enter boot mode.
        /// </summary>
        public static string FirmwareUpdateCannotBootmode {
            get {
                return ResourceManager.GetString("FirmwareUpdateCannotBootmode", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The update archive has no header.
        /// </summary>
        public static string FirmwareUpdateHeader {
            get {
                return ResourceManager.GetString("FirmwareUpdateHeader", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The header of the update archive cannot be read.
        /// </summary>
        public static string FirmwareUpdateParseHeader {
            get {
                return ResourceManager.GetString("FirmwareUpdateParseHeader", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The firmware is not meant for this device.
        /// </summary>
        public static string FirmwareUpdateWrongMachine {
            get {
                return ResourceManager.GetString("FirmwareUpdateWrongMachine", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Wrong Modbus frame.
        /// </summary>
        public static string ModbusWrongFrame {
            get {
                return ResourceManager.GetString("ModbusWrongFrame", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to retrieve the file from the device.
        /// </summary>
        public static string UnableToRetrieveFileFromDevice {
            get {
                return ResourceManager.GetString("UnableToRetrieveFileFromDevice", resourceCulture);
            }
        }
    }
}
