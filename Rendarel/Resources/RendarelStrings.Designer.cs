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
        ///   Looks up a localized string similar to Active alarms.
        /// </summary>
        public static string ActiveAlarms {
            get {
                return ResourceManager.GetString("ActiveAlarms", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Alarm history.
        /// </summary>
        public static string AlarmHistory {
            get {
                return ResourceManager.GetString("AlarmHistory", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Alarms.
        /// </summary>
        public static string Alarms {
            get {
                return ResourceManager.GetString("Alarms", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Apply.
        /// </summary>
        public static string Apply {
            get {
                return ResourceManager.GetString("Apply", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Apply the configuration {0} to the device?.
        /// </summary>
        public static string ApplyConfigurationRequest {
            get {
                return ResourceManager.GetString("ApplyConfigurationRequest", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Applying the configuration {0}....
        /// </summary>
        public static string ApplyingConfiguration {
            get {
                return ResourceManager.GetString("ApplyingConfiguration", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bring the phone close to the device to read it.
        /// </summary>
        public static string ApproachNFCToRead {
            get {
                return ResourceManager.GetString("ApproachNFCToRead", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bring the phone close to the device to write it.
        /// </summary>
        public static string ApproachNFCToWrite {
            get {
                return ResourceManager.GetString("ApproachNFCToWrite", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cloud sign-in.
        /// </summary>
        public static string ArmillaAuth {
            get {
                return ResourceManager.GetString("ArmillaAuth", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Armilla environment.
        /// </summary>
        public static string ArmillaEnvironment {
            get {
                return ResourceManager.GetString("ArmillaEnvironment", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bluetooth.
        /// </summary>
        public static string Bluetooth {
            get {
                return ResourceManager.GetString("Bluetooth", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bootloader.
        /// </summary>
        public static string Bootloader {
            get {
                return ResourceManager.GetString("Bootloader", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Browse.
        /// </summary>
        public static string Browse {
            get {
                return ResourceManager.GetString("Browse", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Categories.
        /// </summary>
        public static string Categories {
            get {
                return ResourceManager.GetString("Categories", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Checking the sign-in....
        /// </summary>
        public static string CheckingAuth {
            get {
                return ResourceManager.GetString("CheckingAuth", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Clear logs.
        /// </summary>
        public static string ClearLogs {
            get {
                return ResourceManager.GetString("ClearLogs", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Clone.
        /// </summary>
        public static string Clone {
            get {
                return ResourceManager.GetString("Clone", resourceCulture);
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
        ///   Looks up a localized string similar to {0} imported..
        /// </summary>
        public static string ConfClone0_ImportSucceded {
            get {
                return ResourceManager.GetString("ConfClone0_ImportSucceded", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Configuration wizard.
        /// </summary>
        public static string ConfigurationWizard {
            get {
                return ResourceManager.GetString("ConfigurationWizard", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Configurations.
        /// </summary>
        public static string Configurations {
            get {
                return ResourceManager.GetString("Configurations", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Connect.
        /// </summary>
        public static string Connect {
            get {
                return ResourceManager.GetString("Connect", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The connection to the device was lost..
        /// </summary>
        public static string ConnectionLost {
            get {
                return ResourceManager.GetString("ConnectionLost", resourceCulture);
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
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Delete the configuration?.
        /// </summary>
        public static string DeleteConfigurationRequest {
            get {
                return ResourceManager.GetString("DeleteConfigurationRequest", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Delete it?.
        /// </summary>
        public static string DeleteConfirmation {
            get {
                return ResourceManager.GetString("DeleteConfirmation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Device.
        /// </summary>
        public static string Device {
            get {
                return ResourceManager.GetString("Device", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Device info.
        /// </summary>
        public static string DeviceInfo {
            get {
                return ResourceManager.GetString("DeviceInfo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Device name.
        /// </summary>
        public static string DeviceName {
            get {
                return ResourceManager.GetString("DeviceName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Device settings.
        /// </summary>
        public static string DeviceSettings {
            get {
                return ResourceManager.GetString("DeviceSettings", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Disconnect.
        /// </summary>
        public static string Disconnect {
            get {
                return ResourceManager.GetString("Disconnect", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Edit.
        /// </summary>
        public static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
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
        ///   Looks up a localized string similar to Environment.
        /// </summary>
        public static string Environment {
            get {
                return ResourceManager.GetString("Environment", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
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
        ///   Looks up a localized string similar to Fill in all the fields..
        /// </summary>
        public static string FillAllFields {
            get {
                return ResourceManager.GetString("FillAllFields", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Firmware a.
        /// </summary>
        public static string FirmwareA {
            get {
                return ResourceManager.GetString("FirmwareA", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Firmware b.
        /// </summary>
        public static string FirmwareB {
            get {
                return ResourceManager.GetString("FirmwareB", resourceCulture);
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
        ///   Looks up a localized string similar to Import configuration.
        /// </summary>
        public static string ImportConfiguration {
            get {
                return ResourceManager.GetString("ImportConfiguration", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The configuration {0} could not be imported on {1}: {2}.
        /// </summary>
        public static string ImportConfigurationErrorEmailMessage {
            get {
                return ResourceManager.GetString("ImportConfigurationErrorEmailMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Import of {0} failed.
        /// </summary>
        public static string ImportConfigurationErrorEmailSubject {
            get {
                return ResourceManager.GetString("ImportConfigurationErrorEmailSubject", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The import failed..
        /// </summary>
        public static string ImportFailed {
            get {
                return ResourceManager.GetString("ImportFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Info.
        /// </summary>
        public static string Info {
            get {
                return ResourceManager.GetString("Info", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Initializing the parameters....
        /// </summary>
        public static string InitializingParameters {
            get {
                return ResourceManager.GetString("InitializingParameters", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Type the name of the configuration {0}.
        /// </summary>
        public static string InsertConfigurationName {
            get {
                return ResourceManager.GetString("InsertConfigurationName", resourceCulture);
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
        ///   Looks up a localized string similar to {0} is not a valid configuration name..
        /// </summary>
        public static string InvalidConfigurationName {
            get {
                return ResourceManager.GetString("InvalidConfigurationName", resourceCulture);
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
        ///   Looks up a localized string similar to Language.
        /// </summary>
        public static string Language {
            get {
                return ResourceManager.GetString("Language", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Loading....
        /// </summary>
        public static string Loading {
            get {
                return ResourceManager.GetString("Loading", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Log export settings.
        /// </summary>
        public static string LogFeatureExportSettings {
            get {
                return ResourceManager.GetString("LogFeatureExportSettings", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Manage the log export.
        /// </summary>
        public static string LogFeatureManageSettings {
            get {
                return ResourceManager.GetString("LogFeatureManageSettings", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The sign-in failed..
        /// </summary>
        public static string LoginFail {
            get {
                return ResourceManager.GetString("LoginFail", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Manuals.
        /// </summary>
        public static string Manuals {
            get {
                return ResourceManager.GetString("Manuals", resourceCulture);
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
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The name is too long..
        /// </summary>
        public static string NameTooLong {
            get {
                return ResourceManager.GetString("NameTooLong", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Type the new name of the device.
        /// </summary>
        public static string NewDeviceNameRequest {
            get {
                return ResourceManager.GetString("NewDeviceNameRequest", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Next.
        /// </summary>
        public static string Next {
            get {
                return ResourceManager.GetString("Next", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Configuration {0} loaded.
        /// </summary>
        public static string NfcStatusLoadConfiguration {
            get {
                return ResourceManager.GetString("NfcStatusLoadConfiguration", resourceCulture);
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
        ///   Looks up a localized string similar to Not connected.
        /// </summary>
        public static string NotConnected {
            get {
                return ResourceManager.GetString("NotConnected", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Open configuration request.
        /// </summary>
        public static string OpenConfigurationRequest {
            get {
                return ResourceManager.GetString("OpenConfigurationRequest", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Open configurations.
        /// </summary>
        public static string OpenConfigurations {
            get {
                return ResourceManager.GetString("OpenConfigurations", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Operation complete..
        /// </summary>
        public static string OperationComplete {
            get {
                return ResourceManager.GetString("OperationComplete", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Content packages.
        /// </summary>
        public static string PacketsManager {
            get {
                return ResourceManager.GetString("PacketsManager", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Parameter list.
        /// </summary>
        public static string ParameterList {
            get {
                return ResourceManager.GetString("ParameterList", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The password must be {0} characters long..
        /// </summary>
        public static string PasswordMustBeOfNCharacters {
            get {
                return ResourceManager.GetString("PasswordMustBeOfNCharacters", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Plant.
        /// </summary>
        public static string Plant {
            get {
                return ResourceManager.GetString("Plant", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Apply or revert the changes first..
        /// </summary>
        public static string PleaseApplyOrRevertChanges {
            get {
                return ResourceManager.GetString("PleaseApplyOrRevertChanges", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select the firmware..
        /// </summary>
        public static string PleaseSelectFirmware {
            get {
                return ResourceManager.GetString("PleaseSelectFirmware", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please wait....
        /// </summary>
        public static string PleaseWait {
            get {
                return ResourceManager.GetString("PleaseWait", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The tag holds another project..
        /// </summary>
        public static string ProjectChanged {
            get {
                return ResourceManager.GetString("ProjectChanged", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Register device.
        /// </summary>
        public static string RegisterDevice {
            get {
                return ResourceManager.GetString("RegisterDevice", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The registration failed..
        /// </summary>
        public static string RegisterFailed {
            get {
                return ResourceManager.GetString("RegisterFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The device is registered..
        /// </summary>
        public static string RegisterSuccessfull {
            get {
                return ResourceManager.GetString("RegisterSuccessfull", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remote.
        /// </summary>
        public static string Remote {
            get {
                return ResourceManager.GetString("Remote", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Application settings.
        /// </summary>
        public static string RendareltionSettings {
            get {
                return ResourceManager.GetString("RendareltionSettings", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reset alarms.
        /// </summary>
        public static string ResetAlarms {
            get {
                return ResourceManager.GetString("ResetAlarms", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save the configuration {0}?.
        /// </summary>
        public static string SaveConfiguration {
            get {
                return ResourceManager.GetString("SaveConfiguration", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Saved.
        /// </summary>
        public static string Saved {
            get {
                return ResourceManager.GetString("Saved", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select file.
        /// </summary>
        public static string SelectFile {
            get {
                return ResourceManager.GetString("SelectFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Set time.
        /// </summary>
        public static string SetTime {
            get {
                return ResourceManager.GetString("SetTime", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Set the device clock to the phone's time?.
        /// </summary>
        public static string SetTimeRequest {
            get {
                return ResourceManager.GetString("SetTimeRequest", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Settings.
        /// </summary>
        public static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Share configuration.
        /// </summary>
        public static string ShareConfiguration {
            get {
                return ResourceManager.GetString("ShareConfiguration", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tenant.
        /// </summary>
        public static string Tenant {
            get {
                return ResourceManager.GetString("Tenant", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The operation could not be completed..
        /// </summary>
        public static string UnableToCompleteOperation {
            get {
                return ResourceManager.GetString("UnableToCompleteOperation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to open the device..
        /// </summary>
        public static string UnableToLoadWorkspace {
            get {
                return ResourceManager.GetString("UnableToLoadWorkspace", resourceCulture);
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
        ///   Looks up a localized string similar to Unknown error.
        /// </summary>
        public static string UnknownError {
            get {
                return ResourceManager.GetString("UnknownError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Units of measure.
        /// </summary>
        public static string UoM {
            get {
                return ResourceManager.GetString("UoM", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Update.
        /// </summary>
        public static string Update {
            get {
                return ResourceManager.GetString("Update", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The update was aborted..
        /// </summary>
        public static string UpdateAborted {
            get {
                return ResourceManager.GetString("UpdateAborted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The update failed.
        /// </summary>
        public static string UpdateFailed {
            get {
                return ResourceManager.GetString("UpdateFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The update file is corrupted or not valid..
        /// </summary>
        public static string UpdateFileCorruptedOrNotValid {
            get {
                return ResourceManager.GetString("UpdateFileCorruptedOrNotValid", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Update firmware.
        /// </summary>
        public static string UpdateFirmware {
            get {
                return ResourceManager.GetString("UpdateFirmware", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Update information.
        /// </summary>
        public static string UpdateInfo {
            get {
                return ResourceManager.GetString("UpdateInfo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The update is complete..
        /// </summary>
        public static string UpdateSuccessfull {
            get {
                return ResourceManager.GetString("UpdateSuccessfull", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Updating....
        /// </summary>
        public static string Updating {
            get {
                return ResourceManager.GetString("Updating", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Warning.
        /// </summary>
        public static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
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
