/*
 * A limit of a parameter's value.
 */
namespace ObvaVex.Commissioning.BusinessModels
{
    public class ParameterLimit
    {
        /// <summary>
        /// The limit, as text of the parameter's kind
        /// </summary>
        public string Value { get; }

        public ParameterLimit(string value)
        {
            Value = value;
        }
    }
}
