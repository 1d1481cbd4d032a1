/*
 * Stand-in for Mono.Android (not served by any registry here): the action key of the keyboard.
 */
namespace Android.Views.InputMethods
{
    /// <summary>
    /// What the keyboard's action key does.
    /// </summary>
    public enum ImeAction
    {
        Unspecified = 0,
        Done = 6,
    }
}
