namespace CydaNia.Data.ClientTypes
{
    /// <summary>
    /// The client applications that policies belong to. Each name is also an ApplicationIcon name.
    /// </summary>
    public enum CydaNiaApplication
    {
        FullDiskEncryption = 0,
        RemoteNetwork = 1,
        BlackBerry = 2,
        MobileFirewall = 3,
        MobileSentinel = 4,
        FileArmor = 5,
        PolicyServer = 6,
        KeyArmor = 7,
        DriveArmor = 8,
        Common = 9,
        FullDiskEncryptionForAzure = 10
    }
}
