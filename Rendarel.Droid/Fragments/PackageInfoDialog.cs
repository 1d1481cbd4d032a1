/*
 * Shows the OEM id, project GUID, version and machine code of one package in a dialog with a
 * single OK button. The package is handed to the constructor and read only when the view is
 * created, so the dialog shows the values current at that moment. The heading and button texts
 * come from ApplicaStrings, while the field titles are fixed English strings.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Applica.Resources;
using Rendarel.ViewModels.DataModel;

namespace Rendarel.Droid.Fragments
{
    public class PackageInfoDialog : BaseDialogFragment
    {
        private PackageAdapter Package { get; set; }

        public PackageInfoDialog(PackageAdapter packageAdapter)
        {
            Package = packageAdapter;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.PackageInfoDialogLayout, container, false);
            
            TextView infoTextView = view.FindViewById<TextView>(Resource.Id.PackageInfoTextView);
            TextView oemTitleTextView = view.FindViewById<TextView>(Resource.Id.PackageOEMTitleTextView);
            TextView oemTextView = view.FindViewById<TextView>(Resource.Id.PackageOEMTextView);
            TextView projectTitleTextView = view.FindViewById<TextView>(Resource.Id.PackageProjectTitleTextView);
            TextView projectTextView = view.FindViewById<TextView>(Resource.Id.PackageProjectTextView);
            TextView versionTitleTextView = view.FindViewById<TextView>(Resource.Id.PackageVersionTitleTextView);
            TextView versionTextView = view.FindViewById<TextView>(Resource.Id.PackageVersionTextView);
            TextView machineCodeTitleTextView = view.FindViewById<TextView>(Resource.Id.PackageMachineCodeTitleTextView);
            TextView machineCodeTextView = view.FindViewById<TextView>(Resource.Id.PackageMachineCodeTextView);
            Button Button = view.FindViewById<Button>(Resource.Id.Package_InfoDialogButton);

            infoTextView.Text = ApplicaStrings.Info;
            oemTitleTextView.Text = "Oem";
            projectTitleTextView.Text = "Project";
            versionTitleTextView.Text = "Version";
            machineCodeTitleTextView.Text = "Machine Code";
            oemTextView.Text = Package.OemID;
            projectTextView.Text = Package.ProjectGuid;
            versionTextView.Text = Package.Version;
            machineCodeTextView.Text = Package.MachineCode;
            Button.Text = ApplicaStrings.Ok;
            // A fresh view is inflated on each call, so this handler is attached to a new button
            // each time and handlers do not stack on one button.
            Button.Click += ButtonOk_Click;

            // Window features must be requested before the window gets content, which is why this
            // runs here, before the returned view is attached; touching outside the dialog then
            // does not cancel it.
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
