namespace CydaNia.Diagnostics
{
    /// <summary>
    /// Logging levels, from none to the most verbose. The values run from 0 without gaps (the
    /// level lists are built from them) and the names are what the registry stores.
    /// </summary>
    public enum ActivityLogLevel
    {
        NoLogging = 0,
        FatalLogging = 1,
        ErrorLogging = 2,
        WarningLogging = 3,
        AuditLogging = 4,
        Informational = 5,
        InfoLogging = 6,
        DebugLogging = 7
    }
}
