using System.Collections.Generic;

namespace CydaNia.Data.ClientTypes.Policy
{
    /// <summary>
    /// A list of strings, each up to PolicyRange long; PolicyValue is not used.
    /// </summary>
    public class PolicyValueStringMultipleValue : PolicyValueString
    {
        public PolicyValueStringMultipleValue()
        {
            PolicyValues = new List<string>();
        }

        public List<string> PolicyValues { get; private set; }

        public override string PolicyValueDbValue
        {
            get { return string.Join( "\n", PolicyValues ); }
        }
    }
}
