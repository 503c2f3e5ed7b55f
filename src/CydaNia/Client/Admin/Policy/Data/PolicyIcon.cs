/*
 * Icon states for a policy: default, multiple, complex or non-default value.
 */
namespace CydaNia.Client.Admin.Policy.Data
{
    public enum PolicyIcon
    {
        DefaultValue = 0,
        MultipleValue = 1,
        Complex = 2,
        NotDefaultValue = 3
    }
}
