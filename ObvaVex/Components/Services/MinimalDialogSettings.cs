/*
 * What a dialog of the platform's own (such as a comparison of two lists) asks: its title and buttons.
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

        public MinimalDialogSettings(string title, DialogButton buttons = DialogButton.OK)
        {
            Title = title;
            Buttons = buttons;
        }

        #endregion
    }
}
