/*
 * Stores a private key and encrypted settings as files in a folder under the per-user
 * application-data directory, creating that folder on first use. Settings are turned into XML,
 * encoded as UTF-16, AES-encrypted with padding and written as one file. Loading reverses those
 * steps, so it needs the same key and encoding. Keys must have a size of 256, but a null key
 * passes the check. Every method logs its errors, but only the private-key save rethrows them.
 */
using System;
using System.IO;
using System.Text;
using CydaNia.Diagnostics;
using CydaNia.Cryptography;


namespace CydaNia
{
    public static class Component
    {
        #region private key management

        /// <summary>
        /// Failures are logged and thrown on, so the caller does not go on as if the key were stored.
        /// </summary>
        public static void SavePrivateKey(string fileName, byte[] dataBuffer)
        {
            try
            {
                // Combining with the folder path places the key beside the settings files, even if
                // the caller passes only a bare name.
                string filePath = Path.Combine(Component.GetDirectoryPath(), fileName);

                if (File.Exists(filePath))
                    File.Delete(filePath);

                File.WriteAllBytes(filePath, dataBuffer);
            }
            catch (Exception ex)
            {
                CydaNia.Diagnostics.Logging.Post(TraceCategory.Error, ex);
                throw;
            }
        }

        #endregion

        #region settings management

        public static Client.Admin.Login.SettingsDataSet LoadSettings(string fileName, AesKey keyBuffer)
        {
            try
            {
                // A wrong key size throws here and is caught below, so it gives null just like a
                // missing file.
                AssertValidKeyBuf(keyBuffer);
                var filePath = Path.Combine(Component.GetDirectoryPath(), fileName);
                if (File.Exists(filePath))
                {
                    var cipherBuffer = File.ReadAllBytes(filePath);
                    var plainBuffer = Cryptography.Cryptography.AesDecryptPadded(cipherBuffer, keyBuffer);
                    // Uses the same UTF-16 encoding that SaveSettings writes with; any other
                    // encoding would give text that does not parse as XML.
                    var free = System.Text.Encoding.Unicode.GetString(plainBuffer);
                    var ds = new Client.Admin.Login.SettingsDataSet();
                    ds.ReadXml(new StringReader(free));
                    return ds;
                }
            }
            catch (Exception ex)
            {
                CydaNia.Diagnostics.Logging.Post(TraceCategory.Error, ex);
            }

            // Reached when the file does not exist or when any step above failed, so callers must
            // handle null.
            return null;
        }

        private static void AssertValidKeyBuf(AesKey keyBuffer)
        {
            if (keyBuffer == null)
                return;
            if (keyBuffer.Size != 256)
            {
                throw new PolicyServerException(PSException.BFEInvalidKeyLength);
            }
        }

        public static void SaveSettings(string fileName, Client.Admin.Login.SettingsDataSet dataSet, AesKey keyBuffer)
        {
            try
            {
                AssertValidKeyBuf(keyBuffer);
                var plainBufer = System.Text.Encoding.Unicode.GetBytes(dataSet.GetXml());
                var cipherBuffer = Cryptography.Cryptography.AesEncryptPadded(plainBufer, keyBuffer);
                var filePath = Path.Combine(Component.GetDirectoryPath(), fileName);

                if (File.Exists(filePath))
                    File.Delete(filePath);

                File.WriteAllBytes(filePath, cipherBuffer);
            }
            catch (Exception ex)
            {
                // Failures are logged but not rethrown, so a caller cannot tell whether the
                // settings were written.
                CydaNia.Diagnostics.Logging.Post(TraceCategory.Error, ex);
            }
        }

        #endregion

        #region helper functions

        private static string GetDirectoryPath()
        {
            var cydaNiaFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Fabrikam Security");

            // Creating the folder here lets each read and write path assume it exists.
            if (!Directory.Exists(cydaNiaFolder))
                Directory.CreateDirectory(cydaNiaFolder);

            return cydaNiaFolder;
        }

        #endregion
    }
}
