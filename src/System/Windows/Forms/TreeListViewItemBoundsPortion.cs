using System;

namespace System.Windows.Forms
{
    /// <summary>
    /// Portion of <see cref="TreeListViewItem"/>'s bounds
    /// </summary>
    [Serializable()]
    public enum TreeListViewItemBoundsPortion
    {
        /// <summary>
        /// Entire item width, including the label of item's subitems if any
        /// </summary>
        Entire,
        
        /// <summary>
        /// Bounds of the icon
        /// </summary>
        Icon,
        
        /// <summary>
        /// Bounds of the item's label
        /// </summary>
        Label,
        
        /// <summary>
        /// Bounds of the item's label and the icon
        /// </summary>
        ItemOnly,
        
        /// <summary>
        /// Bounds of the plus / minus glyph
        /// </summary>
        PlusMinus
    }
}
