/*
 * Closes the application from code.
 */
namespace Rendarel.Services.Contracts
{
    public interface ICloseApplication
    {
        /// <summary>
        /// Ends the application's screens
        /// </summary>
        void CloseApplication();
    }
}
