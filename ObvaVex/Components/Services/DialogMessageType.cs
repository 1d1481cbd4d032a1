/*
 * The kind of a message, which picks its colour, icon or toast style. Several spellings of one
 * kind share a value.
 */
namespace ObvaVex.Components.Services
{
    public enum DialogMessageType
    {
        None,
        Information,
        Info = Information,
        InformationMessage = Information,
        Warning,
        Error,
        ErrorMessage = Error,
        Success,
        SuccessMessage = Success,
        Question,
        Exclamation,
        Alert,
        Critical,
        Fatal,
        Message,
        PasswordChange,
    }
}
