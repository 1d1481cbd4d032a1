/*
 * Stand-in for Mono.Android (not served by any registry here): posts work to a looper.
 */
using System;
using System.Threading.Tasks;

namespace Android.OS
{
    /// <summary>
    /// Posts actions, now or after a delay, to the queue of a looper.
    /// </summary>
    public class Handler
    {
        #region Fields

        private readonly Looper looper;

        #endregion

        #region Constructors

        /// <summary>
        /// A handler that posts to <paramref name="looper"/>.
        /// </summary>
        public Handler(Looper looper)
        {
            this.looper = looper ?? throw new ArgumentNullException(nameof(looper));
        }

        #endregion

        #region Methods

        /// <summary>
        /// Queues <paramref name="action"/> on the looper.
        /// </summary>
        public bool Post(Action action)
        {
            looper.Enqueue(action);
            return true;
        }

        /// <summary>
        /// Queues <paramref name="action"/> on the looper after <paramref name="delayMillis"/> ms.
        /// </summary>
        public bool PostDelayed(Action action, long delayMillis)
        {
            Task.Delay(TimeSpan.FromMilliseconds(Math.Max(0, delayMillis))).ContinueWith(_ => looper.Enqueue(action));
            return true;
        }

        #endregion
    }
}
