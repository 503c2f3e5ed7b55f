namespace CydaNia.Data.AdminTypes.License
{
    /// <summary>
    /// The enterprise's licence, as the PolicyServer reports it.
    /// </summary>
    public class LicenseInfo
    {
        public int DayLeft { get; set; }

        /// <summary>A PrLicenseType value.</summary>
        public int LicenseType { get; set; }
    }
}
