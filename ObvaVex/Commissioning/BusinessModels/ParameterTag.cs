/*
 * A tag that groups parameters; enabled tags filter the visible parameters.
 */
using ObvaVex.Components.Entities;

namespace ObvaVex.Commissioning.BusinessModels
{
    public class ParameterTag : NotificableEntity
    {
        private bool enabled;

        public string Name { get; }

        /// <summary>
        /// Gets or sets if the parameters are filtered by this tag
        /// </summary>
        public bool Enabled
        {
            get { return enabled; }
            set { SetProperty(ref enabled, value); }
        }

        public ParameterTag(string name)
        {
            Name = name;
        }
    }
}
