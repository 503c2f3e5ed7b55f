using System;

namespace CydaNia.Data.AdminTypes.QueryFilter
{
    /// <summary>
    /// The terms the audit log is searched by. A null item or an empty value leaves its term out,
    /// and so does DateTime.MinValue for a date.
    /// </summary>
    public class AuditLogQueryFilter
    {
        public QueryFilterItem DeviceNameFilter { get; set; }
        public QueryFilterItem DeviceIDFilter { get; set; }
        public QueryFilterItem UserIdFilter { get; set; }
        public QueryFilterItem UserDisplayNameFilter { get; set; }
        public QueryFilterItem MessageIdFilter { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public int? GroupIndex { get; set; }
    }
}
