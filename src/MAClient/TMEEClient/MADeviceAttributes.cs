using System;

namespace MAClient.TMEEClient
{
    /// <summary>
    /// Identifies this machine to the PolicyServer.
    /// </summary>
    public class MADeviceAttributes
    {
        /// <summary>
        /// A new device ID; the caller keeps the first one it gets.
        /// </summary>
        public Guid GetDeviceID()
        {
            return Guid.NewGuid();
        }

        public string GetDeviceName()
        {
            return Environment.MachineName;
        }
    }
}
