/*
 * Stand-in for Mono.Android (not served by any registry here): a thread's message loop.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Android.OS
{
    /// <summary>
    /// Runs a queue of actions one after another on its own thread; the main looper is the UI thread.
    /// </summary>
    public sealed class Looper
    {
        #region Fields

        [ThreadStatic]
        private static Looper current;
        private static readonly Lazy<Looper> main = new Lazy<Looper>(() => new Looper("main"));
        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        #endregion

        #region Constructors

        private Looper(string name)
        {
            new Thread(Loop) { IsBackground = true, Name = name }.Start();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The looper of the app's main (UI) thread.
        /// </summary>
        public static Looper MainLooper => main.Value;

        #endregion

        #region Methods

        /// <summary>
        /// The looper of the calling thread, or null when it has none.
        /// </summary>
        public static Looper MyLooper() => current;

        /// <summary>
        /// Queues an action to run on this looper's thread.
        /// </summary>
        internal void Enqueue(Action action) => queue.Add(action);

        /// <summary>
        /// Runs an action on this looper's thread and waits for it (at once when already there).
        /// </summary>
        internal void Invoke(Action action)
        {
            if (current == this)
            {
                action();
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Enqueue(() =>
                {
                    try { action(); }
                    catch (Exception e) { error = e; }
                    done.Set();
                });
                done.Wait();
            }
            if (error != null)
                throw error;
        }

        private void Loop()
        {
            current = this;
            foreach (var action in queue.GetConsumingEnumerable())
                action();
        }

        #endregion
    }
}
