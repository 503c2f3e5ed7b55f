namespace CydaNia.Data.ClientTypes.Policy
{
    /// <summary>
    /// Identifies a policy; the values are the server's policy numbers.
    /// </summary>
    public enum PolicyIndex
    {
        AdminPassword_StringValue = 1,
        RecoveryPassword_StringValue = 2,
        POLICY_IION = 3,
        PasswordSettings_ComplexValue = 4,
        TrustedServers_MultipleValue = 5,
        LogonImage_FileValue = 6,
        LogonMessage_StringValue = 7,
        AutoLogon_BoolValue = 8
    }
}
