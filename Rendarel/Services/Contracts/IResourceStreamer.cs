/*
 * Gives the app's image resources as data.
 */
namespace Rendarel.Services.Contracts
{
    public interface IResourceStreamer
    {
        /// <summary>
        /// The named drawable as PNG bytes, or null when it is no bitmap
        /// </summary>
        byte[] GetResourceBuffer(string resName);
    }
}
