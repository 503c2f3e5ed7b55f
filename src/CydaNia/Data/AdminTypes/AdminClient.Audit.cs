using System.Collections.Generic;
using CydaNia.Data.ClientTypes.Audit;
using MAClient.VELNENORClient;

namespace CydaNia.Data.AdminTypes
{
    public partial class AdminClient
    {
        /// <summary>
        /// Adds an event to the server's audit log, under this client's caller name as the module.
        /// </summary>
        public void LogEvent(string userId, AuditMessage message, AuditCategory category, AuditSeverity severity,
            AuditAdditionalDataId additionalDataId = AuditAdditionalDataId.None, string additionalData = null)
        {
            ClientLogRecord record = new ClientLogRecord
            {
                ModuleName = callerName,
                UserID = userId,
                MessageID = ((int)message).ToString(),
                MessageDisplayText = message.ToString(),
                SeverityID = ((int)severity).ToString(),
                AdditionalDataId = (int)additionalDataId,
                AdditionalDataSubstitutions = additionalData == null ? new string[0] : new[] { additionalData }
            };
            Call<bool>("/audit?action=logevent&category=" + category, record, typeof(ClientLogRecord));
        }

        /// <summary>
        /// The audit events that match every "&amp;name=operator:value" term of the filter (as
        /// AuditLogDisplayGrid builds it), skipping skip of them and taking at most take; null when
        /// the call fails.
        /// </summary>
        public List<ClientLogRecord> GetFilteredLogs(string filter, int? groupIndex, int skip, int take)
        {
            return Call<List<ClientLogRecord>>("/audit?action=getfilteredlogs&groupindex=" + groupIndex + "&skip=" + skip + "&take=" + take,
                filter, typeof(string));
        }
    }
}
