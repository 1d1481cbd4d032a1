/*
 * Shows two string lists side by side under Before and After headings and lets the user confirm or
 * cancel. Each list gets its own ElementComparisonAdapter, which renders one string per row.
 * Either button stores the choice in Result, then runs WaitHandlerSetAction, then dismisses, so a
 * caller blocked on that action can read Result once it is released. The lists, settings and
 * action all come from the constructor and are read only when the view is created.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Applica.Resources;
using ObvaVex.Components.Services;

namespace Rendarel.Droid.Fragments
{
    /// <summary>
    /// Holds the row TextView so a recycled row can be refilled without another FindViewById; it
    /// derives from Java.Lang.Object so it can be stored in View.Tag.
    /// </summary>
    public class ElementCoparisonViewHolder : Object
    {
        public TextView ComparisonTextView { get; set; }
    }

    public class ElementComparisonAdapter : BaseAdapter<string>
    {
        /// <summary>
        /// The constructor replaces this default with the caller's list, so a null argument makes
        /// Count and the indexer throw.
        /// </summary>
        public List<string> ComparisonList { get; set; } = new List<string>();

        public ElementComparisonAdapter(List<string> comparisonList)
        {
            ComparisonList = comparisonList;
        }

        public override string this[int position]
        {
            get { return ComparisonList[position]; }
        }

        public override int Count
        {
            get { return ComparisonList.Count; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// A row is inflated only when Android has no view to recycle; a recycled view already
        /// carries its holder in Tag, so only the text is rebound.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView;
            if (view == null)
            {
                view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ValueComparisonDialogCell, parent, false);
                var comparisonTextView = view.FindViewById<TextView>(Resource.Id.comparison_value);
                view.Tag = new ElementCoparisonViewHolder { ComparisonTextView = comparisonTextView };
            }
            var viewHolder = (ElementCoparisonViewHolder)view.Tag;
            viewHolder.ComparisonTextView.Text = ComparisonList[position];
            return view;
        }
    }

    public class ElementComparisonDialog : BaseDialogFragment
    {
        private Button okButton;
        private Button cancelButton;
        private TextView titleText;
        private TextView firstSubtitleText;
        private TextView secondSubtitleText;
        private ListView FirstComparisonListView;
        private ListView SecondComparisonListView;

        /// <summary>
        /// False until OK is pressed; meaningful only after WaitHandlerSetAction has run.
        /// </summary>
        public bool Result { get; private set; }
        public MinimalDialogSettings DialogSettings { get; set; }
        public System.Action WaitHandlerSetAction { get; set; }

        public List<string> FirstComparisonList { get; }
        public List<string> SecondComparisonList { get; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.ValueComparisonDialog, container, false);

            okButton = view.FindViewById<Button>(Resource.Id.ValueComparisonDialog_okButton);
            cancelButton = view.FindViewById<Button>(Resource.Id.ValueComparisonDialog_cancelButton);
            titleText = view.FindViewById<TextView>(Resource.Id.ValueComparisonDialog_title);
            firstSubtitleText = view.FindViewById<TextView>(Resource.Id.ValueComparisonDialog_before);
            secondSubtitleText = view.FindViewById<TextView>(Resource.Id.ValueComparisonDialog_after);
            FirstComparisonListView = view.FindViewById<ListView>(Resource.Id.ValueComparisonDialog_beforeList);
            SecondComparisonListView = view.FindViewById<ListView>(Resource.Id.ValueComparisonDialog_afterList);

            okButton.Text = ApplicaStrings.Ok ?? "";
            okButton.Click += ButtonOk_Click;
            cancelButton.Text = ApplicaStrings.Cancel ?? "";
            cancelButton.Click += ButtonCancel_Click;

            // Both adapters hold the caller's list instances, not copies.
            FirstComparisonListView.Adapter = new ElementComparisonAdapter(FirstComparisonList);
            SecondComparisonListView.Adapter = new ElementComparisonAdapter(SecondComparisonList);
            // DialogSettings must be set, since Title is read without a null check.
            titleText.Text = DialogSettings.Title;
            firstSubtitleText.Text = ApplicaStrings.Before;
            secondSubtitleText.Text = ApplicaStrings.After;

            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            Dialog.SetCanceledOnTouchOutside(false);
            return view;
        }

        public ElementComparisonDialog(List<string> firstComparisonList, List<string> secondComparisonList, MinimalDialogSettings dialogSettings, System.Action waitHandlerSetAction)
        {
            FirstComparisonList = firstComparisonList;
            SecondComparisonList = secondComparisonList;
            DialogSettings = dialogSettings;
            WaitHandlerSetAction = waitHandlerSetAction;
        }

        private void ButtonOk_Click(object sender, System.EventArgs e)
        {
            // Result is written before the action runs, so whoever waits on the action sees the
            // final value.
            Result = true;
            WaitHandlerSetAction?.Invoke();
            Dismiss();
        }

        private void ButtonCancel_Click(object sender, System.EventArgs e)
        {
            // Cancel follows the same order as OK, only with Result false.
            Result = false;
            WaitHandlerSetAction?.Invoke();
            Dismiss();
        }
    }
}
