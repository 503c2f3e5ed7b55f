using System;

namespace System.Windows.Forms
{
    /// <summary>
    /// Cause of a tree list view action
    /// </summary>
    [Serializable()]
    public enum TreeListViewAction
    {
        /// <summary>
        /// Action caused by the keyboard
        /// </summary>
        ByKeyboard,

        /// <summary>
        /// Action caused by the mouse
        /// </summary>
        ByMouse,

        /// <summary>
        /// Action caused by a collapse
        /// </summary>
        Collapse,

        /// <summary>
        /// Action caused by an expand
        /// </summary>
        Expand,

        /// <summary>
        /// Unknown cause
        /// </summary>
        Unknown
    }
}
