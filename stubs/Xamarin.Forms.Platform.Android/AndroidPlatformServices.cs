/*
 * Stand-in for Xamarin.Forms.Platform.Android (not served by any registry here): the platform services.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content.Res;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// What Forms asks of Android: the main looper, timers, sizes, hashes and downloads.
    /// </summary>
    internal class AndroidPlatformServices : IPlatformServices
    {
        #region Fields

        private static readonly HttpClient http = new HttpClient();
        private readonly Configuration configuration;

        #endregion

        #region Constructors

        public AndroidPlatformServices(Configuration configuration)
        {
            this.configuration = configuration;
        }

        #endregion

        #region Properties

        public bool IsInvokeRequired => Looper.MyLooper() != Looper.MainLooper;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => configuration.IsNightModeActive ? OSAppTheme.Dark : OSAppTheme.Light;

        #endregion

        #region Methods

        public void BeginInvokeOnMainThread(Action action) => new Handler(Looper.MainLooper).Post(action);

        public void StartTimer(TimeSpan interval, Func<bool> callback) =>
            new Handler(Looper.MainLooper).PostDelayed(() =>
            {
                if (callback())
                    StartTimer(interval, callback);
            }, (long)interval.TotalMilliseconds);

        public Ticker CreateTicker() => new AndroidTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        /// <summary>
        /// Android's text sizes in sp (a button's or label's default is the small size).
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Medium: return 18;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        /// <summary>
        /// Android has no named system colours: the default colour.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await http.GetAsync(uri, cancellationToken).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
            {
                Log.Warning("HTTP Request", $"Could not retrieve {uri}, status code {response.StatusCode}");
                return null;
            }
            return await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new AndroidIsolatedStorageFile();

        /// <summary>
        /// No app on the stand-in device views URIs (the Android layer will send the view intent).
        /// </summary>
        public void OpenUriAction(Uri uri) => throw new NotSupportedException($"No activity on this device opens {uri}");

        /// <summary>
        /// Android apps are not quit by Forms, as on a phone.
        /// </summary>
        public void QuitApplication() => Log.Warning(nameof(AndroidPlatformServices), "Platform doesn't implement QuitApp");

        /// <summary>
        /// Native sizes come from renderers, which the Android layer brings; without one the size is empty.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();

        #endregion
    }
}
