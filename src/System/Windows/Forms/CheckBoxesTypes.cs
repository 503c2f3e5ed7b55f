using System;
using System.Windows.Forms;

namespace System.Windows.Forms
{
    /// <summary>
    /// Checkboxes Behavior
    /// </summary>
    [Serializable()]
    public enum CheckBoxesTypes
    {
        /// <summary>
        /// No CheckBoxes on items
        /// </summary>
        None,

        /// <summary>
        /// Simple CheckBoxes on items
        /// </summary>
        Simple,
		
        /// <summary>
        /// When toggling the checkstate of one item, the check state of the items above and/or under
        /// are also updated
        /// </summary>
        Recursive
    }
}
