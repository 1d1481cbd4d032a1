/*
 * One dialog button described by its DialogResult. Whether it acts as cancel or default, whether
 * it is enabled and which caption it shows are all computed from Result, and an optional custom
 * caption overrides the localized one.
 */
using ObvaVex.Components.Resources;
using ObvaVex.Components.Services;
using System;
using System.Linq;

namespace ObvaVex.Components.ViewModels
{
	/// <summary>
	/// Represents a text for a message option inside the dialog view
	/// </summary>
	public class TextMessageOption
	{
        #region Fields / Attributes

        private string text;

        #endregion

		#region Constructors

		public TextMessageOption()
		{
		}

		#endregion

		#region Getters / Setters

		/// <summary>
		/// Gets if the option is cancel type
		/// </summary>
		public bool IsCancel
		{
			// No counts as a cancel choice alongside Cancel; YesAll and NoAll are neither cancel
			// nor default.
			get { return Result == DialogResult.Cancel || Result == DialogResult.No; }
		}
		/// <summary>
		/// Gets if the option is the default one
		/// </summary>
		public bool IsDefault
		{
			get { return Result == DialogResult.OK || Result == DialogResult.Yes; }
		}
		/// <summary>
		/// Gets if the option is enabled
		/// </summary>
		public bool IsEnabled
		{
			// Options left at None, like the unused slots SetButtons creates, are disabled.
			get { return Result != DialogResult.None; }
		}
		/// <summary>
		/// Gets or sets the text to show within the interface
		/// </summary>
		public string Text
		{
			// A null custom text means the localized caption for Result is shown, and None gives
			// an empty string. Setting Text back to null restores the localized caption.
			get
			{
				//Non custom text?
				if (text == null)
				{
					//Get it from localization
					switch (Result)
					{
						case DialogResult.OK:
							return ComponentsStrings.Ok;
						case DialogResult.Cancel:
							return ComponentsStrings.Cancel;
						case DialogResult.Yes:
							return ComponentsStrings.Yes;
						case DialogResult.YesAll:
							return ComponentsStrings.YesAll;
						case DialogResult.No:
							return ComponentsStrings.No;
                        case DialogResult.NoAll:
                            return ComponentsStrings.NoAll;
                        default:
							return String.Empty;
					}
				}
				else //Custom text
					return text;
			}
			set { text = value; }
		}
		/// <summary>
		/// Gets o sets the option result
		/// </summary>
		public DialogResult Result { get; set; }

		#endregion
	}
}
