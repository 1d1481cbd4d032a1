/*
 * Stand-in for Xamarin.Forms.Platform.Android (not served by any registry here): the activity that hosts Forms.
 */
using Android.Support.V7.App;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// An AppCompat activity that shows a Xamarin.Forms application.
    /// </summary>
    public class FormsAppCompatActivity : AppCompatActivity
    {
    }
}
