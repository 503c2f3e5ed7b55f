using CydaNia.Data.ClientTypes;

namespace CydaNia.Client.Admin
{
    public static class AdminClientsRegistry
    {
        /// <summary>
        /// Machine-wide settings under HKLM\Software\CydaNia\CydaNiaMMC, shared by every user of
        /// the computer.
        /// </summary>
        public static Preferences Prefs = new Preferences(Microsoft.Win32.RegistryHive.LocalMachine, new string[] { @"Software", @"CydaNia", @"CydaNiaMMC" });
    }
}
