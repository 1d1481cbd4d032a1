/*
 * The configurations screen (ConfigurationsListViewModel, its page's toolbar, with the parameter list and changes list
 * that its Edit opens), the clone of a machine (CloneViewModel) and the save of its values as a configuration,
 * both from the parameter list's toolbar, as the app opens them, on the mobile workspace of the controller
 * stand-in with its factory configuration and clone; the file picker, share sheet and mail app are those of
 * the Android stand-in, behind the app's activity.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Widget;
using ObvaVex;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Targeting;
using Plugin.CurrentActivity;
using Rendarel.Resources;
using Rendarel.Tests.Commissioning;
using Rendarel.Tests.Droid;
using Rendarel.UI.ViewModels;
using Rendarel.UI.Views;
using Rendarel.ViewModels.DataModel;
using Xamarin.Forms;
using Xunit;

namespace Rendarel.Tests.Screens
{
    public sealed class ConfigurationsCloneTests : IDisposable
    {
        private readonly WorkspaceSession session = new WorkspaceSession(true);
        private ConfigurationsListViewModel list;

        /// <summary>
        /// Each test starts with the mobile workspace open; if it fails to open, the whole test
        /// fails.
        /// </summary>
        public ConfigurationsCloneTests() => Assert.True(session.OpenMobile());

        public void Dispose()
        {
            session.CloseMobile();
            session.Dispose();
        }

        private string Personal(string name) => Path.Combine(session.Mobile.PersonalPaths.ConfigurationsFolder, name);

        // A configuration of the product with the values, saved as a file of the folder
        private static string Save(string folder, string name, params (string Name, string Value)[] values)
        {
            // The file is named after the configuration, in the given folder. Each (Name, Value)
            // pair becomes one parameter of a personal configuration for version 1.2 of the
            // project. The method returns the full path.
            string file = Path.Combine(folder, name + ".stconfiguration");
            new ConfigurationData { Name = name, Type = ConfigurationType.Personal, Info = new ApplicationInfo { Guid = WorkspaceSession.Project, Version = "1.2" },
                Parameters = values.Select(value => new ParameterData { Name = value.Name, Value = value.Value }).ToArray() }.Save(file, true);
            return file;
        }

        // Opens the screen and lists the configurations, as its view does
        private void Open()
        {
            list = IoC.Instance.Resolve<ConfigurationsListViewModel>();
            // The handler is subscribed before Refresh runs, so a fast refresh cannot end unseen.
            // The wait is limited to ten seconds.
            var listed = new ManualResetEventSlim();
            list.RefreshEnd += (sender, e) => listed.Set();
            list.Refresh.Execute(null);
            Assert.True(listed.Wait(10000));
        }

        // Confirms the dialog that asks the question (a toast may still be up over it)
        private static void Confirm(string question)
        {
            AlertDialog dialog = null;
            // Each poll waits 100 ms for a dialog and matches the start of the message, because
            // requests may carry formatted text after it. On failure the last message seen is
            // reported.
            Assert.True(SpinWait.SpinUntil(() => (dialog = DeviceUser.WaitForDialog(100) as AlertDialog)?.IsShowing == true && dialog.Message?.StartsWith(question) == true, 10000), dialog?.Message);
            DeviceUser.Click(dialog, DialogButtonType.Positive);
        }

        /// <summary>
        /// Only the rows of the tab currently selected are listed.
        /// </summary>
        private string[] Names() => list.SelectedElementsGroup.Select(element => element.Name).ToArray();

        // Runs the action of the row's menu
        private void Run(string name, string action)
        {
            // Exactly one row must have the name. Its menu maps action texts to handlers, and the
            // chosen handler is called with the row itself.
            ConfigurationListView_ElementAdapter element = list.SelectedElementsGroup.Single(row => row.Name == name);
            element.GetMenuActions(element)[action](element);
        }

        [Fact]
        public void ConfigurationsAreListedByTab_AndOneIsImported_Shared_AndDeleted()
        {
            CrossCurrentActivity.Current.Activity = new DroidServicesTests.Launcher(); // MainActivity, which starts the picker and the share sheet
            Open();
            list.CmdClonePage.Execute(null);
            Assert.Equal(new[] { "Clone1" }, Names());
            list.CmdFactoryPage.Execute(null);
            Assert.Equal(new[] { "Factory" }, Names());

            list.CmdConfigurationPage.Execute(null);
            list.Browse.Execute(null);
            DeviceUser.WaitForActivity();
            // Browse opens the picker, which the test answers with OK and a file saved in a new
            // temporary directory. The app then copies it into the personal folder.
            DeviceUser.Finish(Result.Ok, new Intent().SetData(Android.Net.Uri.FromFile(new Java.IO.File(Save(Directory.CreateTempSubdirectory().FullName, "Mine", ("Speed", "2500"))))));
            Assert.True(SpinWait.SpinUntil(() => Names().Contains("Mine"), 10000));
            Assert.True(File.Exists(Personal("Mine.stconfiguration")));

            Run("Mine", RendarelStrings.ShareConfiguration);
            // Sharing starts a chooser; the send intent inside it carries the configuration file
            // as its stream. The chooser is then cancelled.
            var send = (Intent)DeviceUser.WaitForActivity().GetParcelableExtra(Intent.ExtraIntent);
            Assert.EndsWith("Mine.stconfiguration", ((Android.Net.Uri)send.GetParcelableExtra(Intent.ExtraStream)).Path);
            DeviceUser.Finish(Result.Canceled, null);

            Run("Mine", RendarelStrings.Delete);
            // Delete asks for confirmation first; once confirmed, both the row and the file are
            // removed.
            Confirm(RendarelStrings.DeleteConfigurationRequest);
            Assert.True(SpinWait.SpinUntil(() => !Names().Contains("Mine"), 10000));
            Assert.False(File.Exists(Personal("Mine.stconfiguration")));
        }

        [Fact]
        public void AConfigurationIsApplied_OrEditedAndWrittenFromTheChangesList_AndOneThatFailsLeavesWarnings()
        {
            Save(session.Mobile.PersonalPaths.ConfigurationsFolder, "Mine", ("Speed", "2500"));
            // Other names a parameter the device lacks, so applying it leaves a warning.
            Save(session.Mobile.PersonalPaths.ConfigurationsFolder, "Other", ("Nope", "1"));
            Open();
            list.CmdFactoryPage.Execute(null);
            // The apply request is formatted with the configuration's name, so only the text
            // before its first placeholder is matched.
            string apply = RendarelStrings.ApplyConfigurationRequest.Split('{')[0];
            Run("Factory", RendarelStrings.Apply);
            Confirm(apply);
            // Applying the factory configuration puts 1000 in holding register 100.
            Assert.Equal(1000, session.Register(100, 1000));

            list.CmdConfigurationPage.Execute(null);
            Run("Mine", RendarelStrings.Edit);
            Confirm(RendarelStrings.OpenConfigurationRequest);
            VariableListViewModel edit = null;
            // Edit opens the parameter list filtered to the configuration's parameters, here only
            // Speed. On failure, the shown page and the names it lists are reported.
            Assert.True(SpinWait.SpinUntil(() => (edit = ParameterListChangesTests.Shown() as VariableListViewModel)?.FilteredParameters.Select(parameter => parameter.Name).SequenceEqual(new[] { "Speed" }) == true, 10000), ParameterListChangesTests.Shown() + string.Join(",", edit?.FilteredParameters.Select(p => p.Name) ?? new string[0]));
            edit.ApplyChanges.Execute(null);
            var changes = Assert.IsType<ChangesListViewModel>(ParameterListChangesTests.Shown());
            // The old value is 1000, because the factory configuration was just applied.
            Assert.Equal(("Fan speed", "1000", "2500"), changes.Changes.Select(change => (change.Alias, change.OldValue, change.NewValue)).Single());
            changes.WriteNfc.Execute(null);
            // The changes list's write command puts the new value on the device.
            Assert.Equal(2500, session.Register(100, 2500));

            // Warning stays disabled until an apply leaves warnings.
            Assert.False(list.Warning.CanExecute(null));
            Run("Other", RendarelStrings.Apply);
            Confirm(apply);
            // Other's apply goes through but leaves warnings, which enables the Warning command.
            Assert.True(SpinWait.SpinUntil(() => list.Warning.CanExecute(null), 10000));
            list.Warning.Execute(null);
            var warnings = Assert.IsType<WarningsListViewModel>(ParameterListChangesTests.Shown());
            Diagnostic warning = warnings.Warnings.Single().DiagnosticEntity;
            Assert.Equal(("Nope", ObvaVex.Commissioning.Resources.CommissioningStrings.ParameterNotFound), (warning.Parameter, warning.Description));
            warnings.ExportLog.Execute(null);
            Intent mail = DeviceUser.WaitForActivity(); // the mail app, with the log of the warnings and the configuration attached
            // Exporting the log starts a send-multiple intent whose subject is formatted with the
            // configuration's name.
            Assert.Equal((Intent.ActionSendMultiple, string.Format(RendarelStrings.ImportConfigurationErrorEmailSubject, "Other")), (mail?.Action, mail?.GetStringExtra(Intent.ExtraSubject)));
            string[] attached = mail.GetParcelableArrayListExtra(Intent.ExtraStream).Select(uri => ((Android.Net.Uri)uri).Path).ToArray();
            // The attachments come in order: the warnings log as CSV, then the configuration file.
            Assert.Equal(new[] { "Other_import_logs.csv", "Other.stconfiguration" }, attached.Select(Path.GetFileName));
            Assert.Contains("Nope", File.ReadAllText(attached[0]));
            DeviceUser.Finish(Result.Canceled, null);
        }

        [Fact]
        public void BackFromTheWarningsOfAnApply_TheListStillOffersThem_AndImports()
        {
            Save(session.Mobile.PersonalPaths.ConfigurationsFolder, "Other", ("Nope", "1"));
            // Appear pushes the real view, unlike Open, so this test can check its toolbar items.
            list = IoC.Instance.Resolve<ConfigurationsListViewModel>();
            list.Appear();
            Assert.True(SpinWait.SpinUntil(() => WorkspaceSession.Shown is ConfigurationsListView, 10000));
            var page = (ConfigurationsListView)WorkspaceSession.Shown;
            list.CmdConfigurationPage.Execute(null);
            Assert.True(SpinWait.SpinUntil(() => Names().Contains("Other"), 10000));
            Run("Other", RendarelStrings.Apply);
            Confirm(RendarelStrings.ApplyConfigurationRequest.Split('{')[0]);
            // Finds the toolbar item with the given text, or null if there is none.
            ToolbarItem Item(string text) => page.ToolbarItems.FirstOrDefault(item => item.Text == text);
            // After a failing apply, a Warning item bound to the list's Warning command appears on
            // the toolbar.
            Assert.True(SpinWait.SpinUntil(() => Item(Applica.Resources.ApplicaStrings.Warning)?.Command == list.Warning, 10000));

            list.Warning.Execute(null); // the item tapped: the warnings' page opens over the list
            WarningsListViewModel warnings = null;
            Assert.True(SpinWait.SpinUntil(() => (warnings = ParameterListChangesTests.Shown() as WarningsListViewModel) != null, 10000));
            warnings.Disappear(); // back
            // Back on the list, the page must still offer the Warning item; on failure, the
            // toolbar texts are reported.
            Assert.True(SpinWait.SpinUntil(() => WorkspaceSession.Shown == page && Item(Applica.Resources.ApplicaStrings.Warning)?.Command == list.Warning, 10000), string.Join(",", page.ToolbarItems.Select(item => item.Text)));
            // The Import item stays bound to Browse.
            Assert.Same(list.Browse, Item(Applica.Resources.ApplicaStrings.Import).Command);
        }

        [Fact]
        public void TheMachineIsClonedUnderTheNameGiven_ReplacingAnEarlierClone_AndTheCloneAppliedBack()
        {
            VariableListViewModel parameters = MasterPageViewModel.ParametersListViewModelFactory();
            parameters.CloneMachineCommand.Execute(null);
            session.Type("Clone1");
            Confirm(string.Format(Applica.Resources.ApplicaStrings.LocalConfigurationAlreadyExist, Applica.Resources.ApplicaStrings.Clone.ToLower(), "Clone1")); // replace it
            string clone = Path.Combine(session.Mobile.PersonalPaths.ConfigurationsFolder, "Clone1.stclone");
            // The clone file is polled until it loads with the machine's Speed of 1500.
            Assert.True(SpinWait.SpinUntil(() => session.Mobile.LoadConfiguration(clone)?.Values["Speed"] == "1500", 10000));

            // The machine's value changes; the clone, of its firmware, is applied from the clones' tab
            session.Controller.Memory.HoldingRegisters[100] = 1700;
            // Waits until the workspace has read the new register value, so that the value
            // restored below is the clone's.
            Assert.True(SpinWait.SpinUntil(() => session.Mobile.Workspace.GetParameter("Speed").Value == "1700", 10000));
            Open();
            list.CmdClonePage.Execute(null);
            Run("Clone1", RendarelStrings.Apply);
            Confirm(RendarelStrings.ApplyConfigurationRequest.Split('{')[0]);
            // Applying the clone brings register 100 back from 1700 to 1500.
            Assert.Equal(1500, session.Register(100, 1500));
        }

        [Fact]
        public void TheDevicesValuesAreSavedFromTheParameterListAsAConfiguration_UnderTheNameOffered_AndListedAsTheUsers()
        {
            VariableListViewModel parameters = MasterPageViewModel.ParametersListViewModelFactory();
            parameters.CreateConfiguration.Execute(null);
            // CreateConfiguration first asks for a name in an input dialog, with a name already
            // filled in.
            AlertDialog dialog = session.NextInput();
            Assert.Equal("M1_1-2", dialog.FindViewById<EditText>(ObvaVex.Mobile.Resource.Id.entryDialogEditText).Text); // the machine code and the version
            DeviceUser.Click(dialog, DialogButtonType.Positive);
            string saved = Personal("M1_1-2.stconfiguration");
            // The file is written asynchronously, so it is polled until it loads.
            Assert.True(SpinWait.SpinUntil(() => session.Mobile.LoadConfiguration(saved)?.Values["Speed"] == "1500", 10000)); // whole once it loads
            Assert.False(File.ReadAllText(saved).TrimStart().StartsWith("{")); // in the secured form
            Open();
            list.CmdConfigurationPage.Execute(null);
            Assert.Contains("M1_1-2", Names()); // on the user's tab
        }
    }
}
