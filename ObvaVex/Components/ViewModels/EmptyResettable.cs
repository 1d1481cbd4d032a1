/*
 * Null object for reset support. It reports that nothing can be reset and ignores Reset calls, so
 * callers can hold a resettable without checking for null.
 */
using ObvaVex.Components.Contracts;

namespace ObvaVex.Components.ViewModels
{
    /// <summary>
    /// Class that represents an emtpy <see cref="IResettable"/> object
    /// </summary>
    public class EmptyResettable : IResettable
    {
        #region IResettable

        /// <summary>
        /// Gets if an object or value in the user interface can be reset to default
        /// </summary>
        public bool CanReset
        {
            // Always false, so views bound to CanReset keep reset disabled.
            get { return false; }
        }
        /// <summary>
        /// Resets to default value
        /// </summary>
        public void Reset()
        {
            //Empty method
        }

        #endregion
    }
}
