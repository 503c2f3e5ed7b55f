using System;

namespace System.Windows.Forms
{
    /// <summary>
    /// Directions in which a check state change is propagated
    /// </summary>
    [Serializable()]
    [Flags]
    internal enum CheckDirection
    {
        /// <summary>
        /// No propagation
        /// </summary>
        None = 0,

        /// <summary>
        /// Propagate to the parent items
        /// </summary>
        Upwards = 1,

        /// <summary>
        /// Propagate to the child items
        /// </summary>
        Downwards = 2,

        /// <summary>
        /// Propagate in both directions
        /// </summary>
        All = 3
    }
}
