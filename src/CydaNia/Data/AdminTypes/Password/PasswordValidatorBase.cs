using CydaNia.Data.ClientTypes.Communications;

namespace CydaNia.Data.AdminTypes.Password
{
    /// <summary>
    /// Checks a fixed password against the password rules it is built with.
    /// </summary>
    public class PasswordValidatorBase
    {
        private readonly int _minimumLength;
        private readonly int _minimumDigits;
        private readonly int _minimumSpecialCharacters;
        private readonly bool _mustChangeAtNextLogon;

        /// <param name="mustChangeAtNextLogon">A password set here must be changed at next logon.</param>
        public PasswordValidatorBase(int minimumLength, int minimumDigits, int minimumSpecialCharacters, bool mustChangeAtNextLogon)
        {
            _minimumLength = minimumLength;
            _minimumDigits = minimumDigits;
            _minimumSpecialCharacters = minimumSpecialCharacters;
            _mustChangeAtNextLogon = mustChangeAtNextLogon;
        }

        /// <summary>
        /// True when the password keeps every rule; otherwise false, with the code of the first
        /// rule it breaks.
        /// </summary>
        /// <param name="notForcedToChange">True when the user will not be made to change the password at next logon.</param>
        public bool Validate(string password, out PolicyServerResponseCodeValue validationCode, bool notForcedToChange)
        {
            int digits = 0;
            int specialCharacters = 0;
            foreach (char c in password)
            {
                if (char.IsDigit(c))
                    digits++;
                else if (!char.IsLetter(c))
                    specialCharacters++;
            }

            if (password.Length < _minimumLength)
                validationCode = PolicyServerResponseCodeValue.PasswordTooShort;
            else if (digits < _minimumDigits)
                validationCode = PolicyServerResponseCodeValue.PasswordTooFewDigits;
            else if (specialCharacters < _minimumSpecialCharacters)
                validationCode = PolicyServerResponseCodeValue.PasswordTooFewSpecialCharacters;
            else if (_mustChangeAtNextLogon && notForcedToChange)
                validationCode = PolicyServerResponseCodeValue.PasswordMustBeChangedAtNextLogon;
            else
                validationCode = PolicyServerResponseCodeValue.Success;
            return validationCode == PolicyServerResponseCodeValue.Success;
        }
    }
}
