namespace CydaNia.Data.AdminTypes.License
{
    public static class PrLicenseAnalyzer
    {
        /// <summary>
        /// How many days before a licence of this type runs out the administrator is warned.
        /// </summary>
        public static int DaysToRemind(PrLicenseType licenseType)
        {
            return licenseType == PrLicenseType.Trial ? 7 : 30;
        }
    }
}
