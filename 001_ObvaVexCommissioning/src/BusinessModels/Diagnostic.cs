/*
 * One issue found while a configuration was applied.
 */
namespace ObvaVex.Commissioning.BusinessModels
{
    public class Diagnostic
    {
        public string Description { get; set; }
    }
}
