/*
 * Speaks a phrase with the platform text-to-speech engine, creating the engine on first use.
 */
using Android.Speech.Tts;
using Rendarel.Services.Contracts;
using Java.Lang;
using Plugin.CurrentActivity;
using IoPath = System.IO.Path;

namespace Rendarel.Droid.Services
{
    public class DroidTextToSpeechService : Object, ITextToSpeechService, TextToSpeech.IOnInitListener
    {
        /// <summary>
        /// Holds the latest phrase so OnInit can speak it once the engine finishes its asynchronous
        /// start-up.
        /// </summary>
        string toSpeak;
        TextToSpeech speaker;

        public void OnInit(OperationResult status)
        {
            // If start-up fails, the pending phrase is dropped without notice.
            if (status.Equals(OperationResult.Success))
                speaker.Speak(toSpeak, 0, null, null);
        }

        public void Speak(string phrase)
        {
            toSpeak = phrase;
            // Queue mode 0 is flush, so a new phrase cuts off the one being spoken.
            if (speaker == null)
            {
                speaker = new TextToSpeech(CrossCurrentActivity.Current.AppContext, this);
            }
            else
                speaker.Speak(toSpeak, 0, null, null);
        }
    }
}
