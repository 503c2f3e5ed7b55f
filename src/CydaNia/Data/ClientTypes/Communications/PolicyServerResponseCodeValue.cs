namespace CydaNia.Data.ClientTypes.Communications
{
    /// <summary>
    /// Result codes of the PolicyServer's checks; each has a text in ServerSharedResources.
    /// </summary>
    public enum PolicyServerResponseCodeValue
    {
        Success = 0,
        PasswordTooShort = 1,
        PasswordTooFewDigits = 2,
        PasswordTooFewSpecialCharacters = 3,
        PasswordMustBeChangedAtNextLogon = 4
    }
}
