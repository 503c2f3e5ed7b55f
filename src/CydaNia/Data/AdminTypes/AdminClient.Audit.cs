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
    }
}
