/*
 * Abstract base for views whose password must be exactly PSW_LENGHT (4) characters long;
 * subclasses supply the Password property. ValidLenghtPassword rejects null, empty strings and any
 * other length. LenghtPasswordValidation turns that check into the formatted error text, or an
 * empty string when the password is valid.
 */
namespace Rendarel.UI.ViewModels
{
    using Rendarel.ViewModels.BaseClasses;
    using ObvaVex.Components.Commands;
    using ObvaVex.Components.Resources;
    using ObvaVex.Components.Services;
    using ObvaVex.Utils;

    /// <summary>
    /// A class containing the logic for the PasswordManagerViewModel.
    /// </summary>
    /// <seealso cref="BaseMobileNavigableViewModel" />
    public abstract class PasswordManagerViewModel : BaseMobileNavigableViewModel
    {
        public abstract string Password { get; set; }
        public const int PSW_LENGHT = 4;
        public int PasswordLenght { get { return PSW_LENGHT; } }

        protected bool ValidLenghtPassword(string passwordToValidate)
        {
            if (!string.IsNullOrEmpty(passwordToValidate) && passwordToValidate.Length == this.PasswordLenght)
            {
                return true;
            }
            return false;
        }

        protected string LenghtPasswordValidation(string passwordToValidate)
        {
            // For example, "123" yields the message filled with 4, while "1234" yields an empty
            // string.
            return !ValidLenghtPassword(passwordToValidate) ? string.Format(Resources.RendarelStrings.PasswordMustBeOfNCharacters, PasswordLenght) : string.Empty;
        }
           

    }
}
