/*
 * Helpers of the web services. A web screen addresses a parameter by a node path whose last
 * part, after the last '.', is the parameter's name (e.g. AGENT.OBJECTS.Setpoint).
 */
namespace ObvaVex.Commissioning.WebServices.Atvise.Services
{
    /// <summary>
    /// Helpers of the web services
    /// </summary>
    public static class AtviseUtilities
    {
        /// <summary>
        /// Gets the name of the parameter that a web address names.
        /// </summary>
        /// <param name="atviseAddress">The address.</param>
        /// <returns>The parameter name, or null without an address.</returns>
        public static string GetParameterTrimmedName(string atviseAddress)
        {
            return atviseAddress?.Substring(atviseAddress.LastIndexOf('.') + 1).Trim();
        }
    }
}
