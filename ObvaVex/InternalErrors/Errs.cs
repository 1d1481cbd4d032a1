/*
 * Result codes of the framework's operations.
 */
namespace ObvaVex.InternalErrors
{
    /// <summary>
    /// Result of an operation: Ok, or the reason it failed
    /// </summary>
    public enum Errs
    {
        Ok = 0,
        InvalidData,
        NotConnected,
    }
}
