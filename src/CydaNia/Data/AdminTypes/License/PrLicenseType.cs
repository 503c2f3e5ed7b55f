/*
 * The licence kinds whose int values LicenseInfo.LicenseType carries.
 */
namespace CydaNia.Data.AdminTypes.License
{
    public enum PrLicenseType
    {
        Trial = 0,
        Full = 1
    }
}
