/*
 * Builds an alert dialog from whichever settings object is set, checking double entry first, then
 * message, then input; with none set it returns no dialog. Every button, editor action and list
 * tap ends in FinalizeDialog, which hides the keyboard, dismisses the fragment and hands a result
 * to SetResult. The result's shape depends on the mode: text for a single entry, a two-item list
 * for double entry, true or false for messages, and a string array for list choices. The edit-text
 * and dialog fields are filled while the dialog is built and read later by the handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Views.InputMethods;
using Android.Content;

using Plugin.CurrentActivity;

using ObvaVex.Components.Services;
using ObvaVex.Mobile.Resources;

namespace ObvaVex.Mobile.Fragments
{
    public class CustomDialog : DialogFragment, IDialogInterfaceOnClickListener
    {
        /// <summary>
        /// Receives both entry texts when OK is confirmed in double-entry mode, and the list itself
        /// is passed as the result.
        /// </summary>
        private readonly List<string> multipleResults = new List<string>();

        private InputMethodManager inputMethodManager;
        private EditText entryText;
        private EditText firstEntryText;
        private EditText secondEntryText;
        /// <summary>
        /// Stays null until the builder creates the dialog, which is why the text-change handler
        /// checks it first.
        /// </summary>
        private AlertDialog dialog;

        public DialogMessageSettings MessageSettings { get; set; }
        public DialogInputSettings InputSettings { get; set; }
        public DoubleEntryInputSettings DoubleEntryInputSettings { get; set; }
        /// <summary>
        /// Gets the single result of the dialog once it is dismissed; it may be left null.
        /// </summary>
        public Action<object> SetResult { get; set; }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // The builder and inflater come from the current activity tracked by
            // CrossCurrentActivity rather than from the fragment's own host.
            var builder = new AlertDialog.Builder(CrossCurrentActivity.Current.Activity);
            var inflater = CrossCurrentActivity.Current.Activity.LayoutInflater;

            // Double-entry settings take precedence, so message or input settings set alongside
            // them are ignored.
            if (this.DoubleEntryInputSettings is not null)
            {
                var view = inflater.Inflate(Resource.Layout.DoubleEntryDialogLayout, null);
                view.FindViewById<TextView>(Resource.Id.firstEntryItemLayout_textView).Text = this.DoubleEntryInputSettings.FirstEntry.Message ?? string.Empty;
                this.firstEntryText = view.FindViewById<EditText>(Resource.Id.firstEntryItemLayout_editText);
                this.firstEntryText.Hint = this.DoubleEntryInputSettings.FirstEntry.Placeholder ?? string.Empty;
                this.firstEntryText.Text = this.DoubleEntryInputSettings.FirstEntry.DefaultValue ?? string.Empty;
                this.firstEntryText.SetSingleLine();
                // Pressing the editor action on the first field moves focus to the second field
                // when one is configured, and otherwise confirms like OK.
                this.firstEntryText.EditorAction += (sender, e) =>
                {
                    if (this.DoubleEntryInputSettings.SecondEntry is not null)
                    {
                        this.secondEntryText.RequestFocus();
                    }
                    else
                    {
                        this.DialogButtonOkAction(sender, e);
                    }
                };
                this.SetEntryInputType(this.firstEntryText, this.DoubleEntryInputSettings.FirstEntry.DialogInputType);
                this.firstEntryText.RequestFocus();

                var secondEntryTextView = view.FindViewById<TextView>(Resource.Id.secondEntryItemLayout_textView);
                // The second field is looked up even when unused, so it can be hidden and still
                // supply text when OK is pressed.
                this.secondEntryText = view.FindViewById<EditText>(Resource.Id.secondEntryItemLayout_editText);

                if (this.DoubleEntryInputSettings.SecondEntry is not null)
                {
                    secondEntryTextView.Text = this.DoubleEntryInputSettings.SecondEntry.Message ?? string.Empty;
                    this.secondEntryText.Hint = this.DoubleEntryInputSettings.SecondEntry.Placeholder ?? string.Empty;
                    this.secondEntryText.Text = this.DoubleEntryInputSettings.SecondEntry.DefaultValue ?? string.Empty;
                    // Done goes on the last visible field, so its editor action confirms the
                    // dialog.
                    this.secondEntryText.ImeOptions = Android.Views.InputMethods.ImeAction.Done;
                    this.secondEntryText.SetSingleLine();
                    this.secondEntryText.EditorAction += DialogButtonOkAction;
                    this.SetEntryInputType(this.secondEntryText, this.DoubleEntryInputSettings.SecondEntry.DialogInputType);
                }
                else
                {
                    // With no second entry, the first field is the last one, so it gets Done
                    // instead.
                    this.firstEntryText.ImeOptions = Android.Views.InputMethods.ImeAction.Done;
                    secondEntryTextView.Visibility = ViewStates.Gone;
                    this.secondEntryText.Visibility = ViewStates.Gone;
                }

                this.inputMethodManager = CrossCurrentActivity.Current.Activity.GetSystemService(Context.InputMethodService) as InputMethodManager;
                // Forces the soft keyboard open; HideKeyboard closes it again in FinalizeDialog.
                this.inputMethodManager.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.NotAlways);

                builder
                    .SetTitle(DoubleEntryInputSettings.Title)
                    .SetView(view)
                    .SetPositiveButton(MobileStrings.Ok, this.DialogButtonOkAction)
                    .SetNegativeButton(MobileStrings.Cancel, this.DialogButtonCancelAction);
            }
            else if (this.MessageSettings is not null)
            {
                builder.SetTitle(this.MessageSettings.Title).SetMessage(this.MessageSettings.Message);

                // The three Yes/No variants all map to just Yes and No, and unlisted values fall
                // back to a single OK button.
                switch (this.MessageSettings.Buttons)
                {
                    case DialogButton.None:
                        break;
                    case DialogButton.Ok:
                        builder.SetPositiveButton(MobileStrings.Ok, this.DialogButtonOkAction);
                        break;
                    case DialogButton.OkCancel:
                        builder
                            .SetPositiveButton(MobileStrings.Ok, this.DialogButtonOkAction)
                            .SetNegativeButton(MobileStrings.Cancel, this.DialogButtonCancelAction);
                        break;
                    case DialogButton.YesNo:
                    case DialogButton.YesNoCancel:
                    case DialogButton.YesNoCancelIgnore:
                        builder
                            .SetPositiveButton(MobileStrings.Yes, this.DialogButtonOkAction)
                            .SetNegativeButton(MobileStrings.No, this.DialogButtonCancelAction);
                        break;
                    default:
                        builder.SetPositiveButton(MobileStrings.Ok, this.DialogButtonOkAction);
                        break;
                }
            }
            else if (this.InputSettings is not null)
            {
                // A Cancel button is added for both list and text input, so either can be
                // abandoned with a null result.
                builder.SetNegativeButton(MobileStrings.Cancel, this.DialogButtonCancelAction);

                if (this.InputSettings.Values is not null)
                {
                    // Copies the values into an array for SetItems; a tap on an item arrives in
                    // OnClick with that item's index.
                    var array = new string[this.InputSettings.Values.Count];
                    this.InputSettings.Values.CopyTo(array, 0);

                    if (this.InputSettings.MultiSelect)
                    {
                        // In multi-select mode the positive button returns every value at once
                        // instead of confirming a single choice.
                        builder.SetPositiveButton(MobileStrings.SelectAll, this.DialogButtonSelectAllAction);
                    }

                    // The title shows the message when it is not blank and the title otherwise,
                    // because the list takes the place of a message body.
                    builder
                        .SetTitle(string.IsNullOrWhiteSpace(this.InputSettings.Message) ? this.InputSettings.Title : this.InputSettings.Message)
                        .SetItems(array, this);
                }
                else
                {
                    var view = inflater.Inflate(Resource.Layout.EntryDialogLayout, null);
                    this.entryText = view.FindViewById<EditText>(Resource.Id.entryDialogEditText);
                    this.entryText.Hint = this.InputSettings.PlaceHolder;
                    // The default value appears only if Validate is absent or returns blank for
                    // it; if Validate returns "Too short" for "ab", the field starts empty.
                    this.entryText.Text = string.IsNullOrWhiteSpace(this.InputSettings.Validate?.Invoke(this.InputSettings.DefaultValue)) ? this.InputSettings.DefaultValue : string.Empty;
                    // Validation runs on every edit and enables or disables OK to match.
                    this.entryText.TextChanged += this.EntryText_TextChanged;
                    this.entryText.EditorAction += DialogButtonOkAction;
                    this.SetEntryInputType(this.entryText, this.InputSettings.Type);
                    this.entryText.RequestFocus();

                    if (this.InputSettings.IsTextSelected)
                    {
                        this.entryText.SelectAll();
                    }

                    this.inputMethodManager = CrossCurrentActivity.Current.Activity.GetSystemService(Context.InputMethodService) as InputMethodManager;
                    this.inputMethodManager.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.NotAlways);

                    builder
                        .SetTitle(this.InputSettings.Title)
                        .SetMessage(this.InputSettings.Message)
                        .SetView(view)
                        .SetPositiveButton(MobileStrings.Ok, this.DialogButtonOkAction);
                }
            }
            else
            {
                return null;
            }

            // With Cancelable off, Back and outside taps do not close the dialog, so only the
            // buttons and handlers wired here end it.
            this.Cancelable = false;
            this.dialog = builder.Create();
            return this.dialog;
        }

        private void EntryText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Changes that arrive before the dialog exists are ignored, since the positive button
            // cannot be reached yet.
            if (this.dialog is null)
            {
                return;
            }

            // A blank or null message from Validate, or no Validate at all, counts as valid input.
            var validationErrorMessage = this.InputSettings.Validate?.Invoke(e.Text.ToString());

            if (string.IsNullOrWhiteSpace(validationErrorMessage))
            {
                // Button -1 is the positive (OK) button, which is enabled while the text is valid
                // and disabled, with the error shown on the field, while it is not.
                this.dialog.GetButton(-1).Enabled = true;
                this.entryText.Error = null;
            }
            else
            {
                this.dialog.GetButton(-1).Enabled = false;
                this.entryText.Error = validationErrorMessage;
            }
        }

        public override void OnCancel(IDialogInterface dialog)
        {
            base.OnCancel(dialog);
        }

        public void FinalizeDialog(object result = null)
        {
            // The keyboard is hidden before dismissal, then the result is reported;
            // DismissAllowingStateLoss does not throw when the activity state is already saved.
            this.HideKeyboard();
            this.DismissAllowingStateLoss();
            this.SetResult?.Invoke(result);
        }

        #region Private methods

        /// <summary>
        /// Maps the dialog input type to Android input flags, and any unmatched type becomes plain
        /// text.
        /// </summary>
        private void SetEntryInputType(EditText editText, DialogInputType dialogInputType)
        {
            switch (dialogInputType)
            {
                case DialogInputType.Password:
                    editText.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
                    break;
                case DialogInputType.Email:
                    editText.InputType = InputTypes.ClassText | InputTypes.TextVariationEmailAddress;
                    break;
                case DialogInputType.Numeric:
                    editText.InputType = InputTypes.ClassNumber;
                    break;
                case DialogInputType.DecimalNumeric:
                    editText.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
                    break;
                case DialogInputType.Telephone:
                    editText.InputType = InputTypes.ClassPhone;
                    break;
                default:
                    editText.InputType = InputTypes.ClassText;
                    break;
            }
        }

        private void HideKeyboard()
        {
            if (this.inputMethodManager is not null)
            {
                try
                {
                    // Uses the window token of the first edit text that exists, and any exception
                    // is swallowed so the dialog still closes.
                    this.inputMethodManager.HideSoftInputFromWindow((this.entryText ?? this.firstEntryText ?? this.secondEntryText)?.WindowToken, HideSoftInputFlags.None);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// The result depends on which mode was built, checked in this order: single entry, double
        /// entry, then message.
        /// </summary>
        private void DialogButtonOkAction(object sender, EventArgs e)
        {
            if (this.entryText is not null)
            {
                this.FinalizeDialog(this.entryText?.Text);
            }
            else if (this.firstEntryText is not null)
            {
                // When no second entry is configured, the hidden second field still adds its text,
                // so the list always holds two items.
                this.multipleResults.AddRange(new List<string> { this.firstEntryText.Text, this.secondEntryText.Text });
                this.FinalizeDialog(this.multipleResults);
            }
            else if (this.MessageSettings is not null)
            {
                // OK or Yes in message mode reports true.
                this.FinalizeDialog(true);
            }
            else if (this.InputSettings.Values is not null)
            {
                this.FinalizeDialog(this.multipleResults);
            }
        }

        private void DialogButtonSelectAllAction(object sender, EventArgs e)
        {
            // Returns all values as an array, the same shape as a single choice from OnClick.
            this.FinalizeDialog(this.InputSettings?.Values?.ToArray());
        }

        private void DialogButtonCancelAction(object sender, EventArgs e)
        {
            // Cancel or No reports false in message mode and null in every input mode.
            this.FinalizeDialog(this.MessageSettings is not null ? (object)false : null);
        }

        #endregion
        #region IDialogInterfaceOnClickListener

        void IDialogInterfaceOnClickListener.OnClick(IDialogInterface dialog, int which)
        {
            if (this.InputSettings.Values is not null)
            {
                // which is the tapped item's index, and it is wrapped in a one-item array to match
                // the Select All result.
                this.FinalizeDialog(new string[] { this.InputSettings.Values[which] });
            }
            else
            {
                this.FinalizeDialog(this.entryText.Text);
            }
        }

        #endregion
    }
}
