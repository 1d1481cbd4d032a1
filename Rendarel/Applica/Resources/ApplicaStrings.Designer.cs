namespace Applica.Resources {
    using System;

    /// <summary>
    ///   The strings of RendarelStrings that the code and XAML call under their other name.
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ApplicaStrings {

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal ApplicaStrings() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                return global::Rendarel.Resources.RendarelStrings.ResourceManager;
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
        ///   Looks up a localized string similar to Firmware A version.
        /// </summary>
        public static string AFirmwareVersion {
            get {
                return ResourceManager.GetString("AFirmwareVersion", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Accept.
        /// </summary>
        public static string Accept {
            get {
                return ResourceManager.GetString("Accept", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to After.
        /// </summary>
        public static string After {
            get {
                return ResourceManager.GetString("After", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Alarm time start.
        /// </summary>
        public static string AlarmTimeStart {
            get {
                return ResourceManager.GetString("AlarmTimeStart", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Alarm time stop.
        /// </summary>
        public static string AlarmTimeStop {
            get {
                return ResourceManager.GetString("AlarmTimeStop", resourceCulture);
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
        ///   Looks up a localized string similar to Application info.
        /// </summary>
        public static string ApplicationInfo {
            get {
                return ResourceManager.GetString("ApplicationInfo", resourceCulture);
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
        ///   Looks up a localized string similar to Firmware B version.
        /// </summary>
        public static string BFirmwareVersion {
            get {
                return ResourceManager.GetString("BFirmwareVersion", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to BLE firmware.
        /// </summary>
        public static string BLEFirmware {
            get {
                return ResourceManager.GetString("BLEFirmware", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to BLE hardware.
        /// </summary>
        public static string BLEHardware {
            get {
                return ResourceManager.GetString("BLEHardware", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to BLE manufacturer.
        /// </summary>
        public static string BLEManufacturer {
            get {
                return ResourceManager.GetString("BLEManufacturer", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to BLE model.
        /// </summary>
        public static string BLEModel {
            get {
                return ResourceManager.GetString("BLEModel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to BLE serial number.
        /// </summary>
        public static string BLESerial {
            get {
                return ResourceManager.GetString("BLESerial", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Before.
        /// </summary>
        public static string Before {
            get {
                return ResourceManager.GetString("Before", resourceCulture);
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
        ///   Looks up a localized string similar to Boot version.
        /// </summary>
        public static string BootVersion {
            get {
                return ResourceManager.GetString("BootVersion", resourceCulture);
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
        ///   Looks up a localized string similar to Brand name.
        /// </summary>
        public static string BrandName {
            get {
                return ResourceManager.GetString("BrandName", resourceCulture);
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
        ///   Looks up a localized string similar to Changes.
        /// </summary>
        public static string Changes {
            get {
                return ResourceManager.GetString("Changes", resourceCulture);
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
        ///   Looks up a localized string similar to Choose the profile.
        /// </summary>
        public static string ChooseProfile {
            get {
                return ResourceManager.GetString("ChooseProfile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Choose a connection.
        /// </summary>
        public static string ChoseConnection {
            get {
                return ResourceManager.GetString("ChoseConnection", resourceCulture);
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
        ///   Looks up a localized string similar to Clone machine.
        /// </summary>
        public static string CloneMachine {
            get {
                return ResourceManager.GetString("CloneMachine", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The clone was made for another version of the device..
        /// </summary>
        public static string CloneMismatchingVersion {
            get {
                return ResourceManager.GetString("CloneMismatchingVersion", resourceCulture);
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
        ///   Looks up a localized string similar to Configuration wizard.
        /// </summary>
        public static string ConfigurationWizard {
            get {
                return ResourceManager.GetString("ConfigurationWizard", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Connected.
        /// </summary>
        public static string Connected {
            get {
                return ResourceManager.GetString("Connected", resourceCulture);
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
        ///   Looks up a localized string similar to Continue.
        /// </summary>
        public static string Continue {
            get {
                return ResourceManager.GetString("Continue", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Create configuration.
        /// </summary>
        public static string CreateConfiguration {
            get {
                return ResourceManager.GetString("CreateConfiguration", resourceCulture);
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
        ///   Looks up a localized string similar to Type the Modbus node (1-247).
        /// </summary>
        public static string DigitModbusNode {
            get {
                return ResourceManager.GetString("DigitModbusNode", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Disabled.
        /// </summary>
        public static string Disabled {
            get {
                return ResourceManager.GetString("Disabled", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to By using this application you accept its license terms..
        /// </summary>
        public static string DisclaimerText {
            get {
                return ResourceManager.GetString("DisclaimerText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to License agreement.
        /// </summary>
        public static string DisclaimerTitle {
            get {
                return ResourceManager.GetString("DisclaimerTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Disconnect from the device?.
        /// </summary>
        public static string DisconnectRequest {
            get {
                return ResourceManager.GetString("DisconnectRequest", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Disconnecting....
        /// </summary>
        public static string Disconnecting {
            get {
                return ResourceManager.GetString("Disconnecting", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The download failed..
        /// </summary>
        public static string DownloadFailed {
            get {
                return ResourceManager.GetString("DownloadFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Turn on the location service?.
        /// </summary>
        public static string EnableLocationServiceRequest {
            get {
                return ResourceManager.GetString("EnableLocationServiceRequest", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Turn on NFC to connect to the device..
        /// </summary>
        public static string EnableNFCMessage {
            get {
                return ResourceManager.GetString("EnableNFCMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enabled.
        /// </summary>
        public static string Enabled {
            get {
                return ResourceManager.GetString("Enabled", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Search.
        /// </summary>
        public static string EnterSearchTermPlaceHolder {
            get {
                return ResourceManager.GetString("EnterSearchTermPlaceHolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Modbus error code.
        /// </summary>
        public static string ErrorModbusCode {
            get {
                return ResourceManager.GetString("ErrorModbusCode", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Export.
        /// </summary>
        public static string Export {
            get {
                return ResourceManager.GetString("Export", resourceCulture);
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
        ///   Looks up a localized string similar to The tag holds another memory layout..
        /// </summary>
        public static string GeometryMatchError {
            get {
                return ResourceManager.GetString("GeometryMatchError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Import.
        /// </summary>
        public static string Import {
            get {
                return ResourceManager.GetString("Import", resourceCulture);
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
        ///   Looks up a localized string similar to Type the Bluetooth password.
        /// </summary>
        public static string InsertBluetoothPasswordRequest {
            get {
                return ResourceManager.GetString("InsertBluetoothPasswordRequest", resourceCulture);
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
        ///   Looks up a localized string similar to Type the NFC password.
        /// </summary>
        public static string InsertNFCPasswordRequest {
            get {
                return ResourceManager.GetString("InsertNFCPasswordRequest", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Type the password of the profile.
        /// </summary>
        public static string InsertProfilePasswordRequest {
            get {
                return ResourceManager.GetString("InsertProfilePasswordRequest", resourceCulture);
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
        ///   Looks up a localized string similar to The password is not valid for the profile..
        /// </summary>
        public static string InvalidPasswordForProfile {
            get {
                return ResourceManager.GetString("InvalidPasswordForProfile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The file is not a valid zip file..
        /// </summary>
        public static string InvalidZipFile {
            get {
                return ResourceManager.GetString("InvalidZipFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to A configuration named {0} already exists in {1}. Replace it?.
        /// </summary>
        public static string LocalConfigurationAlreadyExist {
            get {
                return ResourceManager.GetString("LocalConfigurationAlreadyExist", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Location service.
        /// </summary>
        public static string LocationService {
            get {
                return ResourceManager.GetString("LocationService", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Turn on the high-precision location?.
        /// </summary>
        public static string LocationServiceHighPrecisionRequest {
            get {
                return ResourceManager.GetString("LocationServiceHighPrecisionRequest", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Send the log export?.
        /// </summary>
        public static string LogFeatureAskToSendExport {
            get {
                return ResourceManager.GetString("LogFeatureAskToSendExport", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Export file name.
        /// </summary>
        public static string LogFeatureDefaultFileName {
            get {
                return ResourceManager.GetString("LogFeatureDefaultFileName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Export receiver e-mail.
        /// </summary>
        public static string LogFeatureDefaultReceiverMail {
            get {
                return ResourceManager.GetString("LogFeatureDefaultReceiverMail", resourceCulture);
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
        ///   Looks up a localized string similar to Export length.
        /// </summary>
        public static string LogFeatureLength {
            get {
                return ResourceManager.GetString("LogFeatureLength", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The e-mail address is not valid..
        /// </summary>
        public static string LogFeatureMailNotValid {
            get {
                return ResourceManager.GetString("LogFeatureMailNotValid", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No export file name is set..
        /// </summary>
        public static string LogFeatureNoDefaultFileNameSet {
            get {
                return ResourceManager.GetString("LogFeatureNoDefaultFileNameSet", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No receiver e-mail is set..
        /// </summary>
        public static string LogFeatureNoDefaultMailSet {
            get {
                return ResourceManager.GetString("LogFeatureNoDefaultMailSet", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The log file could not be written..
        /// </summary>
        public static string LogFileError {
            get {
                return ResourceManager.GetString("LogFileError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to One day.
        /// </summary>
        public static string LogLengthDaily {
            get {
                return ResourceManager.GetString("LogLengthDaily", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to One month.
        /// </summary>
        public static string LogLengthMontly {
            get {
                return ResourceManager.GetString("LogLengthMontly", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to One week.
        /// </summary>
        public static string LogLengthWeekly {
            get {
                return ResourceManager.GetString("LogLengthWeekly", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Login.
        /// </summary>
        public static string Login {
            get {
                return ResourceManager.GetString("Login", resourceCulture);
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
        ///   Looks up a localized string similar to Signed in..
        /// </summary>
        public static string LoginSucceeded {
            get {
                return ResourceManager.GetString("LoginSucceeded", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Logout.
        /// </summary>
        public static string Logout {
            get {
                return ResourceManager.GetString("Logout", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Machine type.
        /// </summary>
        public static string MachineType {
            get {
                return ResourceManager.GetString("MachineType", resourceCulture);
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
        ///   Looks up a localized string similar to Meaningful name.
        /// </summary>
        public static string MeaningfulName {
            get {
                return ResourceManager.GetString("MeaningfulName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The memory layout of the device does not match the package..
        /// </summary>
        public static string MemoryLayoutMismatch {
            get {
                return ResourceManager.GetString("MemoryLayoutMismatch", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No valid parameters were found in the ISAI file..
        /// </summary>
        public static string MessageNoValidMarametersWereFoundInTheISAI {
            get {
                return ResourceManager.GetString("MessageNoValidMarametersWereFoundInTheISAI", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No profile is available for the device..
        /// </summary>
        public static string MissingProfiles {
            get {
                return ResourceManager.GetString("MissingProfiles", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Password.
        /// </summary>
        public static string NFCPasswordPlaceHolder {
            get {
                return ResourceManager.GetString("NFCPasswordPlaceHolder", resourceCulture);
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
        ///   Looks up a localized string similar to A new version of the application is available..
        /// </summary>
        public static string NewVersionAvailable {
            get {
                return ResourceManager.GetString("NewVersionAvailable", resourceCulture);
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
        ///   Looks up a localized string similar to No active alarm.
        /// </summary>
        public static string NoAlarmActive {
            get {
                return ResourceManager.GetString("NoAlarmActive", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No alarm in the history.
        /// </summary>
        public static string NoAlarmHistory {
            get {
                return ResourceManager.GetString("NoAlarmHistory", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No application can open {0}..
        /// </summary>
        public static string NoApplicationsAvailableForTYPE {
            get {
                return ResourceManager.GetString("NoApplicationsAvailableForTYPE", resourceCulture);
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
        ///   Looks up a localized string similar to OEM field.
        /// </summary>
        public static string OemField {
            get {
                return ResourceManager.GetString("OemField", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ok.
        /// </summary>
        public static string Ok {
            get {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Password.
        /// </summary>
        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The password has expired: change it before you start..
        /// </summary>
        public static string PasswordExpiredBeforeToStart {
            get {
                return ResourceManager.GetString("PasswordExpiredBeforeToStart", resourceCulture);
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
        ///   Looks up a localized string similar to Please wait....
        /// </summary>
        public static string PleaseWait {
            get {
                return ResourceManager.GetString("PleaseWait", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Press again to exit.
        /// </summary>
        public static string PressAgainToExit {
            get {
                return ResourceManager.GetString("PressAgainToExit", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Profile.
        /// </summary>
        public static string Profile {
            get {
                return ResourceManager.GetString("Profile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The tag holds another project..
        /// </summary>
        public static string ProjectIDMatchError {
            get {
                return ResourceManager.GetString("ProjectIDMatchError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The tag holds another version of the project..
        /// </summary>
        public static string ProjectVersionMatchError {
            get {
                return ResourceManager.GetString("ProjectVersionMatchError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Read completed.
        /// </summary>
        public static string ReadCompleted {
            get {
                return ResourceManager.GetString("ReadCompleted", resourceCulture);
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
        ///   Looks up a localized string similar to Replace it?.
        /// </summary>
        public static string ReplaceRequest {
            get {
                return ResourceManager.GetString("ReplaceRequest", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save.
        /// </summary>
        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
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
        ///   Looks up a localized string similar to Saving....
        /// </summary>
        public static string Saving {
            get {
                return ResourceManager.GetString("Saving", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The saving failed..
        /// </summary>
        public static string SavingFailed {
            get {
                return ResourceManager.GetString("SavingFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Send report.
        /// </summary>
        public static string SendReport {
            get {
                return ResourceManager.GetString("SendReport", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Serial number.
        /// </summary>
        public static string SerialNumberAcu {
            get {
                return ResourceManager.GetString("SerialNumberAcu", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Active.
        /// </summary>
        public static string TabActive {
            get {
                return ResourceManager.GetString("TabActive", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Clone.
        /// </summary>
        public static string TabCloned {
            get {
                return ResourceManager.GetString("TabCloned", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Factory.
        /// </summary>
        public static string TabDefault {
            get {
                return ResourceManager.GetString("TabDefault", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to History.
        /// </summary>
        public static string TabHistory {
            get {
                return ResourceManager.GetString("TabHistory", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Personal.
        /// </summary>
        public static string TabPersonal {
            get {
                return ResourceManager.GetString("TabPersonal", resourceCulture);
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
        ///   Looks up a localized string similar to Type to search.
        /// </summary>
        public static string TypeToSearch {
            get {
                return ResourceManager.GetString("TypeToSearch", resourceCulture);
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
        ///   Looks up a localized string similar to Unknown error.
        /// </summary>
        public static string UnknownError {
            get {
                return ResourceManager.GetString("UnknownError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Some data types are not supported.
        /// </summary>
        public static string UnsupportedDataTypesFound {
            get {
                return ResourceManager.GetString("UnsupportedDataTypesFound", resourceCulture);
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
        ///   Looks up a localized string similar to Update available.
        /// </summary>
        public static string UpdateAvailable {
            get {
                return ResourceManager.GetString("UpdateAvailable", resourceCulture);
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
        ///   Looks up a localized string similar to Update firmware.
        /// </summary>
        public static string UpdateFirmware {
            get {
                return ResourceManager.GetString("UpdateFirmware", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to User name.
        /// </summary>
        public static string UserName {
            get {
                return ResourceManager.GetString("UserName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Value.
        /// </summary>
        public static string Value {
            get {
                return ResourceManager.GetString("Value", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The value must be between {0} and {1}..
        /// </summary>
        public static string ValueMustBeBetween {
            get {
                return ResourceManager.GetString("ValueMustBeBetween", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Version.
        /// </summary>
        public static string Version {
            get {
                return ResourceManager.GetString("Version", resourceCulture);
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
        ///   Looks up a localized string similar to Write.
        /// </summary>
        public static string Write {
            get {
                return ResourceManager.GetString("Write", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Write completed.
        /// </summary>
        public static string WriteCompleted {
            get {
                return ResourceManager.GetString("WriteCompleted", resourceCulture);
            }
        }
    }
}
