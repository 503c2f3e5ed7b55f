namespace CydaNia.Data.ClientTypes.Policy
{
    /// <summary>
    /// Policy IDs; the server takes them as numbers and the names are shown in the tree.
    /// </summary>
    public enum PolicyIndex
    {
        AdminPassword_StringValue = 1,
        RecoveryPassword_StringValue = 2,
        POLICY_IION = 3
    }
}
