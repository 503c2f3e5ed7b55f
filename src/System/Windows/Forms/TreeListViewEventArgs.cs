using System;
using System.Windows.Forms;

namespace System.Windows.Forms
{
    /// <summary>
    /// Represents the method that handles a tree list view event
    /// </summary>
    public delegate void TreeListViewEventHandler(object sender, TreeListViewEventArgs e);

    /// <summary>
    /// Provides data for the <see cref="TreeListView.ItemChecked" />, <see cref="TreeListView.ItemCollapse" />, <see cref="TreeListView.ItemExpand" />, 
    /// <see cref="TreeListView.SelectedIndexChanged" />,  
    /// </summary>
    public class TreeListViewEventArgs : EventArgs
    {
        /// <summary>
        /// Item that is afected by this event
        /// </summary>
        public TreeListViewItem Item = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="MyItem">Item affected</param>
        public TreeListViewEventArgs(TreeListViewItem MyItem)
        {
            // The item is stored as given, null included. Item is a public field that handlers may
            // overwrite.
            Item = MyItem;
        }
    }
}
