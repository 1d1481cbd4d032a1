/*
 * Defines a view that holds a bindable string Uri and a zoom flag, forwards cleanup and
 * script-execution requests to actions that other code registers, and lets that code report page
 * loads and errors back through two events.
 */
using Xamarin.Forms;
using System;

namespace Rendarel.UI.CustomControls
{
    public class CustomWebView : View
    {
        /// <summary>
        /// Only one action of each kind is held: registering again replaces the previous one, and
        /// calls made before registration do nothing.
        /// </summary>
        private Action rendererCleanUp;
        private Action<string> javaScriptExecuter;
        private bool allowZoom;

        public static readonly BindableProperty UriProperty =
            BindableProperty.Create(nameof(Uri), typeof(string), typeof(CustomWebView), default(string));

        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }

        public bool AllowZoom
        {
            set
            {
                allowZoom = value;
                // AllowZoom is a plain field rather than a bindable property, so this explicit
                // notification is what lets observers see changes.
                OnPropertyChanged(nameof(AllowZoom));
            }

            get
            {
                return allowZoom;
            }
        }

        public event EventHandler PageContentLoaded;

        public event EventHandler Error;

        public void RegisterRendererCleanUp(Action rendererCleanUp)
        {
            this.rendererCleanUp = rendererCleanUp;
        }

        public void RegisterJavaScriptExecuter(Action<string> javaScriptExecuter)
        {
            this.javaScriptExecuter = javaScriptExecuter;
        }

        public void CleanUp()
        {
            rendererCleanUp?.Invoke();
        }

        public void ExecuteJavaScriptCode(string jsCode)
        {
            javaScriptExecuter?.Invoke(jsCode);
        }

        public void NotifyPageContentLoaded()
        {
            PageContentLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void NotifyError()
        {
            Error?.Invoke(this, EventArgs.Empty);
        }
    }
}
