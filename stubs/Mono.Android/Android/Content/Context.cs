/*
 * Stand-in for Mono.Android (not served by any registry here): an Android context.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.App.Job;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Locations;
using Android.Net;
using Android.Net.Wifi;
using Android.OS;
using Android.Views.InputMethods;

namespace Android.Content
{
    /// <summary>
    /// Access to the application environment: the resources, files and system services of the
    /// stand-in device, and the activities, services and broadcasts of the app.
    /// </summary>
    public class Context : Java.Lang.Object
    {
        #region Constants

        /// <summary>
        /// The name of the keyboard service.
        /// </summary>
        public const string InputMethodService = "input_method";

        public const string ConnectivityService = "connectivity";

        public const string WifiService = "wifi";

        public const string NotificationService = "notification";

        public const string PowerService = "power";

        public const string LocationService = "location";

        #endregion

        #region Fields

        private static readonly ConnectivityManager connectivity = new ConnectivityManager();

        /// <summary>
        /// The device's system services by name, one of each for the whole device.
        /// </summary>
        private static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>
        {
            [InputMethodService] = new InputMethodManager(),
            ["vibrator"] = new Vibrator(),
            [ConnectivityService] = connectivity,
            [WifiService] = new WifiManager(connectivity),
            [NotificationService] = new NotificationManager(),
            [PowerService] = new PowerManager(),
            [LocationService] = new LocationManager(),
            ["jobscheduler"] = new JobScheduler(),
        };

        /// <summary>
        /// The framework's own colours (android.R.color) that the app names, as ARGB ints by resource id.
        /// </summary>
        private static readonly Dictionary<int, int> systemColors = new Dictionary<int, int>
        {
            [Android.Resource.Color.HoloBlueBright] = unchecked((int)0xFF00DDFF),
        };

        /// <summary>
        /// The broadcast receivers registered on the device, with their filters and contexts.
        /// </summary>
        private static readonly List<(BroadcastReceiver Receiver, IntentFilter Filter, Context Context)> receivers = new List<(BroadcastReceiver, IntentFilter, Context)>();

        /// <summary>
        /// The services bound on the device, with the connections and contexts that bound them.
        /// </summary>
        private static readonly List<(IServiceConnection Connection, Type Service, Context Context)> bindings = new List<(IServiceConnection, Type, Context)>();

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

        /// <summary>
        /// The packages installed on the device.
        /// </summary>
        public PackageManager PackageManager { get; } = new PackageManager();

        /// <summary>
        /// The files the app ships as assets.
        /// </summary>
        public AssetManager Assets { get; } = new AssetManager();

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
            System.IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "Android", "data", PackageName ?? "", "files", type ?? "")).FullName);

        /// <summary>
        /// The drawable resource <paramref name="id"/> of the app (an image: res/drawable/&lt;name&gt;.png).
        /// </summary>
        public Drawable GetDrawable(int id)
        {
            using (var file = ResourceTable.Open(id, "drawable", ".png"))
            using (var bytes = new MemoryStream())
            {
                file.CopyTo(bytes);
                return new BitmapDrawable(new Bitmap(bytes.ToArray()));
            }
        }

        /// <summary>
        /// The colour resource <paramref name="id"/>, as an ARGB int.
        /// </summary>
        public int GetColor(int id) => systemColors.TryGetValue(id, out int color) ? color : throw new Resources.NotFoundException($"Resource ID #0x{id:x}");

        /// <summary>
        /// Starts the activity that <paramref name="intent"/> asks for: an activity of the app that
        /// it names, which the device creates and brings in front, or another app's, which on the
        /// stand-in device is the person's to answer (see <see cref="DeviceUser"/>).
        /// </summary>
        public virtual void StartActivity(Intent intent)
        {
            var type = intent.Component?.Class.Type;
            if (type == null)
                DeviceUser.Start(this as Activity, intent, -1);
            else if (typeof(Activity).IsAssignableFrom(type))
                ActivityStack.Start(intent);
            else
                throw new ActivityNotFoundException($"Unable to find explicit activity class {type.FullName}");
        }

        /// <summary>
        /// Binds the service of the app that <paramref name="service"/> names (created first with
        /// <see cref="Bind.AutoCreate"/>); <paramref name="conn"/> gets its binder on the UI thread.
        /// False when the intent names no service of the app.
        /// </summary>
        public bool BindService(Intent service, IServiceConnection conn, Bind flags)
        {
            var type = service.Component?.Class.Type;
            if (type == null || !typeof(Service).IsAssignableFrom(type))
                return false;
            lock (bindings)
                bindings.Add((conn, type, this));
            Looper.MainLooper.Enqueue(() =>
            {
                var running = Service.Running(type, flags.HasFlag(Bind.AutoCreate));
                if (running != null)
                    conn.OnServiceConnected(service.Component, running.OnBind(service));
            });
            return true;
        }

        /// <summary>
        /// Unbinds the service that <paramref name="conn"/> bound from this context; a service that no
        /// client binds any more ends. Throws when <paramref name="conn"/> is not bound.
        /// </summary>
        public void UnbindService(IServiceConnection conn)
        {
            Type type;
            lock (bindings)
            {
                int index = bindings.FindIndex(b => b.Connection == conn && b.Context == this);
                if (index < 0)
                    throw new ArgumentException("Service not registered: " + conn);
                type = bindings[index].Service;
                bindings.RemoveAt(index);
                if (bindings.Any(b => b.Service == type))
                    return;
            }
            Service.Stop(type);
        }

        /// <summary>
        /// Registers <paramref name="receiver"/> for the broadcasts that <paramref name="filter"/> takes.
        /// </summary>
        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (receivers)
                receivers.Add((receiver, filter, this));
            return null;
        }

        /// <summary>
        /// Unregisters <paramref name="receiver"/>; throws when it is not registered.
        /// </summary>
        public void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (receivers)
                if (receivers.RemoveAll(r => r.Receiver == receiver) == 0)
                    throw new ArgumentException("Receiver not registered: " + receiver);
        }

        /// <summary>
        /// Sends <paramref name="intent"/> to every receiver registered for its action, on the UI thread.
        /// </summary>
        public void SendBroadcast(Intent intent) => Broadcast(intent);

        internal static void Broadcast(Intent intent)
        {
            (BroadcastReceiver Receiver, IntentFilter Filter, Context Context)[] matching;
            lock (receivers)
                matching = receivers.Where(r => r.Filter.HasAction(intent.Action)).ToArray();
            foreach (var registration in matching)
                Looper.MainLooper.Enqueue(() => registration.Receiver.OnReceive(registration.Context, intent));
        }

        #endregion
    }
}
