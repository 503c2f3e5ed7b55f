/*
 * Mutable collection of policies exposing its list, count, and add and remove operations.
 */
using System.Collections.Generic;

namespace CydaNia.Client.Admin.Policy.Data
{
    public interface IPolicyList
    {
        List<IPolicy> ChildPolicies { get; }

        int Count { get; }

        void Add(IPolicy policy);

        void Remove(IPolicy policy);
    }
}
