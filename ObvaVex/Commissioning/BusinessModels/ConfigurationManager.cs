/*
 * The rules of applying a configuration: whether it was made for the application and device
 * versions that the device runs, and the value being applied, raised for whoever keeps values
 * while the device is not connected.
 */
using System;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Targeting;

namespace ObvaVex.Commissioning.BusinessModels
{
    public static class ConfigurationManager
    {
        /// <summary>
        /// Raised for each value of a configuration before it is written
        /// </summary>
        public static event EventHandler<ApplyingValueEventArgs> ApplyingValue;

        /// <summary>
        /// Tells whether a configuration was made for the application (same project and version)
        /// </summary>
        public static bool MatchApp(ApplicationInfo configurationInfo, ApplicationInfo applicationInfo)
            => configurationInfo?.Guid == applicationInfo?.Guid && configurationInfo?.Version == applicationInfo?.Version;

        /// <summary>
        /// Tells whether the device must be updated (bootloader, firmware or application) to run a cloned configuration
        /// </summary>
        public static bool NeedBinaryDownload(ApplicationInfo configurationInfo, ApplicationInfo applicationInfo, DeviceInfoData deviceInfo)
            => configurationInfo?.BootloaderVersion != deviceInfo?.BootloaderVersion || configurationInfo?.FirmwareVersion != deviceInfo?.FirmwareVersion
            || configurationInfo?.Version != applicationInfo?.Version;

        internal static void OnApplyingValue(object sender, Parameter parameter, ValueUnion value)
            => ApplyingValue?.Invoke(sender, new ApplyingValueEventArgs(parameter, value));

        /// <summary>
        /// A value of a configuration being applied to its parameter
        /// </summary>
        public class ApplyingValueEventArgs : EventArgs
        {
            public ApplyingValueEventArgs(Parameter parameter, ValueUnion valueUnion)
            {
                Parameter = parameter;
                ValueUnion = valueUnion;
            }

            public Parameter Parameter { get; }

            public ValueUnion ValueUnion { get; }
        }
    }
}
