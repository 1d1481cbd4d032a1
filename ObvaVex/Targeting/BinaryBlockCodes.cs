namespace ObvaVex.Targeting
{
  /// <summary>
  /// Codes of the blocks contained in the binary buffer.
  /// </summary>
  public static class BinaryBlockCodes
  {
    // NOTE: this codes can't change! If is required to extend the binary buffer two fields reserved are available,
    // the block code can be used on 16 bit, the reserved field on 15 bit.
    // If you change these values, please verify if and how the device handles back compatibility.

    /// <summary>
    /// Code of the block containing the OS
    /// </summary>
    public const short Os = 5;

    /// <summary>
    /// Code of the block containing the OS rif file.
    /// </summary>
    public const short OsRif = 6;

    /// <summary>
    /// Code of the block containing the Bootloader
    /// </summary>
    public const short Bootloader = 176;

    /// <summary>
    /// Code of the block containing the Bootloader rif file.
    /// </summary>
    public const short BootloaderRif = 177;

    /// <summary>
    /// Code of the block containing the OS rif file associated to a community wide integer safe
    /// </summary>
    public const short OsRifTypeInt32 = 1;

    /// <summary>
    /// Code of the block containing the bootloader rif file associated to a community wide ineger safe
    /// </summary>
    public const short BootloaderRifTypeInt32 = 1;

    /// <summary>
    /// Code of the block containing the Application
    /// </summary>
    public const short Application = 953;

    /// <summary>
    /// Code of the block containing the Application's configuration
    /// </summary>
    public const short ApplicationConfig = 2;

    /// <summary>
    /// Code of the block containing the Application's program organization unit
    /// </summary>
    public const short ApplicationPou = 3;

    /// <summary>
    /// Code of the block containing the Application's Channel configurations
    /// </summary>
    public const short ApplicationChannels = 7;

    /// <summary>
    /// Code of the block containing the Application's wiring configuration
    /// </summary>
    public const short ApplicationInit = 8;

    /// <summary>
    /// Code of the block containing the Application's general type information                     
    /// </summary>
    public const short ApplicationInfo = 9;

    /// <summary>
    /// Code of the block containing the Application's persistence informations
    /// </summary>
    public const short ApplicationPersistence = 10;

    /// <summary>
    /// Code of the block containing the Application's tracking snapshot                 
    /// </summary>
    public const short ApplicationImage = 11;

    /// <summary>
    /// Code of the block containing the embedded variables
    /// </summary>
    public const short ApplicationEmbedded = 12;

    /// <summary>
    /// Code of the block containing the Application's languages
    /// </summary>
    public const short ApplicationLanguage = 13;

    /// <summary>
    /// Code of the block containing the Application's parameter's meta informations
    /// </summary>
    public const short ApplicationMeta = 14;

    /// <summary>
    /// Code of the block containing the Application's fonts
    /// </summary>
    public const short ApplicationFont = 15;

    /// <summary>
    /// Code of the block containing the Application's retentions
    /// </summary>
    public const short ApplicationRetention = 16;

    /// <summary>
    /// Code of the block containing the Application's data log configurations
    /// </summary>
    public const short ApplicationDevice = 17;

    /// <summary>
    /// Code of the block containing the Application's unit of measurements
    /// </summary>
    public const short ApplicationUoM = 18;

    /// <summary>
    /// Code of the block security
    /// </summary>
    public const short Security = 954;

    /// <summary>
    /// Code of the block containing the RSA public key
    /// </summary>
    public const short SecurityRsakey = 1;

    /// <summary>
    /// Code of the block commissioning
    /// </summary>
    public const short Commissioning = 955;

    /// <summary>
    /// Code of the block commissioning configurations
    /// </summary>
    public const short CommissioningInfo = 1;

    /// <summary>
    /// Code of the block commissioning configurations
    /// </summary>
    public const short CommissioningProfiles = 2;

    /// <summary>
    /// Code of the block commissioning configurations
    /// </summary>
    public const short CommissioningNfcCrc = 3;

    /// <summary>
    /// Code of the block commissioning languages
    /// </summary>
    public const short CommissioningLanguages = 4;

    /// <summary>
    /// Code of the block commissioning configurations
    /// </summary>
    public const short CommissioningBinaryConfigurations = 5;

    /// <summary>
    /// Code of the block commissioning configurations
    /// </summary>
    public const short CommissioningTextualConfigurations = 6;

    /// <summary>
    /// Code of the block commissioning configurations
    /// </summary>
    public const short CommissioningStcCrc = 7;

    /// <summary>
    /// Code of the block commissioning configurations
    /// </summary>
    public const short CommissioningProfilesCrc = 8;

    /// <summary>
    /// Code of the block commissioning configurations
    /// </summary>
    public const short CommissioningLanguagesCrc = 9;

    /// <summary>
    /// Code of the block commissioning configurations
    /// </summary>
    public const short CommissioningBinaryConfigurationsCrc = 10;

    /// <summary>
    /// Code of the block commissioning configurations
    /// </summary>
    public const short CommissioningTextualConfigurationsCrc = 11;

    /// <summary>
    /// Code of the block containing version block revisions
    /// </summary>
    public const short VersionBlockCode = 956;

    /// <summary>
    /// Code of the block, it contains the information related to single blocks sizes
    /// </summary> 
    public const short ApplicationSizesInfo = 957;

    /// <summary>
    /// Code of the block, it contains the version of the os needed and the version of the bootloader needed
    /// </summary> 
    public const short MinimumRuntimeSupport = 958;

    /// <summary>
    /// Subcode of the block version block, it contains the git revision for cvs version
    /// </summary>
    public const short VersionBlockCodeRevisionCVS = 1;

    /// <summary>
    /// Subcode of the block version block, it contains the git revision for ide version
    /// </summary>
    public const short VersionBlockCodeRevisionIDE = 2;

    /// <summary>
    /// Subcode of the block minimum runtime support block, it contains the Firmware version.
    /// </summary>
    public const short MinimumRuntimeSupportFirmwareSubcode = 1;

    /// <summary>
    /// Subcode of the block minimum runtime support block, it contains the Boot version.
    /// </summary>
    public const short MinimumRuntimeSupportBootSubcode = 2;

    /// <summary>
    /// Subcode of the block application ize
    /// </summary>
    public const short ApplicationSizeSubcode = 1;
  }
}
