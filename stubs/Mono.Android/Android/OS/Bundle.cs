/*
 * Stand-in for Mono.Android (not served by any registry here): saved instance state.
 */
namespace Android.OS
{
    /// <summary>
    /// A bag of saved state handed to an activity when it is created.
    /// </summary>
    public class Bundle
    {
    }
}
