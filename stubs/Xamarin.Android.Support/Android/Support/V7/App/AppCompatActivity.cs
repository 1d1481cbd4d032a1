/*
 * Stand-in for the Android support library (not served by any registry here): the AppCompat activity.
 */
namespace Android.Support.V7.App
{
    /// <summary>
    /// The base of activities that use the AppCompat themes and action bar.
    /// </summary>
    public class AppCompatActivity : V4.App.FragmentActivity
    {
    }
}
