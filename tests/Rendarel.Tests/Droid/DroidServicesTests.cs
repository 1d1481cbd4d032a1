/*
 * Drives the Android dialog service the way a user would. Each request runs on a Task.Run thread.
 * Meanwhile the test thread waits through DeviceUser for the dialog or picker activity to appear,
 * then taps, types or finishes it. Only after that does the test read the task's Result. Start
 * resets the container and registers the Android dispatcher, loading and dialog services with a
 * new Launcher as the current activity, so every test gets its own service. The last test checks
 * what the notification utility records for tones and vibrations.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Widget;
using ObvaVex;
using ObvaVex.Components.Services;
using ObvaVex.Components.ViewModels;
using ObvaVex.Mobile;
using ObvaVex.Mobile.Activities;
using ObvaVex.Mobile.Contracts;
using ObvaVex.Mobile.Services;
using ObvaVex.Mobile.Utils;
using Plugin.CurrentActivity;
using Xunit;

namespace Rendarel.Tests.Droid
{
    [Collection("IoC")]
    public class DroidServicesTests
    {
        /// <summary>The app's activity (MainActivity on a phone), which launches pickers and waits for them.</summary>
        internal class Launcher : IntentsLauncherFormsAppCompatActivity
        {
        }

        /// <summary>Registers the dialog service as MainActivity does, over the activity in front.</summary>
        private static IMobileDialogService Start()
        {
            FormsFixture.Init();
            CrossCurrentActivity.Current.Activity = new Launcher();
            IoC.Reset();
            IoC.Instance.Register<IDispatcherService, DroidDispatcherService>(true);
            IoC.Instance.Register<ILoadingService, DefaultLoadingService>(true);
            IoC.Instance.Register<IDialogService, DroidDialogService>(true);
            IoC.Instance.Register<LoadingViewModel>(true);
            // The cast holds only if the registered DroidDialogService also implements
            // IMobileDialogService; otherwise it throws InvalidCastException.
            return (IMobileDialogService)IoC.Instance.Resolve<IDialogService>();
        }

        private static AlertDialog Shown() => (AlertDialog)DeviceUser.WaitForDialog();

        [Fact]
        public void MessageDialogAnswersWithTheButtonTapped()
        {
            var dialogs = Start();
            var answer = Task.Run(() => dialogs.ShowMessage(new DialogMessageSettings("Delete it?", "Configuration", DialogMessageType.Question, DialogButton.OkCancel)));
            var dialog = Shown();
            // The title comes from the settings' second argument, and for OkCancel the negative
            // button reads "Cancel".
            Assert.Equal(("Configuration", "Delete it?", "Cancel"), (dialog.Title, dialog.Message, dialog.GetButton((int)DialogButtonType.Negative).Text));
            Assert.True(DeviceUser.Click(dialog, DialogButtonType.Negative));
            Assert.Equal(DialogResult.Cancel, answer.Result);
            // Tapping a button both answers the request and dismisses the dialog.
            Assert.False(dialog.IsShowing);

            // A null title is accepted, and for YesNoCancel the positive button maps to Yes.
            answer = Task.Run(() => dialogs.ShowMessage(new DialogMessageSettings("Set the time?", null, DialogMessageType.Question, DialogButton.YesNoCancel)));
            DeviceUser.Click(Shown(), DialogButtonType.Positive);
            Assert.Equal(DialogResult.Yes, answer.Result);
        }

        [Fact]
        public void InputDialogsTakeTheTypedTextOnlyWhenValidAndThePickedItem()
        {
            var dialogs = Start();
            // The validator returns null for valid text and an error message otherwise. It
            // requires more than 3 characters, so "abc" shows "Too short" and the positive tap is
            // refused, while "abcd" is accepted and returned.
            var text = Task.Run(() => dialogs.RequestInput(new DialogInputSettings("Name", "Rename", validate: t => t?.Length > 3 ? null : "Too short")));
            var dialog = Shown();
            var field = dialog.FindViewById<EditText>(Resource.Id.entryDialogEditText);
            DeviceUser.Type(field, "abc");
            Assert.Equal("Too short", field.Error);
            Assert.False(DeviceUser.Click(dialog, DialogButtonType.Positive));
            DeviceUser.Type(field, "abcd");
            Assert.True(DeviceUser.Click(dialog, DialogButtonType.Positive));
            Assert.Equal("abcd", text.Result);

            // Each entry maps to its own edit text, and the result array keeps the entries' order.
            var both = Task.Run(() => dialogs.RequestMultipleInput("Login", new EntryInputData { Message = "User" },
                new EntryInputData { Message = "Password", DialogInputType = DialogInputType.Password }));
            dialog = Shown();
            DeviceUser.Type(dialog.FindViewById<EditText>(Resource.Id.firstEntryItemLayout_editText), "me");
            DeviceUser.Type(dialog.FindViewById<EditText>(Resource.Id.secondEntryItemLayout_editText), "secret");
            DeviceUser.Click(dialog, DialogButtonType.Positive);
            Assert.Equal(new[] { "me", "secret" }, both.Result);

            // Choosing item 1 returns a one-element array holding "it".
            var pick = Task.Run(() => dialogs.SelectInput(new DialogInputSettings("Language", null, new[] { "en", "it" })));
            dialog = Shown();
            Assert.Equal(new[] { "en", "it" }, dialog.Items);
            DeviceUser.Choose(dialog, 1);
            Assert.Equal(new[] { "it" }, pick.Result);
        }

        [Fact]
        public void FileDialogsGiveThePickedFileOfTheAskedTypeAndShareOne()
        {
            var dialogs = Start();
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "droid-files")).FullName;
            string firmware = Path.Combine(folder, "fw.pack"), notes = Path.Combine(folder, "notes.txt");
            File.WriteAllBytes(firmware, new byte[] { 1, 2, 3 });
            File.WriteAllText(notes, "x");

            var picked = Task.Run(() => dialogs.BrowseFile(new DialogFileSettings("Firmware", null, "*.pack")));
            var target = (Intent)DeviceUser.WaitForActivity().GetParcelableExtra(Intent.ExtraIntent);
            Assert.Equal((Intent.ActionGetContent, "application/*"), (target.Action, target.Type));
            // Finishing with Ok and a file URI hands the picked file back to the waiting request.
            DeviceUser.Finish(Result.Ok, new Intent().SetData(Android.Net.Uri.FromFile(new Java.IO.File(firmware))));
            Assert.Equal(new[] { firmware }, picked.Result);

            // Initialized because the compiler cannot see the lambda assign it before the assert
            // reads it. The call then sets it to null.
            string name = "";
            // notes.txt does not match "*.pack", so this overload returns neither a stream nor a
            // name.
            var stream = Task.Run(() => dialogs.BrowseFile("Firmware", null, "*.pack", out name));
            DeviceUser.WaitForActivity();
            DeviceUser.Finish(Result.Ok, new Intent().SetData(Android.Net.Uri.FromFile(new Java.IO.File(notes))));
            Assert.Null(stream.Result);
            Assert.Null(name);

            // SaveFile shares the file through ACTION_SEND with its URI in ExtraStream. Cancelling
            // the share still yields true.
            var shared = Task.Run(() => dialogs.SaveFile(firmware));
            var send = (Intent)DeviceUser.WaitForActivity().GetParcelableExtra(Intent.ExtraIntent);
            Assert.Equal(Intent.ActionSend, send.Action);
            Assert.EndsWith(firmware, ((Android.Net.Uri)send.GetParcelableExtra(Intent.ExtraStream)).Path);
            DeviceUser.Finish(Result.Canceled, null);
            Assert.True(shared.Result);
        }

        [Fact]
        public void NotificationBeepsAndVibrates()
        {
            var vibrator = (Vibrator)Application.Context.GetSystemService("vibrator");
            // The records accumulate across tests, so their counts are taken first and only this
            // test's entries are checked.
            int tones = ToneGenerator.Played.Count, vibrations = vibrator.Vibrations.Count;
            var notifications = new NotificationsUtility();
            notifications.PerformPositiveBeep();
            notifications.Vibrate(100);
            // A positive beep records one CdmaAlertCallGuard tone with the value 125.
            Assert.Equal((Tone.CdmaAlertCallGuard, 125), ToneGenerator.Played.Skip(tones).Single());
            Assert.Equal(100, vibrator.Vibrations.Skip(vibrations).Single());
        }
    }
}
