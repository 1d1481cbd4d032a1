/*
 * Stand-in for Mono.Android (not served by any registry here): an Android activity.
 */
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
    /// <summary>
    /// A screen of the app: its window and content, its fragments, its layout inflater, its life
    /// (created, in front, destroyed) and the activities it starts for a result.
    /// </summary>
    public class Activity : Context
    {
        #region Constructors

        public Activity()
        {
            FragmentManager = new FragmentManager(this);
            LayoutInflater = new LayoutInflater(this);
            Window = new Window(this);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The fragments of this activity.
        /// </summary>
        public FragmentManager FragmentManager { get; }

        /// <summary>
        /// Builds views from layout resources.
        /// </summary>
        public LayoutInflater LayoutInflater { get; }

        /// <summary>
        /// The window the activity is shown in.
        /// </summary>
        public Window Window { get; }

        /// <summary>
        /// The intent that started the activity.
        /// </summary>
        public Intent Intent { get; set; }

        /// <summary>
        /// The context the activity wraps: the application's.
        /// </summary>
        public Context BaseContext => ApplicationContext;

        /// <summary>
        /// The orientation the activity asks the screen for.
        /// </summary>
        public ScreenOrientation RequestedOrientation { get; set; }

        /// <summary>
        /// True once the activity is finishing (or finished).
        /// </summary>
        public bool IsFinishing { get; private set; }

        /// <summary>
        /// Stand-in only: the view the activity shows.
        /// </summary>
        public View ContentView { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Shows the views of the layout <paramref name="layoutResID"/>.
        /// </summary>
        public virtual void SetContentView(int layoutResID) => ContentView = LayoutInflater.Inflate(layoutResID, null);

        /// <summary>
        /// Starts the activity that <paramref name="intent"/> asks for; its result comes back through
        /// <see cref="OnActivityResult"/> with <paramref name="requestCode"/>. The stand-in device has no
        /// other app: the person answers it (see <see cref="DeviceUser"/>).
        /// </summary>
        public virtual void StartActivityForResult(Intent intent, int requestCode) => DeviceUser.Start(this, intent, requestCode);

        /// <summary>
        /// Closes the activity: it leaves the screen and is destroyed.
        /// </summary>
        public void Finish()
        {
            IsFinishing = true;
            ActivityStack.Finish(this);
        }

        /// <summary>
        /// Closes every activity of the app's task, this one with them.
        /// </summary>
        public void FinishAffinity() => ActivityStack.FinishAll();

        /// <summary>
        /// Closes every activity of the app's task and removes the task.
        /// </summary>
        public void FinishAndRemoveTask() => ActivityStack.FinishAll();

        /// <summary>
        /// The back key: by default the activity closes.
        /// </summary>
        public virtual void OnBackPressed() => Finish();

        /// <summary>
        /// Receives the person's answers to a permission request.
        /// </summary>
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        /// <summary>
        /// Called when the activity is created, on the UI thread.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        /// <summary>
        /// Called when the activity becomes visible, after <see cref="OnCreate"/>.
        /// </summary>
        protected virtual void OnStart()
        {
        }

        /// <summary>
        /// Called with a new intent for an activity that is started again while it runs (single top or single task).
        /// </summary>
        protected virtual void OnNewIntent(Intent intent)
        {
        }

        /// <summary>
        /// Called when the activity is destroyed.
        /// </summary>
        protected virtual void OnDestroy()
        {
        }

        /// <summary>
        /// Receives the result of an activity started with <see cref="StartActivityForResult"/>, on the UI thread.
        /// </summary>
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        internal void DeliverResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);

        internal void Create()
        {
            OnCreate(null);
            ((Application)Application.Context).Notify(this, (c, a) => c.OnActivityCreated(a, null));
            OnStart();
        }

        internal void NewIntent(Intent intent) => OnNewIntent(intent);

        internal void Destroy()
        {
            IsFinishing = true;
            OnDestroy();
            ((Application)Application.Context).Notify(this, (c, a) => c.OnActivityDestroyed(a));
        }

        #endregion
    }
}
