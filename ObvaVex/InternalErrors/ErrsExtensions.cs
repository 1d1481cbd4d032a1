/*
 * Helpers on the framework's result codes.
 */
namespace ObvaVex.InternalErrors
{
    public static class ErrsExtensions
    {
        /// <summary>
        /// Gets if the result is a failure
        /// </summary>
        public static bool NotOk(this Errs err)
        {
            return err != Errs.Ok;
        }
    }
}
