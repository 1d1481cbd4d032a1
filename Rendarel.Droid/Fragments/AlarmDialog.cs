/*
 * Displays one alarm's name, description, start time and stop time in a dialog closed by OK. All
 * views are looked up and filled when the view is created, and empty source strings become empty
 * text. The time rows are hidden entirely when the alarm has no start time. Each shown value view
 * also gets an AutomationConstants id as its content description.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Applica.Resources;
using Newtonsoft.Json;
using Rendarel.ViewModels.DataModel;

namespace Rendarel.Droid.Fragments
{
    public class AlarmDialog : BaseDialogFragment
    {
        private Button okButton;
        private TextView codeText;
        private TextView descriptionValueText;
        private TextView timeStartTitleText;
        private TextView timeStartValueText;
        private TextView timeStopTitleText;
        private TextView timeStopValueText;
        private AlarmInfoModel alarmInfo;

        // Android re-creates the fragment (e.g. when the phone is rotated) with this constructor,
        // and with the arguments that it was given
        public AlarmDialog()
        {
        }

        public AlarmDialog(AlarmInfoModel alarmInfo)
        {
            Arguments = new Bundle();
            Arguments.PutString(nameof(AlarmInfoModel), JsonConvert.SerializeObject(alarmInfo));
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            alarmInfo = JsonConvert.DeserializeObject<AlarmInfoModel>(Arguments.GetString(nameof(AlarmInfoModel)));
            View view = inflater.Inflate(Resource.Layout.AlarmLayout, container, false);

            okButton = view.FindViewById<Button>(Resource.Id.alarm_okButton);
            codeText = view.FindViewById<TextView>(Resource.Id.alarm_alarmCode);
            descriptionValueText = view.FindViewById<TextView>(Resource.Id.alarm_alarmDescription);
            timeStartTitleText = view.FindViewById<TextView>(Resource.Id.alarm_timeStartTitle);
            timeStartValueText = view.FindViewById<TextView>(Resource.Id.alarm_timeStartValue);
            timeStopTitleText = view.FindViewById<TextView>(Resource.Id.alarm_timeStopTitle);
            timeStopValueText = view.FindViewById<TextView>(Resource.Id.alarm_timeStopValue);

            // The name is shown only when the alarm code is non-empty; an alarm with a name but no
            // code shows a blank code line.
            codeText.Text = !string.IsNullOrEmpty(alarmInfo.AlarmCode) ? (alarmInfo.AlarmName ?? "") : string.Empty;
            descriptionValueText.Text = !string.IsNullOrEmpty(alarmInfo.Description) ? (alarmInfo.Description ?? "") : string.Empty;
            timeStartTitleText.Text = ApplicaStrings.AlarmTimeStart ?? "";
            // Multi-line time text is flattened to one line; e.g. the two lines "a" and "b" become
            // "a b".
            timeStartValueText.Text = !string.IsNullOrEmpty(alarmInfo.DateTimeStartText) ? (alarmInfo.DateTimeStartText.Replace("\n", " ") ?? "") : string.Empty;
            timeStopTitleText.Text = ApplicaStrings.AlarmTimeStop ?? "";
            // A missing end time shows the placeholder "- - -" instead of an empty string.
            timeStopValueText.Text = !string.IsNullOrEmpty(alarmInfo.DateTimeEndText) ? (alarmInfo.DateTimeEndText.Replace("\n", " ") ?? "") : "- - -";

            // ContentDescription is what accessibility services and UI automation read, so these
            // ids tie the views to the AutomationConstants values.
            okButton.ContentDescription = AutomationConstants.ID_DIALOG_BUTTON_POSITIVE;
            codeText.ContentDescription = AutomationConstants.ID_ALM_DIALOG_CODE;
            descriptionValueText.ContentDescription = AutomationConstants.ID_ALM_DIALOG_DESC;
            timeStartValueText.ContentDescription = AutomationConstants.ID_ALM_DIALOG_START_VAL;
            timeStopValueText.ContentDescription = AutomationConstants.ID_ALM_DIALOG_STOP_VAL;

            // Only DateTimeStart decides visibility: with no start time, the stop row is hidden
            // too, even if an end time exists. The texts above are still set.
            if (alarmInfo.DateTimeStart == null)
            {
                timeStartTitleText.Visibility = ViewStates.Gone;
                timeStopTitleText.Visibility = ViewStates.Gone;
                timeStartValueText.Visibility = ViewStates.Gone;
                timeStopValueText.Visibility = ViewStates.Gone;
            }

            okButton.Text = ApplicaStrings.Ok ?? "";
            okButton.Click += ButtonOk_Click;

            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            Dialog.SetCanceledOnTouchOutside(false);
            return view;
        }

        private void ButtonOk_Click(object sender, System.EventArgs e)
        {
            Dismiss();
        }
    }
}
