/*
 * A profile as a file holds it: the parameters that a kind of user sees, with their tags and
 * attributes, and the password parameter that guards it.
 */
using ObvaVex.Targeting;

namespace ObvaVex.Commissioning.DataModels
{
    public class ProfileData
    {
        public string Name { get; set; }

        /// <summary>
        /// The application the profile is made for
        /// </summary>
        public ApplicationInfo Info { get; set; }

        /// <summary>
        /// Name of the parameter whose device value is the profile's password (empty = no password)
        /// </summary>
        public string Password { get; set; }

        public ParameterData[] Parameters { get; set; } = new ParameterData[0];

        public ProfileData(string name)
        {
            Name = name;
        }
    }
}
