/*
 * Speaks text with the platform's speech engine.
 */
namespace Rendarel.Services.Contracts
{
    public interface ITextToSpeechService
    {
        /// <summary>
        /// Speaks the phrase, cutting off the one being spoken
        /// </summary>
        void Speak(string phrase);
    }
}
