/*
 * A view model that its view releases when it disappears.
 */
namespace ObvaVex.Commissioning.Contracts
{
    public interface IReleaser
    {
        /// <summary>
        /// Lets go of what the view model took in Initialize
        /// </summary>
        void Release();
    }
}
