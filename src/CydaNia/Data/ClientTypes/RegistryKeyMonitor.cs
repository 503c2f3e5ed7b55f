using System;
using System.Text;
using System.Threading;
using Microsoft.Win32;

namespace CydaNia.Data.ClientTypes
{
    /// <summary>
    /// Watches a registry key and raises ValueChanged, on a background thread, when its sub-keys or
    /// values change, until Stop. Mono has no registry change notification, so the key is polled.
    /// </summary>
    public class RegistryKeyMonitor
    {
        private const int PollInterval = 250;

        private readonly RegistryHive hive;
        private readonly string subKeyPath;
        private readonly ManualResetEvent stopped = new ManualResetEvent(false);

        public event EventHandler ValueChanged;

        public RegistryKeyMonitor(RegistryHive hive, string subKeyPath)
        {
            this.hive = hive;
            this.subKeyPath = subKeyPath;
            Thread thread = new Thread(Poll);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            stopped.Set();
        }

        private void Poll()
        {
            string last = Snapshot();
            while (!stopped.WaitOne(PollInterval))
            {
                string current = Snapshot();
                if (current != last)
                {
                    last = current;
                    EventHandler handler = ValueChanged;
                    if (handler != null)
                        handler(this, EventArgs.Empty);
                }
            }
        }

        private string Snapshot()
        {
            StringBuilder text = new StringBuilder();
            try
            {
                using (RegistryKey baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Default))
                using (RegistryKey key = baseKey.OpenSubKey(subKeyPath))
                    Append(key, text);
            }
            catch (Exception ex)
            {
                text.Append(ex.GetType().Name);
            }
            return text.ToString();
        }

        private static void Append(RegistryKey key, StringBuilder text)
        {
            if (key == null)
                return;
            foreach (string name in key.GetValueNames())
                text.Append(name).Append('=').Append(key.GetValue(name)).Append(';');
            foreach (string name in key.GetSubKeyNames())
            {
                text.Append('[').Append(name);
                using (RegistryKey subKey = key.OpenSubKey(name))
                    Append(subKey, text);
                text.Append(']');
            }
        }
    }
}
