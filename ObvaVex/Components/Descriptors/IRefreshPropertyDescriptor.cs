/*
 * Whoever shows a described object: a descriptor calls it when the object must be shown again.
 */
namespace ObvaVex.Components.Descriptors
{
    public interface IRefreshPropertyDescriptor
    {
        /// <summary>
        /// Shows the object again
        /// </summary>
        void RefreshValue(object component);
    }
}
