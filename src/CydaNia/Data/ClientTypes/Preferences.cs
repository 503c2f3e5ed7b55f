using Microsoft.Win32;

namespace CydaNia.Data.ClientTypes
{
    /// <summary>
    /// Settings kept under a registry key, which is opened, or created when absent.
    /// </summary>
    public class Preferences
    {
        public Preferences(RegistryHive hive, string[] keyPath)
        {
            Key = RegistryKey.OpenBaseKey(hive, RegistryView.Default).CreateSubKey(string.Join(@"\", keyPath));
        }

        public RegistryKey Key { get; private set; }
    }
}
