namespace CydaNia.Data.AdminTypes.QueryFilter
{
    /// <summary>
    /// One search term: how a field is compared, and the value it is compared with.
    /// </summary>
    public class QueryFilterItem
    {
        /// <summary>The field equals the value, ignoring case.</summary>
        public const int Equal = 0;
        /// <summary>The field is at most the value (AuditLogDisplayGrid's end date).</summary>
        public const int AtMost = 1;
        /// <summary>The field contains the value, ignoring case.</summary>
        public const int Contains = 2;
        /// <summary>The field is at least the value (AuditLogDisplayGrid's start date).</summary>
        public const int AtLeast = 8;

        public int FilterOperator { get; set; }
        public string FilterSimpleValue { get; set; }
    }
}
