namespace CydaNia.Data.AdminTypes.Report
{
    /// <summary>
    /// A report the console can run: its name and the category it is listed under.
    /// </summary>
    public class ReportDefinition : ReportId
    {
        public ReportDefinition(ReportVersion version, ReportTag tag, ReportCategory category)
            : base(version, tag)
        {
            Category = category;
        }

        public ReportCategory Category { get; private set; }
    }
}
