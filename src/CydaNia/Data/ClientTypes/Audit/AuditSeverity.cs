namespace CydaNia.Data.ClientTypes.Audit
{
    /// <summary>
    /// Severity of an audit event; the values are the server's severity IDs.
    /// </summary>
    public enum AuditSeverity
    {
        NotRecorded = 0,
        Critical = 1,
        High = 2,
        Medium = 3,
        Low = 4,
        Info = 5,
        Warning = 6,
        Error = 7,
        Failure = 8
    }
}
