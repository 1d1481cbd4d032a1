/*
 * One issue met while a configuration was applied: which parameter, and why.
 */
namespace ObvaVex.Commissioning.DataModels
{
    public class Diagnostic
    {
        public Diagnostic(string parameter, string description)
        {
            Parameter = parameter;
            Description = description;
        }

        public string Parameter { get; }

        public string Description { get; }
    }
}
