using CydaNia.Data.ClientTypes.Policy;
using CydaNia.Client.Admin.Policy.Data.Types;
using CydaNia.Diagnostics;
using CydaNia.PolicyServer.Common.Policy;

namespace CydaNia.Client.Admin.Policy.Data
{
    /// <summary>
    /// Holds no state; an instance is passed to PolicySet.
    /// </summary>
    public class PolicyFactory
    {

        public PolicyFactory()
        {
        }
    }
}
