/*
 * Stand-in for the Android support library (not served by any registry here): an activity with support fragments.
 */
using System;
using Android.App;
using Android.Content;

namespace Android.Support.V4.App
{
    /// <summary>
    /// An activity whose request codes carry the fragment index in their upper bits, so the app may use only the lower 16.
    /// </summary>
    public class FragmentActivity : Activity
    {
        public override void StartActivityForResult(Intent intent, int requestCode)
        {
            if ((requestCode & 0xFFFF0000) != 0)
                throw new ArgumentException("Can only use lower 16 bits for requestCode");
            base.StartActivityForResult(intent, requestCode);
        }
    }
}
