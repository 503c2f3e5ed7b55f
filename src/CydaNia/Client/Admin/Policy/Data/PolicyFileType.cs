/*
 * Distinguishes text policy files (0) from binary ones (1).
 */
namespace CydaNia.Client.Admin.Policy.Data
{
    public enum PolicyFileType
    {
        Text = 0,
        Binary = 1
    }
}
