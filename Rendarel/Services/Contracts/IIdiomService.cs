/*
 * Form factor of the device, as the content cloud names it.
 */
namespace Rendarel.Services.Contracts
{
    /// <summary>
    /// Tells the form factor of the device
    /// </summary>
    public interface IIdiomService
    {
        /// <summary>
        /// Gets "tablet" or "mobile"
        /// </summary>
        string GetIdiom();
    }
}
