/*
 * What the generated CommissioningStrings resource class does not hold: the reset of its string
 * table. (A regeneration of CommissioningStrings.Designer.cs must keep its class partial.)
 */
namespace ObvaVex.Commissioning.Resources
{
    public partial class CommissioningStrings
    {
        /// <summary>
        /// Forgets the string table loaded and the culture set, so that the strings are looked up
        /// again in the current UI culture.
        /// </summary>
        public static void Reset()
        {
            resourceMan = null;
            resourceCulture = null;
        }
    }
}
