namespace CydaNia.Data.AdminTypes.Password
{
    /// <summary>
    /// How a user authenticates. Two name sets share the values: the dialog's
    /// (Null/Fixed/CACCardPasswordType) and the combo helper's (Domain/Fixed/SmartCard); None is
    /// its own value.
    /// </summary>
    public enum PasswordType
    {
        NullPasswordType = 0,
        Domain = 0,
        FixedPasswordType = 1,
        Fixed = 1,
        CACCardPasswordType = 2,
        SmartCard = 2,
        None = 3
    }
}
