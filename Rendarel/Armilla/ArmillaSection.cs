/*
 * Holds a named value whose Name and Value are both assigned through the base class's SetProperty,
 * including the Name set by the constructor.
 */
using ObvaVex.Components.Entities;

namespace Rendarel.Armilla
{
    public class ArmillaSection : NotificableEntity
    {
        object value;
        string name;

        public object Value
        {
            get => value;
            set => SetProperty(ref this.value, value);
        }

        public string Name
        {
            get => name;
            set => SetProperty(ref name, value);
        }

        public ArmillaSection(string name)
        {
            Name = name;
        }
    }
}
