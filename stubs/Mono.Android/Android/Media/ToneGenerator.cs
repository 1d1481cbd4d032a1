/*
 * Stand-in for Mono.Android (not served by any registry here): plays the phone's tones.
 */
using System.Collections.Generic;

namespace Android.Media
{
    /// <summary>
    /// Plays tones on an audio stream; the stand-in device's speaker keeps the tones started.
    /// </summary>
    public class ToneGenerator : Java.Lang.Object
    {
        #region Fields

        private static readonly List<(Tone Tone, int Milliseconds)> played = new List<(Tone, int)>();

        #endregion

        #region Constructors

        /// <summary>
        /// A generator on <paramref name="stream"/> at <paramref name="volume"/> (0-100).
        /// </summary>
        public ToneGenerator(Stream stream, int volume)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Stand-in only: the tones the device started, oldest first, with their length in ms.
        /// </summary>
        public static IReadOnlyList<(Tone Tone, int Milliseconds)> Played
        {
            get { lock (played) return played.ToArray(); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Plays <paramref name="toneType"/> for <paramref name="durationMs"/> ms.
        /// </summary>
        public bool StartTone(Tone toneType, int durationMs)
        {
            lock (played)
                played.Add((toneType, durationMs));
            return true;
        }

        /// <summary>
        /// Stops the tone playing.
        /// </summary>
        public void StopTone()
        {
        }

        #endregion
    }
}
