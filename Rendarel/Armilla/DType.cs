/* The data type of an Armilla metric (Metric.Type), as the cloud sends it: a number that no code reads yet. */
namespace Rendarel.Armilla
{
    public enum DType
    {
    }
}
