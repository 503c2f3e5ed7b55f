namespace CydaNia.Data.ClientTypes.Policy
{
    /// <summary>
    /// One policy value as the server holds it. Each kind gives its own value and range texts.
    /// </summary>
    public abstract class PolicyValueBase
    {
        protected PolicyValueBase()
        {
            ParentPolicyIndex = -1;
        }

        public PolicyIndex PolicyIndex { get; set; }

        /// <summary>
        /// The PolicyIndex of the complex policy holding this one, or -1 at the root.
        /// </summary>
        public int ParentPolicyIndex { get; set; }

        public PolicyDataType PolicyDataType { get; set; }
        public string PolicyNameDisplay { get; set; }
        public string PolicyDescriptionDisplay { get; set; }
        public bool MultipleValue { get; set; }
        public bool IsDefaultValue { get; set; }
        public bool EnterpriseControlled { get; set; }
        public int? GroupIndex { get; set; }

        /// <summary>
        /// The value as it is stored.
        /// </summary>
        public abstract string PolicyValueDbValue { get; }

        public virtual string PolicyValueDisplay
        {
            get { return PolicyValueDbValue; }
        }

        public abstract string PolicyRangeDisplay { get; }
    }
}
