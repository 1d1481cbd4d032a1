/*
 * What an import did to a parameter.
 */
namespace ObvaVex.Commissioning.DataModels
{
    public enum ParameterChangeKind
    {
        Added,
        Removed,
        Changed,
    }
}
