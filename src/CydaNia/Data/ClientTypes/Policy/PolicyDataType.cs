namespace CydaNia.Data.ClientTypes.Policy
{
    /// <summary>
    /// The kind of a policy's value; PolicyFactory and PolicyViewFactory pick their classes by it.
    /// </summary>
    public enum PolicyDataType
    {
        Boolean = 0,
        String = 1,
        Complex = 2,
        Array = 3,
        File = 4,
        File80OrBelow = 5
    }
}
