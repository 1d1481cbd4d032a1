/*
 * An object that hands over another object to show in the properties panel.
 */
namespace ObvaVex.Components.Descriptors.Properties
{
    public interface IPropertiesProvider
    {
        /// <summary>
        /// Gets the object whose properties are shown
        /// </summary>
        object GetProperties();
    }
}
