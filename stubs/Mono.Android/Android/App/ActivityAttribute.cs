/*
 * Stand-in for Mono.Android (not served by any registry here): declares an activity in the manifest.
 */
using System;
using Android.Content.PM;
using Android.Views;

namespace Android.App
{
    /// <summary>
    /// Declares a class as an activity of the app, with what the manifest says of it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public string Icon { get; set; }

        public string Theme { get; set; }

        /// <summary>
        /// Whether the launcher shows and starts the activity.
        /// </summary>
        public bool MainLauncher { get; set; }

        /// <summary>
        /// Whether the activity is finished as soon as another one comes in front of it.
        /// </summary>
        public bool NoHistory { get; set; }

        public LaunchMode LaunchMode { get; set; }

        public ScreenOrientation ScreenOrientation { get; set; }

        public ConfigChanges ConfigurationChanges { get; set; }

        public SoftInput WindowSoftInputMode { get; set; }
    }
}
