/*
 * Stand-in for Mono.Android (not served by any registry here): the text-to-speech engine.
 */
using System.Collections.Generic;
using Android.Content;
using Android.OS;

namespace Android.Speech.Tts
{
    /// <summary>
    /// Speaks text. The engine starts in the background and tells its listener when it is ready;
    /// the stand-in's engine keeps what it speaks.
    /// </summary>
    public class TextToSpeech : Java.Lang.Object
    {
        #region Fields

        private static readonly List<string> spoken = new List<string>();

        #endregion

        #region Constructors

        public TextToSpeech(Context context, IOnInitListener listener)
        {
            Looper.MainLooper.Enqueue(() => listener.OnInit(OperationResult.Success));
        }

        #endregion

        #region Properties

        /// <summary>
        /// Stand-in only: the phrases spoken so far, oldest first.
        /// </summary>
        public static IReadOnlyList<string> Spoken
        {
            get { lock (spoken) return spoken.ToArray(); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Speaks <paramref name="text"/>, in place of what is being spoken with <see cref="QueueMode.Flush"/>.
        /// </summary>
        public OperationResult Speak(string text, QueueMode queueMode, Bundle @params, string utteranceId)
        {
            lock (spoken)
                spoken.Add(text);
            return OperationResult.Success;
        }

        #endregion

        #region Nested types

        /// <summary>
        /// Told when the engine is ready.
        /// </summary>
        public interface IOnInitListener
        {
            void OnInit(OperationResult status);
        }

        #endregion
    }
}
