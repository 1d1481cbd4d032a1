/*
 * A profile of an open workspace: the parameters a kind of user sees, and the password parameter
 * whose device value opens it.
 */
using System.Collections.Generic;
using System.Linq;
using ObvaVex.Commissioning.ViewModels;

namespace ObvaVex.Commissioning.BusinessModels
{
    public class Profile
    {
        public WorkspaceManagerViewModel Owner { get; }

        public string Name { get; }

        public List<ProfileParameter> Parameters { get; }

        /// <summary>
        /// Gets or sets the parameter whose device value is the password, or null if there is none
        /// </summary>
        public Parameter Password { get; set; }

        public Profile(WorkspaceManagerViewModel owner, string name, IEnumerable<ProfileParameter> parameters)
        {
            Owner = owner;
            Name = name;
            Parameters = parameters.ToList();
        }

        public ProfileParameter GetParameter(string name) => Parameters.FirstOrDefault(item => item.Name == name);

        public bool TryGetParameter(string name, out ProfileParameter parameter)
        {
            parameter = GetParameter(name);
            return parameter != null;
        }

        public override string ToString() => Name;
    }
}
