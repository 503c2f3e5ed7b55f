/*
 * Builds a tree of policies from a flat PolicyStore, with this set as the root holding values
 * whose ParentPolicyIndex is -1. Each matching value becomes a policy through the factory, and the
 * walk recurses into every policy that is itself a list.
 */
using System.Collections.Generic;
using CydaNia.Data.ClientTypes.Policy;
using CydaNia.Diagnostics;
using CydaNia.PolicyServer.Common.Policy;

namespace CydaNia.Client.Admin.Policy.Data
{
    public class PolicySet : IPolicyList
    {
        private PolicyStore _policyValues;
        private readonly PolicyFactory policyFactory;
        private readonly List<IPolicy> rootPolicyList;

        public PolicySet( PolicyStore policyValues, PolicyFactory policyFactory )
        {
            this.policyFactory = policyFactory;
            _policyValues = policyValues;

            rootPolicyList = new List<IPolicy>();
            // The list must exist before this call, because PopulateChildren adds the root entries
            // through Add.
            PopulateChildren( this, -1 );
        }


        public List<IPolicy> ChildPolicies
        {
            get
            {
                return rootPolicyList;
            }
        }

        public int Count
        {
            get
            {
                return rootPolicyList.Count;
            }
        }

        public void Add( IPolicy policy )
        {
            rootPolicyList.Add( policy );
        }

        public void Remove( IPolicy policy )
        {
            rootPolicyList.Remove( policy );
        }


        /// <summary>
        /// Each call rescans every stored value, so N values with K list-type policies cost about
        /// N×(K+1) checks. A value whose parent is not a list-type policy is never attached to the
        /// tree.
        /// </summary>
        private void PopulateChildren( IPolicyList policyList, int parentPolicyIndex )
        {
            foreach( var policyValue in _policyValues.PolicyValues )
            {
                if( policyValue.ParentPolicyIndex != parentPolicyIndex )
                    continue;

                var policy = policyFactory.CreatePolicy( policyValue );
                policyList.Add( policy );

                // A complex policy gets the values that name it as their parent.
                var childList = policy as IPolicyList;
                if( childList != null )
                    PopulateChildren( childList, ( int )policyValue.PolicyIndex );
            }
        }
    }
}
