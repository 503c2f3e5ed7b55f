using System;

namespace System.Windows.Forms
{
    /// <summary>
    /// Flags that describe which items portion of the tree can be clicked to expand items (double-click)
    /// </summary>
    [Serializable()]
    public enum TreeListViewExpandMethod
    {
        /// <summary>
        /// Expand when user use double-click over items icon only
        /// </summary>
        IconDbleClick,

        /// <summary>
        /// Expand when user use double-click over entire items (include sub-items)
        /// </summary>
        EntireItemDbleClick,

        /// <summary>
        /// Expand when user use double-click over item only
        /// </summary>
        ItemOnlyDbleClick,

        /// <summary>
        /// Expand method is disabled
        /// </summary>
        None
    }
}
