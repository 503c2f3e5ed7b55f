namespace System.Windows.Forms
{
    /// <summary>
    /// Represents the method that handles a label edit event
    /// </summary>
    public delegate void TreeListViewLabelEditEventHandler(object sender, TreeListViewLabelEditEventArgs e);

    /// <summary>
    /// Provides data for the <see cref="TreeListView.BeforeLabelEdit"/> and <see cref="TreeListView.AfterLabelEdit"/> event
    /// </summary>
    public class TreeListViewLabelEditEventArgs : TreeListViewCancelEventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="MyItem">Item affected</param>
        public TreeListViewLabelEditEventArgs(TreeListViewItem MyItem)
            : base(MyItem)
        {
        }
    }
}
