/*
 * Numeric icon identifiers for each application; FullDiskEncryptionForAzure reuses
 * FullDiskEncryption's value 4.
 */
namespace CydaNia.Client.Admin.Policy.Data
{
    public enum ApplicationIcon
    {
        FullDiskEncryption = 4,
        RemoteNetwork = 5,
        BlackBerry = 6,
        MobileFirewall = 7,
        MobileSentinel = 8,
        FileArmor = 9,
        PolicyServer = 10,
        KeyArmor = 11,
        DriveArmor = 12,
        Common = 14,
        FullDiskEncryptionForAzure = 4
    }
}
