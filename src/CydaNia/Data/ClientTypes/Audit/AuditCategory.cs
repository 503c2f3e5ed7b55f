namespace CydaNia.Data.ClientTypes.Audit
{
    public enum AuditCategory
    {
        General = 0,
        Authentication = 1
    }
}
