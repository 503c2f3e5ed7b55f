/*
 * Wraps a single PolicyValueBase and exposes its index, display name, description, data type,
 * multiple-value flag and default flag as read-only properties. Each property reads through to the
 * wrapped value on every access, so changes to that value show up without rebuilding the policy.
 */
using System.Diagnostics;
using CydaNia.Data.ClientTypes.Policy;

namespace CydaNia.Client.Admin.Policy.Data
{
    /// <summary>
    /// Base class for all Policy Types
    /// </summary>
    public abstract class AbstractPolicy : IPolicy
    {
        public PolicyValueBase PolicyValue { get; private set; }

        /// <summary>
        /// The value is stored as given and cannot be replaced later, since the setter is private.
        /// A null value is accepted here, but then every property read below throws.
        /// </summary>
        protected AbstractPolicy( PolicyValueBase policyValue )
        {
            PolicyValue = policyValue;
        }

        #region Properties

        public PolicyIndex Index
        {
            [DebuggerStepThrough]
            get
            {
                return PolicyValue.PolicyIndex;
            }
        }

        public string DisplayName
        {
            [DebuggerStepThrough]
            get
            {
                return PolicyValue.PolicyNameDisplay;
            }
        }

        public string Description
        {
            [DebuggerStepThrough]
            get
            {
                return PolicyValue.PolicyDescriptionDisplay;
            }
        }

        public PolicyDataType DataType
        {
            [DebuggerStepThrough]
            get
            {
                return PolicyValue.PolicyDataType;
            }
        }

        /// <summary>
        /// Is this a MultipleValuePolicy
        /// </summary>
        public bool IsMultipleValue
        {
            [DebuggerStepThrough]
            get
            {
                return PolicyValue.MultipleValue;
            }
        }

        /// <summary>
        /// Defaults to IsMultipleValue, so only multiple-value policies offer deletion unless a
        /// subclass overrides it.
        /// </summary>
        public virtual bool ShowDeleteUI
        {
            [DebuggerStepThrough]
            get
            {
                return IsMultipleValue;
            }
        }

        /// <summary>
        /// Is this Policy value the Default Policy Value
        /// </summary>
        public bool IsDefaultValue
        {
            [DebuggerStepThrough]
            get
            {
                return PolicyValue.IsDefaultValue;
            }
        }

        #endregion
    }
}
