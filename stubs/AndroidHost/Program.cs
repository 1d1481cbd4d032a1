/*
 * Stand-in host (the phone's part, not the app's): the stand-in phone as a console program. It
 * starts the app's launcher activity on the Android stand-in and runs until it is stopped
 * (Ctrl+C, the end of input, or the app ending its process), printing which activity and which
 * Forms page are shown, and letting the person at the console answer the app. Its optional
 * argument is a world folder, whose stand-ins it starts first (see World).
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

namespace AndroidHost
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var app = Assembly.Load("Rendarel.Droid");
            string name = Launcher.Find(app);
            var activity = name == null ? null : app.GetType(name);
            if (activity == null)
            {
                Console.Error.WriteLine(name == null ? "The app names no launcher activity" : $"The launcher activity {name} is not in the app's build yet");
                return 1;
            }

            using var world = new World();
            if (args.Length > 0)
                world.Start(args[0]);

            var screen = new ScreenWatcher();
            screen.Start();
            Console.WriteLine($"launcher: {name}");
            Launcher.Start(activity);

            var stopped = new ManualResetEvent(false);
            new Thread(() =>
            {
                ConsoleUser.Run(screen, world);
                stopped.Set();
            }) { IsBackground = true }.Start();
            // Ctrl+C and SIGTERM stop it as the end of input does (the world's HTTP stand-ins would take them for their own hosts)
            void Stop(PosixSignalContext context)
            {
                context.Cancel = true;
                stopped.Set();
            }
            using var interrupt = PosixSignalRegistration.Create(PosixSignal.SIGINT, Stop);
            using var terminate = PosixSignalRegistration.Create(PosixSignal.SIGTERM, Stop);
            bool killed = WaitHandle.WaitAny(new[] { Android.OS.Process.Killed, stopped }) == 0;
            Console.WriteLine(killed ? "the app ended its process" : "stopped");
            return 0;
        }
    }
}
