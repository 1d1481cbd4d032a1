/*
 * The options a user chose on a workspace, kept in settings.user between sessions.
 */
namespace ObvaVex.Commissioning.DataModels
{
    public class WorkspaceUserOptionsData
    {
        public string ActiveProfile { get; set; }

        public string ActiveConfiguration { get; set; }

        public string ActiveLanguage { get; set; }

        /// <summary>
        /// Names of the tags the parameters are filtered by
        /// </summary>
        public string[] EnabledTags { get; set; } = new string[0];
    }
}
