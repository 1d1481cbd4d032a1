/*
 * Stand-in for Acr.Settings' CrossSettings (not served by any registry): the settings of the app,
 * kept in Acr.Settings.json in the user's local application data folder.
 */
using System;
using System.IO;

namespace Acr.Settings
{
    /// <summary>
    /// Gives the settings of the current platform
    /// </summary>
    public static class CrossSettings
    {
        /// <summary>
        /// Gets or sets the settings in use
        /// </summary>
        public static ISettings Current { get; set; } = new FileSettings(
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Acr.Settings.json"));
    }
}
