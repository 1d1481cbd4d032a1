/*
 * Stand-in for Mono.Android (not served by any registry here): the name of a component.
 */
namespace Android.Content
{
    /// <summary>
    /// Names a component (an activity or a service) of a package by its class.
    /// </summary>
    public sealed class ComponentName : Java.Lang.Object
    {
        public ComponentName(Context pkg, Java.Lang.Class cls)
        {
            PackageName = pkg.PackageName;
            Class = cls;
        }

        public string PackageName { get; }

        public string ClassName => Class.Name;

        internal Java.Lang.Class Class { get; }
    }
}
