/*
 * Stand-in for Mono.Android (not served by any registry here): an Android context.
 */
using System.Collections.Generic;
using System.IO;
using Android.Content.Res;
using Android.OS;
using Android.Views.InputMethods;

namespace Android.Content
{
    /// <summary>
    /// Access to the application environment: the resources, files and system services of the stand-in device.
    /// </summary>
    public class Context : Java.Lang.Object
    {
        #region Constants

        /// <summary>
        /// The name of the keyboard service.
        /// </summary>
        public const string InputMethodService = "input_method";

        #endregion

        #region Fields

        /// <summary>
        /// The device's system services by name, one of each for the whole device.
        /// </summary>
        private static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>
        {
            [InputMethodService] = new InputMethodManager(),
            ["vibrator"] = new Vibrator(),
        };

        #endregion

        #region Properties

        /// <summary>
        /// The resources (and their configuration) of the device this context runs on.
        /// </summary>
        public virtual Resources Resources { get; } = new Resources();

        /// <summary>
        /// The context of the whole application.
        /// </summary>
        public virtual Context ApplicationContext => App.Application.Context;

        /// <summary>
        /// The package name of the application (from its manifest).
        /// </summary>
        public virtual string PackageName => ApplicationContext.PackageName;

        /// <summary>
        /// Reads and opens content by URI.
        /// </summary>
        public ContentResolver ContentResolver { get; } = new ContentResolver();

        #endregion

        #region Methods

        /// <summary>
        /// The system service called <paramref name="name"/>, or null when the device has none.
        /// </summary>
        public Java.Lang.Object GetSystemService(string name) => services.TryGetValue(name, out var service) ? service : null;

        /// <summary>
        /// The app's folder on the shared storage (for files of <paramref name="type"/> when given), created if needed.
        /// </summary>
        public Java.IO.File GetExternalFilesDir(string type) => new Java.IO.File(Directory.CreateDirectory(
            Path.Combine(Environment.ExternalStorageDirectory.AbsolutePath, "Android", "data", PackageName ?? "", "files", type ?? "")).FullName);

        #endregion
    }
}
