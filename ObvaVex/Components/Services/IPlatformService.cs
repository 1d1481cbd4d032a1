/*
 * The platform's folders and facilities. Each platform has its own implementation.
 */
namespace ObvaVex.Components.Services
{
    public interface IPlatformService
    {
        string ApplicationDataDirectory { get; }
        string ApplicationReservedDirectory { get; }
        string AssemblyVersion { get; }
        PlatformOS CurrentPlatformOS { get; }
        string DocumentsDirectory { get; }
        string RendareltionDataDirectory { get; }
        bool IsConnected(int timeout = 1000);
        void OpenFilePath(string path);
    }
}
