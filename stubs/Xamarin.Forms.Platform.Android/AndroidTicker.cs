/*
 * Stand-in for Xamarin.Forms.Platform.Android (not served by any registry here): the animation ticker.
 */
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// Sends the animation signals on the main looper about 60 times a second while enabled.
    /// </summary>
    internal class AndroidTicker : Ticker
    {
        #region Fields

        private readonly Handler handler = new Handler(Looper.MainLooper);
        private int run;

        #endregion

        #region Methods

        protected override void EnableTimer() => Tick(++run);

        protected override void DisableTimer() => run++;

        private void Tick(int current) => handler.PostDelayed(() =>
        {
            if (current != run)
                return;
            SendSignals();
            Tick(current);
        }, 16);

        #endregion
    }
}
