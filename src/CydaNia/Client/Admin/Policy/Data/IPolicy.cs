/*
 * Read-only description of one policy: index, name, data type, and multi-value and delete-UI
 * flags.
 */
using CydaNia.Data.ClientTypes.Policy;

namespace CydaNia.Client.Admin.Policy.Data
{
    public interface IPolicy
    {
        PolicyIndex Index { get; }

        string DisplayName { get; }

        PolicyDataType DataType { get; }

        bool IsMultipleValue { get; }

        bool ShowDeleteUI { get; }
    }
}
