/*
 * Message that asks the properties panel to show an object.
 */
namespace ObvaVex.Components.Messages
{
    public class PropertiesMessage
    {
        /// <summary>
        /// Gets or sets the object to show
        /// </summary>
        public object Properties { get; set; }
        /// <summary>
        /// Gets or sets if the panel must be shown too
        /// </summary>
        public bool Activate { get; set; }

        public PropertiesMessage(object properties, bool activate = false)
        {
            Properties = properties;
            Activate = activate;
        }
    }
}
