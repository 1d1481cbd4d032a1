/*
 * Options of the application that the framework reads.
 */
using System.Collections.Generic;

namespace ObvaVex.Components
{
    public static class ApplicationOptions
    {
        /// <summary>
        /// Gets the languages of the application, culture name by display name
        /// </summary>
        public static IDictionary<string, string> AvailableLanguages { get; } = new Dictionary<string, string> { ["English"] = "en-US" };
    }
}
