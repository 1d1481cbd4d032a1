/*
 * Outcome of an operation such as a firmware update (FAILED and INVALID_REQUEST are other names of Error and Custom).
 */
namespace Rendarel.Modbus
{
    /// <summary>
    /// Outcome of an operation such as a firmware update (FAILED and INVALID_REQUEST are other names of Error and Custom).
    /// </summary>
    public enum OperationResponse
    {
        Ok,
        Error,
        FAILED = Error,
        Custom,
        INVALID_REQUEST = Custom,
        INVALID_FILESYSTEM
    }
}
