using System;
using System.Diagnostics;
using Microsoft.Win32;

namespace CydaNia.Diagnostics
{
    /// <summary>
    /// Posts entries to the application's stream log (the Trace listeners) and to the system event
    /// log, each only when the level stored for the application under
    /// HKLM\Software\CydaNia\Diagnostics\&lt;application&gt; (StreamLogLevel, EventLogLevel) allows it.
    /// </summary>
    public static class Logging
    {
        private const string RegistryKeyBasePath = @"Software\CydaNia\Diagnostics\";

        private static string applicationName = AppDomain.CurrentDomain.FriendlyName.Replace(".exe", string.Empty);

        /// <summary>
        /// The application whose levels apply; by default the name of the running program.
        /// </summary>
        public static string ApplicationName
        {
            get { return applicationName; }
            set { applicationName = value; }
        }

        public static void Post(TraceCategory category, Exception exception)
        {
            Write(category, ActivityLogLevel.ErrorLogging, exception.ToString());
        }

        public static void Post(TraceCategory category, string message)
        {
            Write(category, ActivityLogLevel.InfoLogging, message);
        }

        public static void Post(TraceCategory category, Exception exception, TraceMessage message)
        {
            Write(category, ActivityLogLevel.ErrorLogging, message + ": " + exception);
        }

        public static void Post(TraceCategory category, ActivityLogLevel level, TraceMessage message)
        {
            Write(category, level, message.ToString());
        }

        public static void Post(TraceCategory category, ActivityLogLevel level, TraceMessage message, string substitution)
        {
            Write(category, level, message + ": " + substitution);
        }

        public static void Debug(string message)
        {
            Write(null, ActivityLogLevel.DebugLogging, message);
        }

        public static void Debug(TraceCategory category, string message)
        {
            Write(category, ActivityLogLevel.DebugLogging, message);
        }

        private static void Write(TraceCategory? category, ActivityLogLevel level, string message)
        {
            string text = DateTime.Now.ToString("u") + " " + level + " " + category + ": " + message;
            if (Allows("StreamLogLevel", level))
                Trace.WriteLine(text);
            if (Allows("EventLogLevel", level))
            {
                try
                {
                    EventLog.WriteEntry(ApplicationName, text,
                        level <= ActivityLogLevel.ErrorLogging ? EventLogEntryType.Error
                        : level == ActivityLogLevel.WarningLogging ? EventLogEntryType.Warning : EventLogEntryType.Information);
                }
                catch (Exception)
                {
                    // Logging must never break its caller.
                }
            }
        }

        private static bool Allows(string valueName, ActivityLogLevel level)
        {
            ActivityLogLevel stored = ActivityLogLevel.NoLogging;
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(RegistryKeyBasePath + ApplicationName))
                {
                    if (key != null)
                        stored = (ActivityLogLevel)Enum.Parse(typeof(ActivityLogLevel), (string)key.GetValue(valueName, "NoLogging"), true);
                }
            }
            catch (Exception)
            {
                stored = ActivityLogLevel.NoLogging;
            }
            return stored != ActivityLogLevel.NoLogging && level <= stored;
        }
    }
}
