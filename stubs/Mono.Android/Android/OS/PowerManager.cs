/*
 * Stand-in for Mono.Android (not served by any registry here): the power manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.OS
{
    /// <summary>
    /// The device's power manager (the system service "power"): it keeps the wake locks it made.
    /// </summary>
    public class PowerManager : Java.Lang.Object
    {
        #region Fields

        private readonly List<WakeLock> locks = new List<WakeLock>();

        #endregion

        #region Properties

        /// <summary>
        /// Stand-in only: the tags of the wake locks held now.
        /// </summary>
        public IReadOnlyList<string> HeldWakeLocks
        {
            get { lock (locks) return locks.Where(l => l.IsHeld).Select(l => l.Tag).ToArray(); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// A new wake lock of kind <paramref name="levelAndFlags"/>, tagged <paramref name="tag"/>, not held yet.
        /// </summary>
        public WakeLock NewWakeLock(WakeLockFlags levelAndFlags, string tag)
        {
            var wakeLock = new WakeLock(tag);
            lock (locks)
                locks.Add(wakeLock);
            return wakeLock;
        }

        #endregion

        #region Nested types

        /// <summary>
        /// Keeps the device running while held; counted: each Acquire needs its Release.
        /// </summary>
        public sealed class WakeLock : Java.Lang.Object
        {
            private int count;

            internal WakeLock(string tag)
            {
                Tag = tag;
            }

            internal string Tag { get; }

            public bool IsHeld => count > 0;

            public void Acquire() => count++;

            /// <summary>
            /// Releases one Acquire; throws when the lock is not held.
            /// </summary>
            public void Release()
            {
                if (count == 0)
                    throw new InvalidOperationException("WakeLock under-locked " + Tag);
                count--;
            }
        }

        #endregion
    }
}
