/*
 * Properties shown in place of an object that has no properties of its own: the descriptor wraps
 * the object (Value) and calls the refresher back when the object must be shown again.
 */
namespace ObvaVex.Components.Descriptors.Properties
{
    public interface IPropertiesDescriptor : IProperties
    {
        /// <summary>
        /// Gets the described object
        /// </summary>
        object Value { get; }

        /// <summary>
        /// Links the descriptor to the described object and to whom shows it
        /// </summary>
        void Initialize(IRefreshPropertyDescriptor refresher, object component);
        /// <summary>
        /// Unlinks the descriptor
        /// </summary>
        void Deinitialize();
    }
}
