/*
 * The tests share the IoC container, the console, the app's folders and settings file, and the
 * Android stand-in's state: one test at a time. A phone runs the app once a process; here every
 * test starts it again, and threads that earlier sessions left waiting hold pool threads, so the
 * pool starts with enough for the app's one-second probes and answers.
 */
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Rendarel.Tests
{
    internal static class ThreadPoolSize
    {
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Initialize() => System.Threading.ThreadPool.SetMinThreads(64, 64);
    }
}
