/*
 * Wraps a string-type policy value and records its PolicyRange as MaxValueLength at construction.
 * A value that is not a PolicyValueString throws on the cast.
 */
using CydaNia.Data.ClientTypes.Policy;

namespace CydaNia.Client.Admin.Policy.Data.Types
{
    public class StringPolicy : AbstractPolicy
    {
        public int MaxDefinedLength { get; private set; }
        public int MaxValueLength { get; private set; }

        public StringPolicy( PolicyValueBase policyValueBase )
            : base( policyValueBase )

        {
            MaxValueLength = ( ( PolicyValueString )policyValueBase ).PolicyRange;
        }
    }
}
