namespace CydaNia.Data.AdminTypes.Report
{
    public enum ReportTag
    {
        LogCsi
    }
}
