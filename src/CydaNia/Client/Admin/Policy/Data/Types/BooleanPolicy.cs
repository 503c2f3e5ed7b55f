/*
 * Exposes a policy's on/off state. Enabled casts the wrapped value to PolicyValueBool on each
 * read, so a value of another type throws there.
 */
using CydaNia.Data.ClientTypes.Policy;

namespace CydaNia.Client.Admin.Policy.Data.Types
{
    public class BooleanPolicy : AbstractPolicy
    {
        public BooleanPolicy( PolicyValueBase policyValue )
            : base( policyValue )
        {
        }

        #region Properties

        public bool Enabled
        {
            get { return ( ( PolicyValueBool )PolicyValue ).PolicyValue; }
        }

        #endregion
    }
}
