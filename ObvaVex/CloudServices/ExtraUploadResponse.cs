/*
 * The content manager's answer to an extra upload (JSON).
 */
namespace ObvaVex.CloudServices
{
    /// <summary>
    /// Answer of the content manager to an extra upload
    /// </summary>
    public class ExtraUploadResponse
    {
        /// <summary>
        /// Gets or sets where the file was stored; empty when it was not
        /// </summary>
        public string Success { get; set; }
    }
}
