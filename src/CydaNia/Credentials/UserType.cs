namespace CydaNia.Credentials
{
    /// <summary>
    /// A managed user, or a registered (unmanaged) one.
    /// </summary>
    public enum UserType
    {
        User = 0,
        RegisteredUser = 1
    }
}
