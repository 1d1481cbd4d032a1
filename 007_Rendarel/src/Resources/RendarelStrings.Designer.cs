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
        ///   Looks up a localized string similar to  A new read is required..
        /// </summary>
        public static string ANewReadIsRquired {
            get {
                return ResourceManager.GetString("ANewReadIsRquired", resourceCulture);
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
        ///   Looks up a localized string similar to The data on the tag have changed..
        /// </summary>
        public static string DataHasChanged {
            get {
                return ResourceManager.GetString("DataHasChanged", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to An empty value is not valid..
        /// </summary>
        public static string EmptyValueIsInvalid {
            get {
                return ResourceManager.GetString("EmptyValueIsInvalid", resourceCulture);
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
        ///   Looks up a localized string similar to The inserted value is not valid..
        /// </summary>
        public static string InsertedValueIsNotValid {
            get {
                return ResourceManager.GetString("InsertedValueIsNotValid", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid password..
        /// </summary>
        public static string InvalidPassword {
            get {
                return ResourceManager.GetString("InvalidPassword", resourceCulture);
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
        ///   Looks up a localized string similar to NFC memory read.
        /// </summary>
        public static string NfcStatusMemRead {
            get {
                return ResourceManager.GetString("NfcStatusMemRead", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to NFC memory written.
        /// </summary>
        public static string NfcStatusMemWrite {
            get {
                return ResourceManager.GetString("NfcStatusMemWrite", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No data received..
        /// </summary>
        public static string NoDataReceived {
            get {
                return ResourceManager.GetString("NoDataReceived", resourceCulture);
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

        /// <summary>
        ///   Looks up a localized string similar to Wrong data CRC..
        /// </summary>
        public static string WrongDataCRC {
            get {
                return ResourceManager.GetString("WrongDataCRC", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Wrong data length..
        /// </summary>
        public static string WrongLengthException {
            get {
                return ResourceManager.GetString("WrongLengthException", resourceCulture);
            }
        }
    }
}
