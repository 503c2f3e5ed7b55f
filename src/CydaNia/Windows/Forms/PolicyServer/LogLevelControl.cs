using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using CydaNia.Diagnostics;

namespace CydaNia.Windows.Forms.PolicyServer
{
    /// <summary>
    /// The log level control.
    /// </summary>
    public class LogLevelControl : UserControl
    {
        /// <summary>
        /// This must match the path used by LogApplicationDropDownList. The level values live under
        /// this path plus the application name, as "StreamLogLevel" or "EventLogLevel".
        /// </summary>
        public const string RegistryKeyBasePath = @"Software\CydaNia\Diagnostics\";

        /// <summary>
        /// The level last read from the registry by Populate. It is used to tell a user pick apart
        /// from the list change Populate makes itself.
        /// </summary>
        private ActivityLogLevel selectedLogLevel;

        private IContainer components;
        private GroupBox logLevelGroupBox;
        private RadioButton streamLogRadioButton;
        private RadioButton eventLogRadioButton;
        private LogLevelDropDownList logLevelDropDownList;
        private LogApplicationDropDownList logApplicationDropDownList;

        /// <summary>
        /// Initializes a new instance of the <see cref="LogLevelControl"/> class.
        /// </summary>
        public LogLevelControl()
        {
            InitializeComponent();

            // Hook events
            this.logApplicationDropDownList.SelectedApplicationChanged +=
                    new EventHandler(logApplicationDropDownList_SelectedApplicationChanged);
            // Both radio buttons share one handler. Switching between them fires CheckedChanged on
            // each, so Populate runs twice per switch.
            this.eventLogRadioButton.CheckedChanged +=
                    new EventHandler(logRadioButton_CheckedChanged);
            this.streamLogRadioButton.CheckedChanged +=
                new EventHandler(logRadioButton_CheckedChanged);
            this.logLevelDropDownList.SelectedLevelChanged +=
                new EventHandler(logLevelDropDownList_SelectedLevelChanged);
        }

        /// <summary>
        /// Called when this control is loaded. (Populates the controls with the selected log application
        /// location and log level.)
        /// </summary>
        /// <param name="args">The event arguments.</param>
        protected override void OnLoad(EventArgs args)
        {
            // Populate also runs each time the application list changes selection, so the level
            // follows once the list fills itself.
            Populate();
            
            base.OnLoad(args);
        }

        /// <summary>
        /// Handles the SelectedApplicationChanged event of the logApplicationDropDownList control.
        /// </summary>
        /// <param name="sender">The <see cref="T:System.Object"/> instance containing the event data.</param>
        /// <param name="args">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        private void logApplicationDropDownList_SelectedApplicationChanged(object sender, EventArgs args)
        {
            this.Populate();
        }

        /// <summary>
        /// Called when a different logging radio button is selected.
        /// </summary>
        /// <param name="sender">The <see cref="T:System.Object"/> instance containing the event data.</param>
        /// <param name="args">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        private void logRadioButton_CheckedChanged(object sender, EventArgs args)
        {
            this.Populate();
        }

        /// <summary>
        /// Called when a different log leve is selected.
        /// (1) Set the log level configuration value in the registry.
        /// </summary>
        /// <param name="sender">The <see cref="T:System.Object"/> instance containing the event data.</param>
        /// <param name="args">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        private void logLevelDropDownList_SelectedLevelChanged(object sender, EventArgs args)
        {
            ActivityLogLevel logLevel = this.logLevelDropDownList.SelectedLevel;
            // A write happens only when the chosen level differs from the one last read or
            // written. A write updates selectedLogLevel.
            if (logLevel != selectedLogLevel)
            {
                string applicationName = this.logApplicationDropDownList.SelectedApplication;
                // The stream log is the default, since its radio button starts checked.
                string logName = this.eventLogRadioButton.Checked ? "EventLogLevel" : "StreamLogLevel";

                SetLogLevel(applicationName, logName, logLevel);
                selectedLogLevel = logLevel;
            }
        }

        /// <summary>
        /// Populates the controls with the selected log application
        /// location and log level.
        /// </summary>
        public void Populate()
        {
            // Get the last log application location.
            string applicationName = this.logApplicationDropDownList.SelectedApplication;

            // Get the currently selected log level.
            string logName = this.eventLogRadioButton.Checked ? "EventLogLevel" : "StreamLogLevel";

            // With no application selected, the name is empty and the value is read from the base
            // key itself.
            ActivityLogLevel logLevel = GetLogLevel(applicationName, logName);

            // Order matters here. selectedLogLevel is set first, so the SelectedLevelChanged that
            // the next assignment raises finds the read level and writes nothing back.
            this.selectedLogLevel = logLevel;
            this.logLevelDropDownList.SelectedLevel = logLevel;
        }

