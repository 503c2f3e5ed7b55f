// Stand-in for the PolicyServer (see Program.cs): the audit log.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CydaNia.Data.AdminTypes.QueryFilter;
using MAClient.VELNENORClient;

namespace PolicyServer
{
    public partial class Server
    {
        /// <summary>Every event logged, oldest first.</summary>
        public List<ClientLogRecord> Events = new List<ClientLogRecord>();

        /// <summary>Device names by device ID, as devices tell them at login.</summary>
        public Dictionary<string, string> Devices = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        [Action("audit/logevent")]
        private object LogEvent(Request request)
        {
            ClientLogRecord record = request.BodyAs<ClientLogRecord>();
            record.AuditLogIndex = Events.Count + 1;
            record.TimeStamp = DateTime.Now.ToString("u");
            record.DeviceID = request.DeviceID;
            string deviceName;
            record.DeviceName = Devices.TryGetValue(request.DeviceID ?? string.Empty, out deviceName) ? deviceName : string.Empty;
            record.UserDisplayName = record.UserID;
            record.GroupName = EnterpriseName;
            record.ConnectionAddress = request.RemoteAddress;
            Events.Add(record);
            return true;
        }

        /// <summary>The field of an event that each search term compares.</summary>
        private static readonly Dictionary<string, Func<ClientLogRecord, string>> SearchFields = new Dictionary<string, Func<ClientLogRecord, string>>
        {
            { "devicename", e => e.DeviceName },
            { "deviceid", e => e.DeviceID },
            { "userid", e => e.UserID },
            { "userdisplayname", e => e.UserDisplayName },
            { "messageid", e => e.MessageID },
            { "startdate", e => e.TimeStamp },
            { "enddate", e => e.TimeStamp }
        };

        /// <summary>
        /// The events, oldest first, that match every "&amp;name=operator:value" term of the body
        /// (a date's value is base64), skipped and taken as the query asks. The enterprise has no
        /// groups, so groupindex narrows nothing.
        /// </summary>
        [Action("audit/getfilteredlogs")]
        private object GetFilteredLogs(Request request)
        {
            IEnumerable<ClientLogRecord> events = Events;
            foreach (string term in request.BodyAs<string>().Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string name = term.Substring(0, term.IndexOf('='));
                string[] pair = term.Substring(name.Length + 1).Split(new[] { ':' }, 2);
                int op = int.Parse(pair[0]);
                bool date = name.EndsWith("date");
                string value = date ? Encoding.UTF8.GetString(Convert.FromBase64String(pair[1])) : pair[1];
                Func<ClientLogRecord, string> field = SearchFields[name];
                events = events.Where(e => Matches(field(e) ?? string.Empty, op, value, date));
            }
            return events.Skip(int.Parse(request.Query["skip"])).Take(int.Parse(request.Query["take"])).ToList();
        }

        private static bool Matches(string field, int op, string value, bool date)
        {
            if (op == QueryFilterItem.Contains)
                return field.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;
            int order = date ? DateTime.Parse(field).CompareTo(DateTime.Parse(value)) : string.Compare(field, value, StringComparison.OrdinalIgnoreCase);
            return op == QueryFilterItem.AtMost ? order <= 0 : op == QueryFilterItem.AtLeast ? order >= 0 : order == 0;
        }
    }
}
