/*
 * Both strings are set through the constructor but stay publicly settable, so a label can be
 * replaced later.
 */
namespace Rendarel.ViewModels.DataModel
{
    /// <summary>
    /// Item with a value and a label of a multistate variable
    /// </summary>
    public class MultistateValueLabel
    {
        public string Value { get; set; }
        public string Label { get; set; }

        public MultistateValueLabel(string value, string label)
        {
            this.Value = value;
            this.Label = label;
        }
    }
}
