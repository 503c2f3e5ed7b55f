namespace CydaNia.Diagnostics
{
    /// <summary>
    /// Error codes shared with the PolicyServer; the server sends them as integers.
    /// </summary>
    public enum PSException
    {
        None = 0,
        BFEInvalidKeyLength = 1,
        UnexpectedPasswordType = 2,
        UserAlreadyExists = 3,
        UserNotFound = 4
    }
}
