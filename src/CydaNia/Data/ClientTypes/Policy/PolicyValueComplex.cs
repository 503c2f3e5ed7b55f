namespace CydaNia.Data.ClientTypes.Policy
{
    /// <summary>
    /// A boolean value that heads child policies (those whose ParentPolicyIndex is its index).
    /// </summary>
    public class PolicyValueComplex : PolicyValueBool
    {
    }
}
