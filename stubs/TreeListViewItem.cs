// Stand-in: a small working replacement for the TreeListView library's item and item collection,
// which the vendored library files under src/System/Windows/Forms leave out. Called members only.
using System.Collections.Generic;

namespace System.Windows.Forms
{
    /// <summary>
    /// A list view item that holds child items.
    /// </summary>
    public class TreeListViewItem : ListViewItem
    {
        private readonly TreeListViewItemCollection items = new TreeListViewItemCollection();

        public TreeListViewItemCollection Items
        {
            get { return items; }
        }
    }

    /// <summary>
    /// The child items of a TreeListViewItem: Ascending keeps them sorted by Text, None keeps the
    /// order they were added in.
    /// </summary>
    public class TreeListViewItemCollection
    {
        private readonly List<TreeListViewItem> items = new List<TreeListViewItem>();
        private SortOrder sortOrder = SortOrder.None;

        public SortOrder SortOrder
        {
            get { return sortOrder; }
            set { sortOrder = value; Sort(); }
        }

        public int Count
        {
            get { return items.Count; }
        }

        public TreeListViewItem this[int index]
        {
            get { return items[index]; }
        }

        public void Add(TreeListViewItem item)
        {
            items.Add(item);
            Sort();
        }

        private void Sort()
        {
            if (sortOrder == SortOrder.None)
                return;
            // A stable sort, so items of equal text keep the order they were added in.
            List<TreeListViewItem> sorted = new List<TreeListViewItem>(items);
            sorted.Sort((a, b) =>
            {
                int result = string.Compare(a.Text, b.Text, StringComparison.CurrentCulture);
                if (result == 0)
                    result = items.IndexOf(a).CompareTo(items.IndexOf(b));
                return sortOrder == SortOrder.Descending ? -result : result;
            });
            items.Clear();
            items.AddRange(sorted);
        }
    }
}
