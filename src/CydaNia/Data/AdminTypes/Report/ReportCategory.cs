namespace CydaNia.Data.AdminTypes.Report
{
    public enum ReportCategory
    {
        LogMonitoring
    }
}