        /// <summary>
        /// Gets the log level configuration from the registry.
        /// </summary>
        /// <param name="subKeyName">Name of the sub key.</param>
        /// <param name="valueName">The name of registry key value.</param>
        /// <returns>The configured log level.</returns>
        public ActivityLogLevel GetLogLevel(string subKeyName, string valueName)
        {
            // NoLogging is returned whenever the key or value is missing or cannot be parsed.
            ActivityLogLevel activityLogLevel = ActivityLogLevel.NoLogging;
            try
            {
                // Create a subkey to contain the log level value.
                using (RegistryKey regKey = Registry.LocalMachine.OpenSubKey(RegistryKeyBasePath + subKeyName))
                {
                    // An absent value yields "NoLogging". A value stored as a non-string type
                    // makes the cast throw.
                    string logLevel = (string) regKey.GetValue(valueName, "NoLogging");
                    // Parsing ignores case, so "debuglogging" reads as DebugLogging. An unknown
                    // name throws.
                    activityLogLevel = (ActivityLogLevel)Enum.Parse(typeof(ActivityLogLevel), logLevel, true);
                }
            }
            catch
            {
                // Say it with me now... "We don't care if'n it works!"
            }

            return activityLogLevel;
        }

        /// <summary>
        /// Sets the log level configuration in the registry.
        /// </summary>
        /// <param name="subKeyName">Name of the sub key.</param>
        /// <param name="valueName">The name of registry key value.</param>
        /// <param name="logLevel">The log level.</param>
        public void SetLogLevel(string subKeyName, string valueName, ActivityLogLevel logLevel)
        {
            // CreateSubKey opens the application key or creates it. Writing under HKLM needs
            // administrative rights. Any failure is swallowed, and the list still shows the chosen
            // level.
            try
            {
                // Create a subkey to contain the location and names of log configuration files.
                RegistryKey regKey = Registry.LocalMachine.CreateSubKey(RegistryKeyBasePath + subKeyName);

                // The level is stored as the enum name, which is the form GetLogLevel parses back.
                regKey.SetValue(valueName, logLevel.ToString());
                regKey.Close();
            }
            catch
            {
                // Say it with me now... "We don't care if'n it works!"
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.logLevelGroupBox = new GroupBox();
            this.streamLogRadioButton = new RadioButton();
            this.eventLogRadioButton = new RadioButton();
            this.logLevelDropDownList = new LogLevelDropDownList();
            this.logApplicationDropDownList = new LogApplicationDropDownList();
            this.logLevelGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // logLevelGroupBox
            // 
            this.logLevelGroupBox.Controls.Add(this.streamLogRadioButton);
            this.logLevelGroupBox.Controls.Add(this.eventLogRadioButton);
            this.logLevelGroupBox.Controls.Add(this.logLevelDropDownList);
            this.logLevelGroupBox.Controls.Add(this.logApplicationDropDownList);
            this.logLevelGroupBox.Dock = DockStyle.Fill;
            this.logLevelGroupBox.Location = new Point(0, 0);
            this.logLevelGroupBox.Name = "logLevelGroupBox";
            this.logLevelGroupBox.Size = new Size(531, 51);
            this.logLevelGroupBox.TabIndex = 4;
            this.logLevelGroupBox.TabStop = false;
            this.logLevelGroupBox.Text = "Application Log Levels";
            // 
            // streamLogRadioButton
            // 
            this.streamLogRadioButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.streamLogRadioButton.AutoSize = true;
            this.streamLogRadioButton.Checked = true;
            this.streamLogRadioButton.Location = new Point(215, 19);
            this.streamLogRadioButton.Name = "streamLogRadioButton";
            this.streamLogRadioButton.Size = new Size(79, 17);
            this.streamLogRadioButton.TabIndex = 6;
            this.streamLogRadioButton.TabStop = true;
            this.streamLogRadioButton.Text = "Stream Log";
            this.streamLogRadioButton.UseVisualStyleBackColor = true;
            // 
            // eventLogRadioButton
            // 
            this.eventLogRadioButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.eventLogRadioButton.AutoSize = true;
            this.eventLogRadioButton.Location = new Point(300, 19);
            this.eventLogRadioButton.Name = "eventLogRadioButton";
            this.eventLogRadioButton.Size = new Size(74, 17);
            this.eventLogRadioButton.TabIndex = 5;
            this.eventLogRadioButton.Text = "Event Log";
            this.eventLogRadioButton.UseVisualStyleBackColor = true;
            // 
            // logLevelDropDownList
            // 
            this.logLevelDropDownList.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.logLevelDropDownList.Location = new Point(380, 19);
            this.logLevelDropDownList.Name = "logLevelDropDownList";
            this.logLevelDropDownList.Size = new Size(145, 21);
            this.logLevelDropDownList.TabIndex = 4;
            // 
            // logApplicationDropDownList
            // 
            this.logApplicationDropDownList.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.logApplicationDropDownList.Location = new Point(6, 19);
            this.logApplicationDropDownList.Name = "logApplicationDropDownList";
            this.logApplicationDropDownList.Size = new Size(203, 21);
            this.logApplicationDropDownList.TabIndex = 2;
            // 
            // LogLevelControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.logLevelGroupBox);
            this.Name = "LogLevelControl";
            this.Size = new Size(531, 51);
            this.logLevelGroupBox.ResumeLayout(false);
            this.logLevelGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code
    }
}
