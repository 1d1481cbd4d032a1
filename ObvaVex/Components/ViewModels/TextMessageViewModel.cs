/*
 * Drives the content of the message dialog. The button set, chosen through Buttons or SetButtons,
 * is expanded into a fixed list of four TextMessageOption entries. The message type selects the
 * icon path stored in the inherited Image property. Options are rebuilt as a whole on every button
 * change rather than edited in place, so a binding sees one Options change per call.
 * HasCloseButton starts as true.
 */
using ObvaVex.Components.Resources;
using ObvaVex.Components.Services;
using System;
using System.Collections.Generic;

namespace ObvaVex.Components.ViewModels
{
	/// <summary>
	/// Model view for a text message in the message dialog
	/// </summary>
	public class TextMessageViewModel : BaseDialogViewModel
	{
		#region Fields / Attributes

		private DialogButton buttons;
		private DialogMessageType type;
		private IList<TextMessageOption> options;
        private bool hasCloseButton = true;

        #endregion

        #region Constructors

        public TextMessageViewModel()
		{
		}

		#endregion

		#region Getters / Setters

		/// <summary>
		/// Gets or sets the buttons in the dialog
		/// </summary>
		public DialogButton Buttons
		{
			get { return buttons; }
			// Goes through SetButtons with no texts, so every option shows the localized caption
			// for its result.
			set { SetButtons(value); }
		}
		/// <summary>
		/// Gets or sets the type of message
		/// </summary>
		public DialogMessageType Type
		{
			get { return type; }
			set
			{
				// The icon is refreshed only when the type changes; an instance whose Type is
				// never changed keeps whatever Image the base class holds.
				if (SetProperty(ref type, value))
					UpdateImage(type);
			}
		}
		/// <summary>
		/// Gets the available options
		/// </summary>
		public IList<TextMessageOption> Options
		{
			get { return options; }
			set { SetProperty(ref options, value); }
		}
        /// <summary>
        /// Gets or sets if the dialog can be closed with the close button
        /// </summary>
        public bool HasCloseButton
        {
            get { return hasCloseButton; }
            set { SetProperty(ref hasCloseButton, value); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the buttons to show in the dialog
        /// </summary>
        /// <param name="buttons">Buttons to set</param>
        /// <param name="texts">Texts to display in the buttons</param>
        public void SetButtons(DialogButton buttons, params string[] texts)
		{
			//Create options collection
			List<TextMessageOption> options = new List<TextMessageOption>() { new TextMessageOption(), new TextMessageOption(), new TextMessageOption(), new TextMessageOption() };

			//Create available options
			switch (buttons)
			{
				// There are always four entries, whatever the button set. Slots not filled here
				// keep Result None, which TextMessageOption reports as disabled, and values
				// without a case leave all four at None. A missing or too-short texts array leaves
				// Text null, so the localized caption is used. For example, YesNoCancel with texts
				// {"Save"} gives a custom Save caption plus localized captions for No and Cancel.
				case DialogButton.OK:
					options[0].Result = DialogResult.OK;										 //OK
					options[0].Text = texts.Length > 0 ? texts[0] : null;
					break;
				case DialogButton.OKCancel:
					options[0].Result = DialogResult.OK;										 //OK
					options[0].Text = texts.Length > 0 ? texts[0] : null;
					options[1].Result = DialogResult.Cancel;									 //Cancel
					options[1].Text = texts.Length > 1 ? texts[1] : null;
					break;
				case DialogButton.YesNo:
					options[0].Result = DialogResult.Yes;									     //Yes
					options[0].Text = texts.Length > 0 ? texts[0] : null;
					options[1].Result = DialogResult.No;								         //No
					options[1].Text = texts.Length > 1 ? texts[1] : null;
					break;
				case DialogButton.YesNoCancel:
					options[0].Result = DialogResult.Yes;									     //Yes
					options[0].Text = texts.Length > 0 ? texts[0] : null;
					options[1].Result = DialogResult.No;								         //No
					options[1].Text = texts.Length > 1 ? texts[1] : null;
					options[2].Result = DialogResult.Cancel;									 //Cancel
					options[2].Text = texts.Length > 2 ? texts[2] : null;
					break;
                // The only set that fills all four slots, in the order Yes, YesAll, No, NoAll.
                case DialogButton.YesNoAll:
                    options[0].Result = DialogResult.Yes;                                        //Yes
                    options[0].Text = texts.Length > 0 ? texts[0] : null;
                    options[1].Result = DialogResult.YesAll;                                     //Yes to all
                    options[1].Text = texts.Length > 1 ? texts[1] : null;
                    options[2].Result = DialogResult.No;                                         //No
                    options[2].Text = texts.Length > 2 ? texts[2] : null;
                    options[3].Result = DialogResult.NoAll;                                      //No to all
                    options[3].Text = texts.Length > 3 ? texts[3] : null;
                    break;
			}

			//Update buttons and options
			this.buttons = buttons;
			// The field is written directly and the notification is raised unconditionally,
			// because assigning the Buttons property would call SetButtons again and recurse.
			OnPropertyChanged(nameof(Buttons));
			// Options is replaced after Buttons is announced, so a listener reacting to Buttons
			// still sees the previous options.
			Options = options;
		}
		/// <summary>
		/// Updates the image shown for the message type
		/// </summary>
		/// <param name="type">Message type</param>
		private void UpdateImage(DialogMessageType type)
		{
			// Types without a case here, such as None, set the image to null.
			string imgPath = null;
			switch (type)
			{
				case DialogMessageType.Information:
					imgPath = "32x32/Info.png";
					break;
				case DialogMessageType.Error:
					imgPath = "32x32/Error.png";
					break;
				case DialogMessageType.Exclamation:
					imgPath = "32x32/Exclamation.png";
					break;
				case DialogMessageType.Question:
					imgPath = "32x32/Question.png";
					break;
				case DialogMessageType.Warning:
					imgPath = "32x32/Warning.png";
					break;
			}

			//Update image
			Image = imgPath;
		}

		#endregion
	}
}
