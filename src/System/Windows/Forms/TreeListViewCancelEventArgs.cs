namespace System.Windows.Forms
{
    /// <summary>
    /// Represents the method that handles a cancelable tree list view event
    /// </summary>
    public delegate void TreeListViewCancelEventHandler(object sender, TreeListViewCancelEventArgs e);

    /// <summary>
    /// Provides data for the <see cref="TreeListView.ItemCheck"/> and <see cref="TreeListView.ItemCollapsing"/> events
    /// </summary>
    public class TreeListViewCancelEventArgs : TreeListViewEventArgs
    {
        /// <summary>
        /// Gets or sets a value indicating whether the event should be canceled.
        /// </summary>
        public bool Cancel;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="MyItem">Item affected</param>
        public TreeListViewCancelEventArgs(TreeListViewItem MyItem) : base(MyItem)
        {
        }
    }
}
