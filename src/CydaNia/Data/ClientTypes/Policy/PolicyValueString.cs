namespace CydaNia.Data.ClientTypes.Policy
{
    public class PolicyValueString : PolicyValueBase
    {
        public string PolicyValue { get; set; }

        /// <summary>
        /// The largest length the value may have.
        /// </summary>
        public int PolicyRange { get; set; }

        public override string PolicyValueDbValue
        {
            get { return PolicyValue ?? string.Empty; }
        }

        public override string PolicyRangeDisplay
        {
            get { return string.Format( "0-{0}", PolicyRange ); }
        }
    }
}
