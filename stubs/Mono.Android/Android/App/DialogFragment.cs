/*
 * Stand-in for Mono.Android (not served by any registry here): a fragment shown as a dialog.
 */
using Android.Content;
using Android.OS;

namespace Android.App
{
    /// <summary>
    /// A fragment that shows the dialog it creates in <see cref="OnCreateDialog"/>.
    /// </summary>
    public class DialogFragment : Fragment
    {
        #region Properties

        /// <summary>
        /// Whether the back key closes the dialog.
        /// </summary>
        public bool Cancelable { get; set; } = true;

        /// <summary>
        /// The dialog the fragment shows.
        /// </summary>
        public Dialog Dialog { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Adds the fragment to <paramref name="manager"/> under <paramref name="tag"/> and shows its
        /// dialog; as a committed transaction, this happens on the UI thread.
        /// </summary>
        public void Show(FragmentManager manager, string tag) => new Handler(Looper.MainLooper).Post(() =>
        {
            manager.Add(this, tag);
            OnCreate(null);
            Dialog = OnCreateDialog(null);
            if (Dialog == null)
                return;
            Dialog.SetCancelable(Cancelable);
            Dialog.Show();
        });

        /// <summary>
        /// Creates the dialog to show.
        /// </summary>
        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);

        /// <summary>
        /// Called when the dialog is cancelled (back key).
        /// </summary>
        public virtual void OnCancel(IDialogInterface dialog)
        {
        }

        /// <summary>
        /// Closes the dialog and removes the fragment.
        /// </summary>
        public void DismissAllowingStateLoss()
        {
            Dialog?.Dismiss();
            Activity?.FragmentManager.Remove(this);
        }

        #endregion
    }
}
