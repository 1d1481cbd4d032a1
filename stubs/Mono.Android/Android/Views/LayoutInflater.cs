/*
 * Stand-in for Mono.Android (not served by any registry here): builds views from layout resources.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;

namespace Android.Views
{
    /// <summary>
    /// Builds the views of a layout resource (res/layout/&lt;name&gt;.xml of the app): each element
    /// is a view class (a short name from Android.Widget or Android.Views, or a full class name),
    /// with its android:id, android:text and android:hint.
    /// </summary>
    public class LayoutInflater : Java.Lang.Object
    {
        #region Constants

        private const string AndroidNamespace = "http://schemas.android.com/apk/res/android";

        #endregion

        #region Fields

        private readonly Context context;

        #endregion

        #region Constructors

        internal LayoutInflater(Context context)
        {
            this.context = context;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds the views of the layout <paramref name="resource"/> and adds them to <paramref name="root"/> when given.
        /// </summary>
        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        /// <summary>
        /// Builds the views of the layout <paramref name="resource"/>; adds them to <paramref name="root"/>
        /// (and gives the root) when <paramref name="attachToRoot"/>, else gives them.
        /// </summary>
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = Create(ResourceTable.Xml(resource, "layout").Root);
            if (root == null || !attachToRoot)
                return view;
            root.AddView(view);
            return root;
        }

        /// <summary>
        /// The inflater of <paramref name="context"/>.
        /// </summary>
        public static LayoutInflater From(Context context) => (context as App.Activity)?.LayoutInflater ?? new LayoutInflater(context);

        private View Create(XElement element)
        {
            string name = element.Name.LocalName;
            var type = (name.Contains('.')
                ? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null)
                : typeof(View).Assembly.GetType("Android.Widget." + name) ?? typeof(View).Assembly.GetType("Android.Views." + name))
                ?? throw new InvalidOperationException($"Binary XML file: error inflating class {name}");
            var view = (View)Activator.CreateInstance(type, context);
            var id = element.Attribute(XName.Get("id", AndroidNamespace));
            if (id != null)
                view.Id = ResourceTable.Id(id.Value);
            if (view is Widget.TextView text)
            {
                text.Text = (string)element.Attribute(XName.Get("text", AndroidNamespace)) ?? "";
                text.Hint = (string)element.Attribute(XName.Get("hint", AndroidNamespace));
            }
            foreach (var child in element.Elements())
                ((ViewGroup)view).AddView(Create(child));
            return view;
        }

        #endregion
    }
}
