/*
 * The operating systems the application runs on.
 */
namespace ObvaVex.Components.Services
{
    public enum PlatformOS
    {
        ANDROID,
        IOS,
        WINDOWS,
        LINUX,
    }
}
