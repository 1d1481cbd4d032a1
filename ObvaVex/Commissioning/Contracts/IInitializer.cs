/*
 * A view model that its view initializes when it appears.
 */
namespace ObvaVex.Commissioning.Contracts
{
    public interface IInitializer
    {
        /// <summary>
        /// Takes what the view model needs while its view is shown
        /// </summary>
        void Initialize();
    }
}
