using CydaNia.Data.ClientTypes;

namespace CydaNia.Data.AdminTypes.Report
{
    /// <summary>
    /// Names a report: its tag and version.
    /// </summary>
    public class ReportId
    {
        public ReportId(ReportVersion version, ReportTag tag)
        {
            Version = version;
            Tag = tag;
        }

        public ReportVersion Version { get; private set; }

        public ReportTag Tag { get; private set; }

        /// <summary>The display name: the resource "ReportTag_{Tag}".</summary>
        public string Name
        {
            get { return MaFormat.FormatEnum(NonBrandedResources.ResourceManager, Tag); }
        }
    }
}
