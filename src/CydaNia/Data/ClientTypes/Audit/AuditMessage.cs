namespace CydaNia.Data.ClientTypes.Audit
{
    /// <summary>
    /// Audit message IDs, as the server stores them.
    /// </summary>
    public enum AuditMessage
    {
        AdminLoginSuccess = 1,
        AdminLoginFailed = 2,
        AdminLocalLoginFailed = 3,
        AdminUserLockedOutLogonDenied = 4,
        AdminLoginCACCardSuccess = 5,
        AdminLoginCACCardFailed = 6,
        AdminNonLocalLoginError = 7
    }
}
