/*
 * Builds the tree-list row for one policy value: a private switch picks the row class from the
 * policy's data type and its MultipleValue flag, and the public method then applies any masked
 * display text and calls UpdateDisplay so the row is filled before it is returned.
 */
using System;
using CydaNia.Client.Admin.Policy.View.TreeListView;
using CydaNia.Data.ClientTypes.Policy;
using CydaNia.Diagnostics;
using CydaNia.Data.AdminTypes;

namespace CydaNia.Client.Admin.Policy.View
{
	public class PolicyViewFactory
	{
		private static PolicyTreeListViewItem GetDataTypeTreeListViewItem(PolicyValueBase policy, int arrayIndex, string overrideValue)
		{
			switch (policy.PolicyDataType)
			{
				case PolicyDataType.Complex:
					{
						return policy.MultipleValue 
                            ? (PolicyTreeListViewItem)new MultipleValuePolicyTreeListViewItem(policy, arrayIndex) 
                            : new ComplexPolicyTreeListViewItem(policy);
					}

				case PolicyDataType.Array:
					// An override value makes even a multi-value array show as one plain row
					// holding that value; only with no override does a multi-value array get the
					// multi-value row.
					if (policy.MultipleValue && overrideValue == null)
					{
						return new MultipleValuePolicyTreeListViewItem(policy, arrayIndex);
					}
					return new PolicyTreeListViewItem(policy, arrayIndex, overrideValue);

				case PolicyDataType.File:
				case PolicyDataType.File80OrBelow:
					if (policy.MultipleValue)
					{
						return new MultipleValuePolicyTreeListViewItem(policy, arrayIndex);
					}
					return new FilePolicyTreeListViewItem(policy);

				default:
					return new PolicyTreeListViewItem(policy, arrayIndex, overrideValue);
			}
		}

		public PolicyTreeListViewItem GetPolicyTreeListViewItem(PolicyValueBase policy, int arrayIndex, string overrideValue = null)
		{
			var item = GetDataTypeTreeListViewItem(policy, arrayIndex, overrideValue);
			// A non-empty stored value of this policy is shown as a fixed mask, while an empty one
			// is displayed as usual.
			if (policy.PolicyIndex == PolicyIndex.POLICY_IION && !policy.PolicyValueDbValue.Equals(String.Empty))
			{
				item.CustomizePolicyValueDisplay = "********";
			}
			item.UpdateDisplay();
			return item;
		}
	}
}
