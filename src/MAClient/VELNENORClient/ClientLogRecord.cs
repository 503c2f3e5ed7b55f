namespace MAClient.VELNENORClient
{
    /// <summary>
    /// One event of the PolicyServer's audit log.
    /// </summary>
    public class ClientLogRecord
    {
        public int AuditLogIndex { get; set; }
        public string ModuleName { get; set; }
        public string UserID { get; set; }
        public string UserDisplayName { get; set; }
        public string DeviceID { get; set; }
        public string DeviceName { get; set; }
        public string DeviceTypeDisplay { get; set; }
        public string ConnectionAddress { get; set; }
        public string GroupName { get; set; }
        public string MessageID { get; set; }
        public string MessageDisplayText { get; set; }
        /// <summary>The AuditSeverity value, as a number.</summary>
        public string SeverityID { get; set; }
        /// <summary>When the event was logged, in a form DateTime.Parse reads.</summary>
        public string TimeStamp { get; set; }
        public int AdditionalDataId { get; set; }
        public string AdditionalDataDisplay { get; set; }
        public string[] AdditionalDataSubstitutions { get; set; }
    }
}
