namespace CydaNia.Data.AdminTypes.Report
{
    public enum ReportVersion
    {
        V1
    }
}
