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

        /// <summary>
        /// Makes the policy for a value by its data type; string, array and file values are all
        /// string values.
        /// </summary>
        public IPolicy CreatePolicy( PolicyValueBase policyValue )
        {
            switch( policyValue.PolicyDataType )
            {
                case PolicyDataType.Complex:
                    return new ComplexPolicy( policyValue );
                case PolicyDataType.Boolean:
                    return new BooleanPolicy( policyValue );
                default:
                    return new StringPolicy( policyValue );
            }
        }
    }
}
