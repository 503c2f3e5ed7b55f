namespace CydaNia.Diagnostics
{
    public enum TraceCategory
    {
        Error,
        Catch,
        Login,
        Admin,
        ConfigError,
        WcfDatacontract
    }
}
