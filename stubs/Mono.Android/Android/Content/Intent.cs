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

        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraTitle = "android.intent.extra.TITLE";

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

        #endregion

        #region Properties

        /// <summary>
        /// The action asked for.
        /// </summary>
        public string Action { get; private set; }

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

        /// <summary>
        /// The extra <paramref name="name"/> put as a parcelable (an intent, a URI), or null.
        /// </summary>
        public Java.Lang.Object GetParcelableExtra(string name) => extras.TryGetValue(name, out var value) ? value as Java.Lang.Object : null;

        /// <summary>
        /// The extra <paramref name="name"/> put as a string, or null.
        /// </summary>
        public string GetStringExtra(string name) => extras.TryGetValue(name, out var value) ? value as string : null;

        private Intent Put(string name, object value)
        {
            extras[name] = value;
            return this;
        }

        #endregion
    }
}
