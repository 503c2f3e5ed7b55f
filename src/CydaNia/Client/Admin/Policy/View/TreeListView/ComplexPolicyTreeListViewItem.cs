/*
 * Shows a complex policy as a parent row whose value column reports how many child rows it has,
 * then refreshes every child row in turn.
 */
using System;
using System.Windows.Forms;
using CydaNia.Data.ClientTypes.Policy;
using CydaNia.PolicyServer.Common.Policy;
using CydaNia.Diagnostics;
using CydaNia.Data.AdminTypes;

namespace CydaNia.Client.Admin.Policy.View.TreeListView
{
	public class ComplexPolicyTreeListViewItem : PolicyTreeListViewItem
	{
		public ComplexPolicyTreeListViewItem(PolicyValueBase policyValue)
			: base(policyValue, 0)
		{
		}

		public override void UpdateDisplay()
		{
			var complexPolicy = PolicyValue as PolicyValueComplex;
			// A value of any other type leaves the row unchanged.
			if (complexPolicy == null) return;

			Logging.Debug("building complex tree view for " + complexPolicy.PolicyIndex + ", policy name=" +
                          complexPolicy.PolicyNameDisplay);
			Text = PolicyValue.PolicyNameDisplay;
			ImageIndex = (int) PolicyImageIndex.Complex;

			// sort all subitems by display name
			Items.SortOrder = SortOrder.Ascending;

			// Example: with three child rows the value column shows the resource format filled
			// with 3.
			valueSubItem.Text = String.Format(NonBrandedResources.MultipleValuePolicyNItems, Items.Count);

			for (int i = 0; i < Items.Count; i++)
			{
				var childTreeItem = (PolicyTreeListViewItem) Items[i];
				childTreeItem.UpdateDisplay();
			}
		}
	}
}
