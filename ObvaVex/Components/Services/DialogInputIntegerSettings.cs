/*
 * What an integer input dialog asks.
 */
namespace ObvaVex.Components.Services
{
    public class DialogInputIntegerSettings
    {
        public string Title { get; set; }
        public string Message { get; set; }

        /// <summary>
        /// Message comes first in the parameter list, unlike DialogFileSettings where the title
        /// leads; both default to null.
        /// </summary>
        public DialogInputIntegerSettings(string message = null, string title = null)
        {
            Message = message;
            Title = title;
        }
    }
}
