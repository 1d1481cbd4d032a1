/*
 * The platform's folders and facilities. Each platform has its own implementation.
 */
namespace ObvaVex.Components.Services
{
    public interface IPlatformService
    {
        /// <summary>
        /// Gets the folder of the application's own data
        /// </summary>
        string RendareltionDataDirectory { get; }
    }
}
