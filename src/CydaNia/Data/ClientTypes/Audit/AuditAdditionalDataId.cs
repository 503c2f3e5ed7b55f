namespace CydaNia.Data.ClientTypes.Audit
{
    public enum AuditAdditionalDataId
    {
        None = 0,
        AdditionalErrorInformation = 1
    }
}
