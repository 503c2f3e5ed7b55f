using System.Collections;
using System.Collections.Generic;

namespace System.Windows.Forms
{
    /// <summary>
    /// An easy extension of IComparer for items collections with an item sort column and sort order mechanism
    /// </summary>
    public interface ITreeListViewItemComparer : IComparer
    {
        /// <summary>
        /// Sort order
        /// </summary>
        SortOrder SortOrder { get; set; }

        /// <summary>
        /// Item sub-item column used for sorting
        /// </summary>
        int Column { get; set; }
    }
}
