/*
 * Stand-in host (the phone's part, not the app's): the person at the stand-in phone, who answers
 * what the app shows by commands typed on the console.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace AndroidHost
{
    /// <summary>
    /// Reads the person's commands, one a line, until the end of input, and carries them out
    /// through <see cref="DeviceUser"/>.
    /// </summary>
    internal static class ConsoleUser
    {
        #region Constants

        private const string Help = @"commands:
  ok | cancel              tap the dialog's OK or Cancel button (cancel closes the menu shown)
  choose N                 pick item N (from 0) of the dialog's items or list, or of the menu shown
  tap N                    tap the element numbered N on the Forms page (a button, row, switch, toolbar item)
  type N TEXT              type TEXT into the entry numbered N on the Forms page, then press the action key
  menu                     open or close the side menu
  tap NAME                 tap the view with the id NAME in the dialog, or in the activity
  type NAME TEXT           type TEXT into the field with the id NAME
  back                     press the back key
  finish ok [PATH]|cancel  end the other app's activity that the app started (a picker gives PATH)
  tag NAME | tag off       bring the world's tag NAME into the NFC field, or take it away
  position LAT LON         put the phone at the latitude and longitude
  quit                     stop (as does the end of input or Ctrl+C)";

        #endregion

        #region Methods

        /// <summary>
        /// Carries out the commands read from the console until the end of input or quit.
        /// </summary>
        public static void Run(ScreenWatcher screen, World world)
        {
            Console.WriteLine(Help);
            for (string line = Console.ReadLine(); line != null && line.Trim() != "quit"; line = Console.ReadLine())
            {
                try
                {
                    Carry(screen, world, line.Trim().Split(new[] { ' ' }, 3));
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                }
            }
        }

        private static void Carry(ScreenWatcher screen, World world, string[] words)
        {
            var dialog = screen.Dialog;
            switch (words[0])
            {
                case "cancel" when DeviceUser.WaitForMenu(0) is PopupMenu shown:
                    new Handler(Looper.MainLooper).Post(shown.Dismiss);
                    break;
                case "ok":
                case "cancel":
                    if (dialog is AlertDialog alert)
                        Report(DeviceUser.Click(alert, words[0] == "ok" ? DialogButtonType.Positive : DialogButtonType.Negative));
                    else
                        Console.WriteLine("no dialog to answer");
                    break;
                case "choose":
                    int which = int.Parse(words[1]);
                    var menu = DeviceUser.WaitForMenu(0);
                    if (menu != null)
                        DeviceUser.Choose(menu, which);
                    else if (dialog is AlertDialog choices && choices.Items?.Count > 0)
                        DeviceUser.Choose(choices, which);
                    else if (ScreenWatcher.Views(dialog?.Window.DecorView).OfType<ListView>().FirstOrDefault(list => list.Adapter != null) is ListView rows)
                        OnUiThread(() => rows.PerformItemClick(rows.Adapter.GetView(which, null, rows), which, rows.Adapter.GetItemId(which))); // a finger on the list's row
                    else
                        Console.WriteLine("no list to choose from");
                    break;
                case "tap" when int.TryParse(words[1], out int number):
                    OnUiThread(() => screen.Forms.Tap(number));
                    break;
                case "tap":
                    Report(DeviceUser.Tap(Find<View>(screen, dialog, words[1])));
                    break;
                case "type" when int.TryParse(words[1], out int number):
                    OnUiThread(() => screen.Forms.Type(number, words.Length > 2 ? words[2] : ""));
                    break;
                case "type":
                    DeviceUser.Type(Find<EditText>(screen, dialog, words[1]), words.Length > 2 ? words[2] : "");
                    break;
                case "menu":
                    OnUiThread(() =>
                    {
                        if (Xamarin.Forms.Application.Current?.MainPage is Xamarin.Forms.FlyoutPage flyout)
                            flyout.IsPresented = !flyout.IsPresented;
                    });
                    break;
                case "back":
                    new Handler(Looper.MainLooper).Post(() => screen.Front?.OnBackPressed());
                    break;
                case "finish":
                    DeviceUser.Finish(words[1] == "ok" ? Result.Ok : Result.Canceled,
                        words.Length > 2 ? new Intent().SetData(Android.Net.Uri.FromFile(new Java.IO.File(words[2]))) : null);
                    break;
                default:
                    if (!world.Carry(words))
                        Console.WriteLine(Help);
                    break;
            }
        }

        /// <summary>
        /// The view with the id <paramref name="name"/> in <paramref name="dialog"/>, else in the activity in front.
        /// </summary>
        private static T Find<T>(ScreenWatcher screen, Dialog dialog, string name) where T : View
        {
            var context = Application.Context;
            int id = context.Resources.GetIdentifier(name, "id", context.PackageName);
            return dialog?.FindViewById<T>(id) ?? screen.Front?.ContentView?.FindViewById<T>(id)
                ?? throw new ArgumentException($"No view {name} on the screen");
        }

        // As the finger's touch comes: on the UI thread, what goes wrong printed
        private static void OnUiThread(Action touch) => new Handler(Looper.MainLooper).Post(() =>
        {
            try
            {
                touch();
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        });

        private static void Report(bool done)
        {
            if (!done)
                Console.WriteLine("that button is disabled");
        }

        #endregion
    }
}
