/*
 * Stand-in for Plugin.Permissions (not served by any registry here): the permissions plug-in as shared code sees it.
 */
namespace Plugin.Permissions.Abstractions
{
    /// <summary>
    /// The runtime permissions of the app, as the shared code sees them.
    /// </summary>
    public interface IPermissions
    {
    }
}
