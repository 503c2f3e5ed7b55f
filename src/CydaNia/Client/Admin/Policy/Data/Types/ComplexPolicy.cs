/*
 * A boolean policy that also holds an ordered list of child policies, which PolicySet fills with
 * the values naming this policy as parent. Add and Remove edit that list directly. ToString prints
 * the base text followed by one tab-indented, brace-wrapped line per child.
 */
using System.Collections.Generic;
using System.Diagnostics;
using CydaNia.Data.ClientTypes.Policy;

namespace CydaNia.Client.Admin.Policy.Data.Types
{
    public class ComplexPolicy : BooleanPolicy, IPolicyList
    {
        /// <summary>
        /// List of child policies
        /// </summary>
        private readonly List<IPolicy> childPolicyList;

        public ComplexPolicy( PolicyValueBase policyValue )
            : base( policyValue )

        {
            childPolicyList = new List<IPolicy>();
        }

        #region Properties

        public List<IPolicy> ChildPolicies
        {
            [DebuggerStepThrough]
            get
            {
                return childPolicyList;
            }
        }

        public int Count
        {
            [DebuggerStepThrough]
            get
            {
                return childPolicyList.Count;
            }
        }

        #endregion

        public void Add( IPolicy policy )
        {
            childPolicyList.Add( policy );
        }

        public void Remove( IPolicy policy )
        {
            childPolicyList.Remove( policy );
        }

        public override string ToString()
        {
            // Children are appended in list order: for children A and B the tail reads "\t{ A
            // }\n\t{ B }\n", and with no children it is empty.
            var policyValues = "";

            foreach( var policy in childPolicyList )
            {
                policyValues += "\t{ " + policy + " }\n";
            }

            return string.Format( "ComplexPolicy: {0}, PolicyValueList: {1}", base.ToString(), policyValues );
        }
    }
}
