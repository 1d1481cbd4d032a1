/*
 * What a dialog with no message of its own shows: its title and its buttons.
 */
namespace ObvaVex.Components.Services
{
    public class MinimalDialogSettings
    {
        #region Getter / Setters

        public string Title { get; set; }
        public DialogButton Buttons { get; set; }

        #endregion

        #region Constructors

        public MinimalDialogSettings(string title, DialogButton buttons)
        {
            Title = title;
            Buttons = buttons;
        }

        #endregion
    }
}
