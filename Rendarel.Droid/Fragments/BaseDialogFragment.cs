/*
 * Base for the app's dialog fragments: after its view is destroyed it raises ViewUnloaded with
 * null args, and any Android dialog button click just dismisses the dialog.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Rendarel.Droid.Fragments
{
    public class BaseDialogFragment : DialogFragment, IDialogInterfaceOnClickListener
    {
        public event EventHandler ViewUnloaded;

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            ViewUnloaded?.Invoke(this, null);
        }

        public void OnClick(IDialogInterface dialog, int which)
        {
            dialog.Dismiss();
        }
    }
}
