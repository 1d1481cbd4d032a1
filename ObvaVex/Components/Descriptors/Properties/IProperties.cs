/*
 * An object that the properties panel can show.
 */
namespace ObvaVex.Components.Descriptors.Properties
{
    public interface IProperties
    {
        /// <summary>
        /// Gets the title shown above the properties
        /// </summary>
        string PropertyTitle { get; }
        /// <summary>
        /// Gets the kind of object shown
        /// </summary>
        string PropertyType { get; }
    }
}
