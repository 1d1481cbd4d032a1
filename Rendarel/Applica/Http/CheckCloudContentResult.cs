/*
 * Whether the content package of a model is at hand after the cloud was checked.
 */
namespace Applica.Http
{
    /// <summary>
    /// Result of a check of the cloud content
    /// </summary>
    public enum CheckCloudContentResult
    {
        Success,
        DownloadError,
    }
}
