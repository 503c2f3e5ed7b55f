/*
 * Tree row for a multiple-value policy. It shows the name and a count of its child rows in the
 * value column, then refreshes each child row in place with sorting turned off.
 */
using System.Windows.Forms;
using CydaNia.Data.AdminTypes;
using CydaNia.Data.ClientTypes.Policy;

namespace CydaNia.Client.Admin.Policy.View.TreeListView
{
    public class MultipleValuePolicyTreeListViewItem : PolicyTreeListViewItem
    {
        public MultipleValuePolicyTreeListViewItem( PolicyValueBase policyValue, int arrayIndex )
            : base( policyValue, arrayIndex, null )
        {
        }

        public override void UpdateDisplay()
        {
            Text = PolicyValue.PolicyNameDisplay;
            ImageIndex = 1;
            valueSubItem.Text = string.Format( NonBrandedResources.MultipleValuePolicyNItems, Items.Count );

            Items.SortOrder = SortOrder.None;

            // Every child row is cast to PolicyTreeListViewItem, so a row of any other type makes
            // this throw.
            for( int i = 0 ; i < Items.Count ; i++ )
            {
                ( ( PolicyTreeListViewItem )Items[i] ).UpdateDisplay();
            }
        }
    }
}
