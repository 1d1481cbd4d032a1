/*
 * WebView subclass adding a bindable string PdfFilePath that defaults to null and is stored
 * through the property below.
 */
using Xamarin.Forms;

namespace Rendarel.UI.CustomControls
{
    public class PdfWebView : WebView
    {
        public static readonly BindableProperty PdfFilePathProperty =
            BindableProperty.Create(nameof(PdfFilePath), typeof(string), typeof(PdfWebView), default(string));

        public string PdfFilePath
        {
            get { return (string)GetValue(PdfFilePathProperty); }
            set { SetValue(PdfFilePathProperty, value); }
        }
    }

}
