/*
 * Shows a single file policy as one row: its display name, an icon marking whether the value is
 * the default, and the value's display text.
 */
using CydaNia.Data.ClientTypes.Policy;
using CydaNia.PolicyServer.Common.Policy;

namespace CydaNia.Client.Admin.Policy.View.TreeListView
{
	public class FilePolicyTreeListViewItem : PolicyTreeListViewItem
	{
		public FilePolicyTreeListViewItem(PolicyValueBase policyValue)
			: base(policyValue, 0)
		{
		}

		public override void UpdateDisplay()
		{
			var filePolicy = PolicyValue as PolicyValueFile;
			if (filePolicy == null) return;

			Text = filePolicy.PolicyNameDisplay;
		    ImageIndex = filePolicy.IsDefaultValue ? (int)PolicyImageIndex.Default : (int)PolicyImageIndex.NonDefault;
			valueSubItem.Text = filePolicy.PolicyValueDisplay;
		}
	}
}
