/*
 * The app store of the platform.
 */
namespace ObvaVex.Commissioning.Contracts
{
    public interface IStoreService
    {
        /// <summary>
        /// Opens the app's page in the store
        /// </summary>
        void NavigateToStore();
    }
}
