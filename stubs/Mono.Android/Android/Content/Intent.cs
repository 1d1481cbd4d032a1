/*
 * Stand-in for Mono.Android (not served by any registry here): a request to start an activity.
 */
using System.Collections.Generic;
using Android.OS;

namespace Android.Content
{
    /// <summary>
    /// What an activity is asked to do: an action on data of a type, with extras.
    /// </summary>
    public class Intent : Java.Lang.Object, IParcelable
    {
        #region Constants

        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendMultiple = "android.intent.action.SEND_MULTIPLE";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraTitle = "android.intent.extra.TITLE";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraCc = "android.intent.extra.CC";
        public const string ExtraBcc = "android.intent.extra.BCC";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";

        #endregion

        #region Fields

        private readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        #endregion

        #region Constructors

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        /// <summary>
        /// An intent for the component of the app whose class is <paramref name="type"/>.
        /// </summary>
        public Intent(Context packageContext, System.Type type)
        {
            Component = new ComponentName(packageContext, Java.Lang.Class.FromType(type));
        }

        #endregion

        #region Properties

        /// <summary>
        /// The action asked for.
        /// </summary>
        public string Action { get; private set; }

        /// <summary>
        /// The component the intent is for, or null when any that takes its action may answer.
        /// </summary>
        public ComponentName Component { get; }

        /// <summary>
        /// The data to act on.
        /// </summary>
        public Net.Uri Data { get; private set; }

        /// <summary>
        /// The MIME type of the data.
        /// </summary>
        public string Type { get; private set; }

        /// <summary>
        /// How the activity is started and what it may do with the data.
        /// </summary>
        public ActivityFlags Flags { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// An intent that lets the person choose which app answers <paramref name="target"/>.
        /// </summary>
        public static Intent CreateChooser(Intent target, string title) =>
            new Intent(ActionChooser).PutExtra(ExtraIntent, target).PutExtra(ExtraTitle, title);

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        /// <summary>
        /// Sets the data and clears the type.
        /// </summary>
        public Intent SetData(Net.Uri data)
        {
            Data = data;
            Type = null;
            return this;
        }

        /// <summary>
        /// Sets the type and clears the data.
        /// </summary>
        public Intent SetType(string type)
        {
            Type = type;
            Data = null;
            return this;
        }

        public Intent SetDataAndType(Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent PutExtra(string name, IParcelable value) => Put(name, value);

        public Intent PutExtra(string name, string value) => Put(name, value);

        public Intent PutExtra(string name, string[] value) => Put(name, value);

        public Intent PutExtra(string name, Java.Lang.ICharSequence value) => Put(name, value);

        public Intent PutParcelableArrayListExtra(string name, IList<IParcelable> value) => Put(name, value);

        /// <summary>
        /// The extra <paramref name="name"/> put as a parcelable (an intent, a URI), or null.
        /// </summary>
        public Java.Lang.Object GetParcelableExtra(string name) => extras.TryGetValue(name, out var value) ? value as Java.Lang.Object : null;

        /// <summary>
        /// The extra <paramref name="name"/> put as a string, or null.
        /// </summary>
        public string GetStringExtra(string name) => extras.TryGetValue(name, out var value) ? value as string : null;

        /// <summary>
        /// The extra <paramref name="name"/> put as a string array, or null.
        /// </summary>
        public string[] GetStringArrayExtra(string name) => extras.TryGetValue(name, out var value) ? value as string[] : null;

        /// <summary>
        /// The extra <paramref name="name"/> put as a character sequence (a string, styled text), or null.
        /// </summary>
        public Java.Lang.ICharSequence GetCharSequenceExtra(string name) =>
            extras.TryGetValue(name, out var value) ? value as Java.Lang.ICharSequence ?? (value is string text ? new Java.Lang.String(text) : null) : null;

        /// <summary>
        /// The extra <paramref name="name"/> put as a list of parcelables, or null.
        /// </summary>
        public IList<IParcelable> GetParcelableArrayListExtra(string name) => extras.TryGetValue(name, out var value) ? value as IList<IParcelable> : null;

        private Intent Put(string name, object value)
        {
            extras[name] = value;
            return this;
        }

        #endregion
    }
}
