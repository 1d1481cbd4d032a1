/*
 * Implements the dialog service on the console. Every request prints its title and message through
 * WriteMessage, in a colour chosen by message type, then reads one line from standard input and
 * turns it into the expected return value. ShowMessage builds button choices with GetOptions,
 * shows them as a slash-separated prompt and matches the reply against each caption or its
 * initials. Notifications and non-modal messages are only printed, and hiding a notification does
 * nothing.
 */
using ObvaVex.Components.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObvaVex.Components.Services
{
    /// <summary>
    /// Represents a dialog service in console
    /// </summary>
    public class ConsoleDialogService : IDialogService
    {
        #region Methods

        /// <summary>
        /// Browse file dialog
        /// </summary>
        /// <param name="settings">Settings</param>
        /// <returns>Settings</returns>
        public string[] BrowseFile(DialogFileSettings settings)
        {
            WriteMessage(settings.Title, settings.Message, DialogMessageType.None);
            // The single line typed becomes a one-element array; only Title and Message from
            // settings are used.
            return new string[] { Console.ReadLine() };
        }
        /// <summary>
        /// Browse folder dialog
        /// </summary>
        /// <param name="defaultFolderName">Default folder name</param>
        /// <returns>Selected folder</returns>
        public string BrowseFolder(string defaultFolderName = null)
        {
            // The default is shown in the prompt. An empty line, or null at the end of input,
            // returns defaultFolderName.
            WriteMessage("BROWSE FOLDER:", "Default: " + defaultFolderName, DialogMessageType.None);
            string result = Console.ReadLine();

            if (String.IsNullOrEmpty(result))
                result = defaultFolderName;
            return result;
        }
        /// <summary>
        /// Hides the notification dialog
        /// </summary>
        public void HideNotification()
        {
        }
        /// <summary>
        /// Shows a non-modal message that doesn't require user interaction to be closed
        /// </summary>
        /// <param name="settings">Settings</param>
        /// <returns>Dialog to be closed</returns>
        public IDialog NonModalShowMessage(DialogMessageSettings settings)
        {
            WriteMessage(settings.Title, settings.Message, settings.Type);
            // Nothing stays open on the console, so no dialog object is returned.
            return null;
        }
        /// <summary>
        /// Request an input dialog
        /// </summary>
        /// <param name="settings">Settings</param>
        /// <returns>String value</returns>
        public string RequestInput(DialogInputSettings settings)
        {
            WriteMessage(settings.Title, settings.Message, DialogMessageType.None);
            return Console.ReadLine();
        }
        /// <summary>
        /// Requests an integer input dialog
        /// </summary>
        /// <param name="settings">Settings</param>
        /// <returns>Integer value</returns>
        public int? RequestInteger(DialogInputIntegerSettings settings)
        {
            WriteMessage(settings.Title, settings.Message, DialogMessageType.None);
            int value;
            // Text that is not a valid Int32, including an empty line, returns null rather than a
            // number.
            if (Int32.TryParse(Console.ReadLine(), out value))
                return value;
            return null;
        }
        /// <summary>
        /// Save file dialog
        /// </summary>
        /// <param name="settings">Settings</param>
        /// <returns>Settings</returns>
        public string SaveFile(DialogFileSettings settings)
        {
            WriteMessage(settings.Title, settings.Message, DialogMessageType.None);
            return Console.ReadLine();
        }
        /// <summary>
        /// Requests a selection input dialog
        /// </summary>
        /// <param name="settings">Settings</param>
        /// <returns>List of selected values</returns>
        public string[] SelectInput(DialogInputSettings settings)
        {
            WriteMessage(settings.Title, settings.Message, DialogMessageType.None);
            // The one line read is returned as the only selection.
            return new string[] { Console.ReadLine() };
        }
        /// <summary>
        /// Shows a specified message
        /// </summary>
        /// <param name="settings">Message settings</param>
        /// <returns>Selected result</returns>
        public DialogResult ShowMessage(DialogMessageSettings settings)
        {
            WriteMessage(settings.Title, settings.Message, settings.Type);
			// Only OKCancel, YesNo, YesNoCancel and YesNoAll produce options. OK and any other
			// value give an empty array and take the branch below, which waits for a line and
			// returns OK.
			TextMessageOption[] options = GetOptions(settings.Buttons, settings.ButtonsTexts);
            if (options.Length > 0)
            {
                // Captions come from TextMessageOption.Text, so an option without custom text
                // shows the localized caption.
                Console.Write(String.Join("/", options.Select(item => item.Text)) + "? ");
                string result = Console.ReadLine() ?? String.Empty;
                foreach (var opt in options)
                {
                    // The abbreviation joins the first letter of each space-separated word of the
                    // caption; for example, a custom caption "Yes to all" gives "Yta". The reply
                    // is compared with the full caption and with the abbreviation, ignoring case,
                    // and the first option that matches wins.
                    string abbr = String.Join("", opt.Text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(item => item[0]));
                    if (result.Equals(opt.Text, StringComparison.OrdinalIgnoreCase) || result.Equals(abbr, StringComparison.OrdinalIgnoreCase))
                        return opt.Result;
                }
                // A reply that matches nothing picks the last option, for example Cancel for
                // YesNoCancel or NoAll for YesNoAll.
                return options[options.Length - 1].Result;
            }
            else
            {
                Console.ReadLine();
                // With no options, the line is read only to pause, and OK is returned whatever was
                // typed.
                return DialogResult.OK;
            }
        }
        /// <summary>
        /// Shows the notification dialog
        /// </summary>
        public void ShowMessageAsync(DialogMessageSettings settings, int timeoutMilliseconds = 2000)
        {
            // The timeout has no effect here; the message is printed once and the call returns at
            // once.
            WriteMessage(settings.Title, settings.Message, settings.Type);
        }
        /// <summary>
        /// Shows the notification dialog
        /// </summary>
        public void ShowNotification(DialogMessageSettings settings)
        {
            WriteMessage(settings.Title, settings.Message, settings.Type);
        }

        #endregion

        #region Privates

        /// <summary>
        /// Gets the options from the dialog buttons settings
        /// </summary>
        /// <param name="buttons">Displayed buttons</param>
        /// <param name="texts">Buttons texts</param>
        /// <returns>Options</returns>
        private TextMessageOption[] GetOptions(DialogButton buttons, params string[] texts)
        {
            // Starts empty, so button sets without a case, including OK, return no options. A
            // missing entry in texts leaves Text null, which falls back to the localized caption.
            TextMessageOption[] options = new TextMessageOption[0];
            switch (buttons)
            {
                case DialogButton.OKCancel:
                    options = new TextMessageOption[2];
                    options[0] = new TextMessageOption() { Result = DialogResult.OK, Text = texts.Length > 0 ? texts[0] : null };
                    options[1] = new TextMessageOption() { Result = DialogResult.Cancel, Text = texts.Length > 1 ? texts[1] : null };
                    break;
                case DialogButton.YesNo:
                    options = new TextMessageOption[2];
                    options[0] = new TextMessageOption() { Result = DialogResult.Yes, Text = texts.Length > 0 ? texts[0] : null };
                    options[1] = new TextMessageOption() { Result = DialogResult.No, Text = texts.Length > 1 ? texts[1] : null };
                    break;
                case DialogButton.YesNoCancel:
                    options = new TextMessageOption[3];
                    options[0] = new TextMessageOption() { Result = DialogResult.Yes, Text = texts.Length > 0 ? texts[0] : null };
                    options[1] = new TextMessageOption() { Result = DialogResult.No, Text = texts.Length > 1 ? texts[1] : null };
                    options[2] = new TextMessageOption() { Result = DialogResult.Cancel, Text = texts.Length > 2 ? texts[2] : null };
                    break;
                case DialogButton.YesNoAll:
                    options = new TextMessageOption[4];
                    options[0] = new TextMessageOption() { Result = DialogResult.Yes, Text = texts.Length > 0 ? texts[0] : null };
                    options[1] = new TextMessageOption() { Result = DialogResult.YesAll, Text = texts.Length > 1 ? texts[1] : null };
                    options[2] = new TextMessageOption() { Result = DialogResult.No, Text = texts.Length > 2 ? texts[2] : null };
                    options[3] = new TextMessageOption() { Result = DialogResult.NoAll, Text = texts.Length > 3 ? texts[3] : null };
                    break;
            }
            return options;
        }
        /// <summary>
        /// Writes a message
        /// </summary>
        /// <param name="title">Title</param>
        /// <param name="message">Message</param>
        /// <param name="messageType">Message type</param>
        private void WriteMessage(string title, string message, DialogMessageType messageType = DialogMessageType.None)
        {
            ConsoleColor originalColor = Console.ForegroundColor;
            // Black is used only for a message type not listed below.
            ConsoleColor color = ConsoleColor.Black;
            switch (messageType)
            {
                case DialogMessageType.Information:
                    color = ConsoleColor.DarkCyan;
                    break;
                case DialogMessageType.Warning:
                    color = ConsoleColor.DarkYellow;
                    break;
                case DialogMessageType.Error:
                    color = ConsoleColor.Red;
                    break;
                case DialogMessageType.None:
                case DialogMessageType.Question:
                case DialogMessageType.Exclamation:
                    color = ConsoleColor.White;
                    break;
            }
            Console.ForegroundColor = color;

            // The title line is skipped when it is empty; the message line is always written.
            if (!String.IsNullOrEmpty(title))
                Console.WriteLine(title);
            Console.WriteLine(message);

            // Restores the colour that was active before the call, so later output is unaffected.
            Console.ForegroundColor = originalColor;
        }

        #endregion
    }
}
