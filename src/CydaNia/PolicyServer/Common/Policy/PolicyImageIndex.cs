namespace CydaNia.PolicyServer.Common.Policy
{
    /// <summary>
    /// Image list indexes of the policy tree; the same numbers as PolicyIcon.
    /// </summary>
    public enum PolicyImageIndex
    {
        Default = 0,
        Complex = 2,
        NonDefault = 3
    }
}
