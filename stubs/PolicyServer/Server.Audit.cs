// Stand-in for the PolicyServer (see Program.cs): the audit log.
using System;
using System.Collections.Generic;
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
    }
}
