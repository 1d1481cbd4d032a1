/*
 * The tests share the IoC container, the console, the app's folders and settings file, and the
 * Android stand-in's state: one test at a time.
 */
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
