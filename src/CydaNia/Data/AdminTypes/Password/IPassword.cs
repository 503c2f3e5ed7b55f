namespace CydaNia.Data.AdminTypes.Password
{
    /// <summary>
    /// A new password built by the change-password dialog.
    /// </summary>
    public interface IPassword
    {
    }
}
