/*
 * Opens dialog fragments on the current activity's fragment manager for parameter input, alarms,
 * package info and list comparison. Each overload refuses while a dialog is open, removes any
 * fragment with the shared tag, adds the transaction to the back stack and shows the new fragment
 * under that tag. A static flag marks a dialog as open. It is cleared on ViewUnloaded or when Show
 * throws. The comparison overload also blocks the caller until the dialog signals completion.
 */
using Android.App;
using Rendarel.Droid.Fragments;
using Applica.Resources;
using Rendarel.Services.Contracts;
using Rendarel.ViewModels.DataModel;
using ObvaVex.Commissioning.BusinessModels;
using ObvaVex.Components.Services;
using Plugin.CurrentActivity;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Rendarel.Droid.Services
{
    public class DroidDialogOpener : IDialogOpener
    {
        private const string FRAGMENT_TAG = "dialog";

        /// <summary>
        /// The flag is static, so the guard covers every instance of this class. It is set before a
        /// dialog is shown and cleared by DialogFragment_ViewUnloaded or by a failed Show.
        /// </summary>
        private static bool alreadyShowing = false;

        public void ShowDialog(Parameter parameter)
        {
            if (alreadyShowing)  // To avoid duplicate dialogs when user tap multiple times..
                return;

            alreadyShowing = true;
            var manager = CrossCurrentActivity.Current.Activity.FragmentManager;
            var ft = manager.BeginTransaction();
            // Any leftover fragment with the same tag is removed in this transaction, so only one
            // tagged dialog exists.
            var prev = manager.FindFragmentByTag(FRAGMENT_TAG);

            if (prev != null)
            {
                ft.Remove(prev);
            }

            // Adding to the back stack lets the back button pop the transaction, which dismisses
            // the dialog.
            ft.AddToBackStack(null);

            var dialogFragment = new CustomInputDialog(parameter);
            // This is subscribed before Show so the flag clears when the dialog closes; the
            // handler also unsubscribes itself.
            dialogFragment.ViewUnloaded += DialogFragment_ViewUnloaded;
            try
            {
                dialogFragment.Show(ft, FRAGMENT_TAG);
            }
            catch(Exception)
            {
                // When Show fails, no unload event will arrive. The subscription is undone and the
                // flag cleared here; otherwise every later ShowDialog call would return early.
                dialogFragment.ViewUnloaded -= DialogFragment_ViewUnloaded;
                alreadyShowing = false;
            }
        }

        public void ShowDialog(AlarmInfoModel alarm)
        {
            if (alreadyShowing)  // To avoid duplicate dialogs when user tap multiple times..
                return;

            alreadyShowing = true;
            var manager = CrossCurrentActivity.Current.Activity.FragmentManager;
            var ft = manager.BeginTransaction();
            var prev = manager.FindFragmentByTag(FRAGMENT_TAG);

            if (prev != null)
            {
                ft.Remove(prev);
            }

            ft.AddToBackStack(null);

            var dialogFragment = new AlarmDialog(alarm);
            dialogFragment.ViewUnloaded += DialogFragment_ViewUnloaded;
            try
            {
                dialogFragment.Show(ft, FRAGMENT_TAG);
            }
            catch (Exception)
            {
                dialogFragment.ViewUnloaded -= DialogFragment_ViewUnloaded;
                alreadyShowing = false;
            }
        }

        public void ShowDialog(PackageAdapter package)
        {
            if (alreadyShowing)  // To avoid duplicate dialogs when user tap multiple times..
                return;

            alreadyShowing = true;
            var manager = CrossCurrentActivity.Current.Activity.FragmentManager;
            var ft = manager.BeginTransaction();
            var prev = manager.FindFragmentByTag(FRAGMENT_TAG);

            if (prev != null)
            {
                ft.Remove(prev);
            }

            ft.AddToBackStack(null);

            var dialogFragment = new PackageInfoDialog(package);
            dialogFragment.ViewUnloaded += DialogFragment_ViewUnloaded;
            try
            {
                dialogFragment.Show(ft, FRAGMENT_TAG);
            }
            catch (Exception)
            {
                dialogFragment.ViewUnloaded -= DialogFragment_ViewUnloaded;
                alreadyShowing = false;
            }
        }

        public bool ShowDialog(List<string> firstList, List<string> secondList, MinimalDialogSettings dialogSettings)
        {
            // Returns false, the same value as a declined comparison, when another dialog is
            // already open.
            if (alreadyShowing)  // To avoid duplicate dialogs when user tap multiple times..
                return false;

            alreadyShowing = true;

            var confirmResult = false;

            // The dialog's completion callback sets this handle, and WaitOne below blocks the
            // calling thread until then.
            var waitHandle = new ManualResetEvent(false);
            var manager = CrossCurrentActivity.Current.Activity.FragmentManager;
            var ft = manager.BeginTransaction();
            var prev = manager.FindFragmentByTag(FRAGMENT_TAG);

            if (prev != null)
            {
                ft.Remove(prev);
            }

            ft.AddToBackStack(null);

            var dialogFragment = new ElementComparisonDialog(firstList, secondList, dialogSettings, () => waitHandle.Set());
            dialogFragment.ViewUnloaded += DialogFragment_ViewUnloaded;
            try
            {
                dialogFragment.Show(ft, FRAGMENT_TAG);
                waitHandle.WaitOne();
                // The result is read only after the wait, once the dialog has reported completion.
                confirmResult = dialogFragment.Result;
            }
            catch
            {
                confirmResult = false;
                dialogFragment.ViewUnloaded -= DialogFragment_ViewUnloaded;
                alreadyShowing = false;
            }

            return confirmResult;
        }

        private void DialogFragment_ViewUnloaded(object sender, EventArgs e)
        {
            // The handler detaches from the sender so it runs once per fragment. A sender that is
            // not a BaseDialogFragment still clears the flag.
            var fr = sender as BaseDialogFragment;
            if (fr != null)
                fr.ViewUnloaded -= DialogFragment_ViewUnloaded;

            alreadyShowing = false;
        }
    }
}
