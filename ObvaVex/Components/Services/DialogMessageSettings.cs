/*
 * What a message dialog shows: message, title, kind, buttons and, optionally, their captions.
 */
using System.Threading;

namespace ObvaVex.Components.Services
{
    public class DialogMessageSettings
    {
        #region Getter / Setters

        public string Message { get; set; }
        public string Title { get; set; }
        public DialogMessageType Type { get; set; } = DialogMessageType.Information;
        /// <summary>
        /// Gets or sets the kind of the message (the same value as <see cref="Type"/>)
        /// </summary>
        public DialogMessageType MessageType
        {
            get { return Type; }
            set { Type = value; }
        }
        public DialogButton Buttons { get; set; } = DialogButton.OK;
        /// <summary>
        /// Gets or sets the captions of the buttons, in order (empty for the default captions)
        /// </summary>
        public string[] ButtonsTexts { get; set; } = new string[0];
        /// <summary>
        /// Gets or sets the token that cancels the wait for an answer
        /// </summary>
        public CancellationToken? Token { get; set; }

        #endregion

        #region Constructors

        public DialogMessageSettings()
        {
        }
        public DialogMessageSettings(string message, string title = null, DialogMessageType messageType = DialogMessageType.Information,
            DialogButton buttons = DialogButton.OK, CancellationToken? token = null)
        {
            Message = message;
            Title = title;
            Type = messageType;
            Buttons = buttons;
            Token = token;
        }
        public DialogMessageSettings(string message, DialogMessageType messageType)
            : this(message, null, messageType)
        {
        }
        public DialogMessageSettings(string message, DialogMessageType messageType, DialogButton buttons)
            : this(message, null, messageType, buttons)
        {
        }

        #endregion
    }
}
