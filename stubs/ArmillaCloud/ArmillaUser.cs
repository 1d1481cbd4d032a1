/* Stand-in for the Armilla cloud: a user of a tenant, who signs in with a password. */
using System.Collections.Generic;

namespace ArmillaCloud
{
    /// <summary>
    /// A user of the Armilla stand-in
    /// </summary>
    public class ArmillaUser
    {
        public string Tenant { get; set; }

        public string Email { get; set; }

        public string Password { get; set; }

        public string Name { get; set; }

        public string Surname { get; set; }

        /// <summary>
        /// Gets or sets the user's profiles by application (e.g. "contentmanager" → "fw developer")
        /// </summary>
        public Dictionary<string, string[]> Profiles { get; set; } = new Dictionary<string, string[]>();
    }
}
