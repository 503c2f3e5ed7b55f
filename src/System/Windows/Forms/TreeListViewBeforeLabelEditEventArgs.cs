using System.Windows.Forms;

namespace System.Windows.Forms
{
    /// <summary>
    /// Represents the method that handles the <see cref="TreeListView.BeforeLabelEdit"/> event
    /// </summary>
    public delegate void TreeListViewBeforeLabelEditEventHandler(object sender, TreeListViewBeforeLabelEditEventArgs e);

    /// <summary>
    /// Provides data for the <see cref="TreeListView.BeforeLabelEdit"/> event
    /// </summary>
    public class TreeListViewBeforeLabelEditEventArgs : TreeListViewLabelEditEventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="MyItem">Item affected</param>
        public TreeListViewBeforeLabelEditEventArgs(TreeListViewItem MyItem) : base(MyItem)
        {
        }
    }
}
