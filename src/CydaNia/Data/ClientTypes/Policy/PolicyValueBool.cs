namespace CydaNia.Data.ClientTypes.Policy
{
    public class PolicyValueBool : PolicyValueBase
    {
        public bool PolicyValue { get; set; }

        public override string PolicyValueDbValue
        {
            get { return PolicyValue.ToString(); }
        }

        /// <summary>
        /// A boolean has no range to show.
        /// </summary>
        public override string PolicyRangeDisplay
        {
            get { return string.Empty; }
        }
    }
}
