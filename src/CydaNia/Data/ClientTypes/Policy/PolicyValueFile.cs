namespace CydaNia.Data.ClientTypes.Policy
{
    /// <summary>
    /// A file held by the server: PolicyValue is its name and PolicyRange its largest size.
    /// </summary>
    public class PolicyValueFile : PolicyValueString
    {
    }
}
