/*
 * Tree-list row that displays one policy value: the name as text, the value and range in two
 * sub-items, and an image marking non-default values. The constructor leaves both sub-items empty,
 * so UpdateDisplay must run to fill them and again after the value changes.
 */
using System.Windows.Forms;
using CydaNia.Data.ClientTypes.Policy;
using CydaNia.Diagnostics;
using CydaNia.PolicyServer.Common.Policy;

namespace CydaNia.Client.Admin.Policy.View.TreeListView
{
    public class PolicyTreeListViewItem : TreeListViewItem
    {
        #region Properties

        public PolicyValueBase PolicyValue { get; set; }
        public int ArrayIndex { get; set; }
        public string CustomizePolicyValueDisplay { get; set; }

        #endregion

        #region Variables

        protected readonly ListViewSubItem valueSubItem;
        protected readonly ListViewSubItem rangeSubItem;
        private readonly string _overrideValue;

        #endregion

        #region Constructor

        public PolicyTreeListViewItem( PolicyValueBase policyValue, int arrayIndex, string overrideValue = null )
        {
            // The tag holds the index's ToString text, not the index value itself.
            Tag        = policyValue.PolicyIndex.ToString();
            ArrayIndex = arrayIndex;

            PolicyValue = policyValue;

            valueSubItem = SubItems.Add( string.Empty );
            rangeSubItem = SubItems.Add( string.Empty );

            _overrideValue = overrideValue;

            CustomizePolicyValueDisplay = null;
        }

        #endregion

        public virtual void UpdateDisplay()
        {
            Text      = PolicyValue.PolicyNameDisplay;
            // Image 3 marks a non-default value and image 0 a default one.
            ImageIndex = !PolicyValue.IsDefaultValue ? 3 : 0;

            if( PolicyValue.MultipleValue )
            {
                var asMultipleValueString = PolicyValue as PolicyValueStringMultipleValue;

                // Only the entry at ArrayIndex is shown. If the value is not a multiple-value
                // string or the index is past the end, the value column keeps its previous text.
                if( ( asMultipleValueString != null ) && ( asMultipleValueString.PolicyValues.Count > ArrayIndex ) )
                {
                    Logging.Debug( string.Format
                        ( "Updating display for {0}" +
                          " Array Index {1}" +
                          " = {2}",
                          PolicyValue.PolicyNameDisplay,
                          ArrayIndex,
                          ( ( PolicyValueStringMultipleValue )PolicyValue ).PolicyValues[ArrayIndex]
                        ) );
                    valueSubItem.Text = ( ( PolicyValueStringMultipleValue )PolicyValue ).PolicyValues[ArrayIndex];
                }
            }

            else 
                if( PolicyValue.PolicyIndex == PolicyIndex.AdminPassword_StringValue
                 || PolicyValue.PolicyIndex == PolicyIndex.RecoveryPassword_StringValue
                )
            {
                // Password policies never show their text: an empty value stays empty, and any
                // other shows eight asterisks whatever its length.
                valueSubItem.Text = ( PolicyValue.PolicyValueDisplay.Equals( string.Empty ) )
                        ? string.Empty
                        : "********";
            }
            else if( CustomizePolicyValueDisplay == null )
            {
                valueSubItem.Text = PolicyValue.PolicyValueDisplay;
            }
            else
            {
                valueSubItem.Text = CustomizePolicyValueDisplay;
            }

            // An override value is the single value this item shows.
            if( _overrideValue != null )
            {
                // This runs after every branch above, so it replaces even a masked password or an
                // array entry.
                valueSubItem.Text = _overrideValue;
            }

            rangeSubItem.Text = PolicyValue.PolicyRangeDisplay;
        }
    }
}
