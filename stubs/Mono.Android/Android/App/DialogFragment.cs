/*
 * Stand-in for Mono.Android (not served by any registry here): a fragment shown as a dialog.
 */
using Android.Content;
using Android.OS;

namespace Android.App
{
    /// <summary>
    /// A fragment that shows the dialog it creates in <see cref="OnCreateDialog"/>, with the view
    /// it builds in <see cref="Fragment.OnCreateView"/> (if any) as the dialog's body.
    /// </summary>
    public class DialogFragment : Fragment
    {
        #region Fields

        private bool hasView;

        #endregion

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
        public void Show(FragmentManager manager, string tag) => new Handler(Looper.MainLooper).Post(() => Open(manager, tag));

        /// <summary>
        /// Commits <paramref name="transaction"/> with the fragment added under <paramref name="tag"/>
        /// and shows its dialog, on the UI thread; gives the transaction's back stack entry (or -1).
        /// </summary>
        public int Show(FragmentTransaction transaction, string tag)
        {
            new Handler(Looper.MainLooper).Post(() =>
            {
                transaction.CommitRemovals();
                Open(transaction.Manager, tag);
            });
            return transaction.AddedToBackStack ? transaction.Manager.PushBackStack() : -1;
        }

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
        public void Dismiss() => DismissAllowingStateLoss();

        /// <summary>
        /// Closes the dialog and removes the fragment, whose view then goes away.
        /// </summary>
        public void DismissAllowingStateLoss()
        {
            Dialog?.Dismiss();
            Activity?.FragmentManager.Remove(this);
            if (hasView)
            {
                hasView = false;
                OnDestroyView();
            }
        }

        private void Open(FragmentManager manager, string tag)
        {
            manager.Add(this, tag);
            OnCreate(null);
            Dialog = OnCreateDialog(null);
            if (Dialog == null)
                return;
            var view = OnCreateView(Activity.LayoutInflater, null, null);
            if (view != null)
            {
                hasView = true;
                Dialog.SetContentView(view);
            }
            Dialog.SetCancelable(Cancelable);
            Dialog.Show();
        }

        #endregion
    }
}
