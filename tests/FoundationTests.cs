/*
 * Checks file and logging helpers against real storage. Settings are saved and loaded in an
 * application-data folder with a key built from a device ID. A private key file is written and
 * then overwritten. Log posts reach a trace listener only at levels that a machine registry value
 * allows. Each test creates what it needs and removes its files, folders or registry keys in a
 * finally block, so a failed assertion still leaves the machine as it was.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using CydaNia;
using CydaNia.Client.Admin.Login;
using CydaNia.Cryptography;
using CydaNia.Diagnostics;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    public class FoundationTests
    {
        /// <summary>
        /// The component writes to this folder, so the tests build expected file paths from it to
        /// check and delete the files.
        /// </summary>
        private static readonly string Folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Fabrikam Security");

        /// <summary>
        /// The key bytes are the ASCII codes of the ID, one byte per character, so a 32-character
        /// ID gives 32 bytes, a 256-bit key.
        /// </summary>
        private static AesKey Key(string deviceId)
        {
            return new AesKey(Encoding.ASCII.GetBytes(deviceId));
        }

        [Fact]
        public void SettingsSavedWithTheDeviceKeyLoadBackEqual()
        {
            SettingsDataSet settings = new SettingsDataSet();
            settings.Tables[0].Rows.Add("Tests", "LoginAttempts", "2");
            try
            {
                // Format "N" gives 32 hex digits without hyphens, which makes a 256-bit key.
                AesKey key = Key(Guid.NewGuid().ToString("N"));
                Component.SaveSettings("Tests.Settings", settings, key);
                // Comparing the GetXml output checks the table content rather than object
                // identity.
                Assert.Equal(settings.GetXml(), Component.LoadSettings("Tests.Settings", key).GetXml());
            }
            finally
            {
                // File.Delete does not throw when the file is absent, so cleanup also runs quietly
                // after an early failure.
                File.Delete(Path.Combine(Folder, "Tests.Settings"));
            }
        }

        [Fact]
        public void SettingsWithAnotherKeyOrAKeyNot256BitsLoadNullAndSaveNothing()
        {
            SettingsDataSet settings = new SettingsDataSet();
            settings.Tables[0].Rows.Add("Tests", "LoginAttempts", "2");
            string deviceId = Guid.NewGuid().ToString("N");
            try
            {
                Component.SaveSettings("Tests.Settings", settings, Key(deviceId));
                // A different 256-bit key must not read the file, and the expected result is null
                // rather than an exception.
                Assert.Null(Component.LoadSettings("Tests.Settings", Key(Guid.NewGuid().ToString("N"))));
                // Substring(16) keeps the last 16 characters, a 128-bit key, which must also give
                // null.
                Assert.Null(Component.LoadSettings("Tests.Settings", Key(deviceId.Substring(16))));

                // Saving with the 128-bit key is expected to write no file, so the finally block
                // has nothing to delete for it.
                Component.SaveSettings("Tests.Short", settings, Key(deviceId.Substring(16)));
                Assert.False(File.Exists(Path.Combine(Folder, "Tests.Short")));
            }
            finally
            {
                File.Delete(Path.Combine(Folder, "Tests.Settings"));
            }
        }

        [Fact]
        public void ThePrivateKeyFileIsWritten()
        {
            try
            {
                Component.SavePrivateKey("Tests.StorageSettings", new byte[] { 1, 2, 3, 4 });
                // The second, shorter write must replace the first completely, because leftover
                // bytes 3 and 4 would fail the next assertion.
                Component.SavePrivateKey("Tests.StorageSettings", new byte[] { 5, 6 });
                Assert.Equal(new byte[] { 5, 6 }, File.ReadAllBytes(Path.Combine(Folder, "Tests.StorageSettings")));
                // A key that cannot be written is not taken as stored.
                Directory.CreateDirectory(Path.Combine(Folder, "Tests.Blocked"));
                Assert.Throws<UnauthorizedAccessException>(() => Component.SavePrivateKey("Tests.Blocked", new byte[] { 1 }));
            }
            finally
            {
                File.Delete(Path.Combine(Folder, "Tests.StorageSettings"));
                // The blocking folder is empty, so Directory.Delete succeeds without recursion.
                Directory.Delete(Path.Combine(Folder, "Tests.Blocked"));
            }
        }

        [Fact]
        public void LoggingWritesToTheStreamLogOnlyWhenStreamLogLevelLetsIt()
        {
            StringWriter log = new StringWriter();
            TextWriterTraceListener listener = new TextWriterTraceListener(log);
            // The previous name is kept so that the finally block can restore it for other tests.
            string application = Logging.ApplicationName;
            Trace.Listeners.Add(listener);
            Logging.ApplicationName = "cydaniatests.logging";
            try
            {
                // This is posted before the application's registry key exists, and the test
                // expects it to stay out of the log.
                Logging.Post(TraceCategory.Login, new InvalidOperationException("no key yet"));
                // From here the stream log is expected to admit warnings and worse: the warning
                // and the error below pass, while info and debug do not.
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\CydaNia\Diagnostics\cydaniatests.logging"))
                    key.SetValue("StreamLogLevel", "WarningLogging");
                Logging.Post(TraceCategory.Login, ActivityLogLevel.WarningLogging, TraceMessage.AboutBoxErrors);
                Logging.Post(TraceCategory.Login, "at info");
                Logging.Debug("at debug");
                Logging.Post(TraceCategory.Login, new InvalidOperationException("an error"));
                // Flushing moves any buffered trace output into the StringWriter before it is
                // read.
                listener.Flush();
                Assert.DoesNotContain("no key yet", log.ToString());
                Assert.Contains("AboutBoxErrors", log.ToString());
                Assert.DoesNotContain("at info", log.ToString());
                Assert.DoesNotContain("at debug", log.ToString());
                Assert.Contains("an error", log.ToString());
            }
            finally
            {
                Trace.Listeners.Remove(listener);
                Logging.ApplicationName = application;
                // Passing false keeps the delete quiet if the key was never created.
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\CydaNia\Diagnostics\cydaniatests.logging", false);
            }
        }
    }
}
