using System.Collections.Generic;

namespace CydaNia.Data.ClientTypes.Policy
{
    /// <summary>
    /// The policy values of one enterprise or group, as a flat list; each value names its parent.
    /// </summary>
    public class PolicyStore
    {
        public PolicyStore()
        {
            PolicyValues = new List<PolicyValueBase>();
        }

        public List<PolicyValueBase> PolicyValues { get; private set; }
    }
}
