using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using CydaNia.Data.ClientTypes;
using CydaNia.Diagnostics;

namespace CydaNia.Windows.Forms.PolicyServer
{
    /// <summary>
    /// A dropdown list of applications which have cydania activity logging information written
    /// to the Windows registry.
    /// 
    /// The registy sub-keys monitored by this control are:
    /// HKEY_LOCAL_MACHINE\Software\CydaNia\Diagnostics\
    /// </summary>
    public class LogApplicationDropDownList : UserControl
    {
        /// <summary>
        /// Each subkey under this HKLM path is one application name in the list. LogLevelControl
        /// reads levels from the same path, so the two paths must match.
        /// </summary>
        private const string RegistryKeyBasePath = @"Software\CydaNia\Diagnostics\";

        /// <summary>
        /// Created once in OnLoad and stopped when the parent form closes.
        /// </summary>
        private RegistryKeyMonitor regKeyMonitor;

        private IContainer components;
        private ComboBox logApplicationComboBox;

        #region Events...

        /// <summary>
        /// Raised on every index change of the inner combo box. That includes the changes Populate
        /// makes when it rebuilds the list, not only user picks.
        /// </summary>
        public event EventHandler SelectedApplicationChanged;

        #endregion Events...

        /// <summary>
        /// Initializes a new instance of the <see cref="LogApplicationDropDownList"/> class.
        /// </summary>
        public LogApplicationDropDownList()
        {
            InitializeComponent();

            // Hook events
            logApplicationComboBox.SelectedIndexChanged +=
                    new EventHandler(logApplicationComboBox_SelectedIndexChanged);
        }

        #region Properties...

        /// <summary>
        /// Gets or sets the name of the currently selected log application.
        /// </summary>
        /// <value>
        /// The name of the selected log application.
        /// </value>
        public string SelectedApplication
        {
            get
            {
                // With the DropDownList style the text is the selected subkey name, or empty when
                // nothing is selected.
                return this.logApplicationComboBox.Text;
            }
            set
            {
                // Only a value equal to one of the listed subkey names can become selected.
                this.logApplicationComboBox.SelectedItem = value;
            }
        }

        #endregion Properties...

        #region Event handlers...

        /// <summary>
        /// When this control is loaded...
        /// (1) Populates the list of applications.
        /// (2) Prepare monitoring for registry key changes.
        /// </summary>
        /// <param name="args">The event arguments.</param>
        protected override void OnLoad(EventArgs args)
        {
            // This function could be invoked more than once. There is no necessity to rebuild the list and
            // rebinding the registry monitoring every time. Hence the extra check of items count first.
            if (this.logApplicationComboBox.Items.Count == 0)
            {
                // The list is filled before the monitor exists, so the first fill never overlaps a
                // monitor callback.
                Populate();

                // Prepare monitoring of changes to CydaNia Application Logging registry keys.
                this.regKeyMonitor = new RegistryKeyMonitor(RegistryHive.LocalMachine, RegistryKeyBasePath);
                // The monitor raises ValueChanged on a background thread, and the handler marshals
                // the work to the UI thread.
                this.regKeyMonitor.ValueChanged += this.regKeyMonitor_ValueChanged;

                // The control must sit on a form by the time it loads, because ParentForm is
                // dereferenced here.
                this.ParentForm.FormClosing += this.ParentForm_FormClosing;
            }
            base.OnLoad(args);
        }

        /// <summary>
        /// Called when a different log application is selected.
        /// </summary>
        /// <param name="args">The event arguments.</param>
        protected virtual void OnSelectedApplicationChanged(EventArgs args)
        {
            if (SelectedApplicationChanged != null)
            {
                SelectedApplicationChanged(this, args);
            }
        }

        /// <summary>
        /// Handles SelectedIndexChanged event of the logApplicationComboBox control.
        /// </summary>
        /// <param name="sender">The <see cref="T:System.Object"/> instance containing the event data.</param>
        /// <param name="args">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        private void logApplicationComboBox_SelectedIndexChanged(object sender, EventArgs args)
        {
            OnSelectedApplicationChanged(new EventArgs());
        }

        /// <summary>
        /// When the parent form is closing...
        /// (1) Stop the registry key monitor from listening.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="System.Windows.Forms.FormClosingEventArgs"/> instance containing the event data.</param>
        private void ParentForm_FormClosing(object sender, FormClosingEventArgs args)
        {
            // Stopping here, before the form is gone, keeps the monitor from invoking Populate on
            // a closing control.
            this.regKeyMonitor.Stop();
        }

        /// <summary>
        /// RegKeyMonitor_ValueChanged event handler.
        /// </summary>
        /// <param name="sender">The <see cref="T:System.Object"/> instance containing the event data.</param>
        /// <param name="args">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        private void regKeyMonitor_ValueChanged(object sender, EventArgs args)
        {
            // This method is called from a background thread. We need to
            // make sure that the updates to the UI are performed on the main (GUI) thread.
            // Invoke blocks the calling thread until the method is complete.
            ThreadStart deleg = new ThreadStart(this.Populate);
            // Invoke is synchronous, so the monitor thread waits until the list is rebuilt.
            this.Invoke(deleg);
        }

        #endregion Event handlers...

        /// <summary>
        /// Called when this control is loaded to populate the list of log applications.
        /// </summary>
        private void Populate()
        {
            // Create a registry key to contain cydania application logging data.
            RegistryKey diagnosticsRegKey = Registry.LocalMachine.OpenSubKey(RegistryKeyBasePath);
            // Populate runs on the UI thread, both from OnLoad and from registry change
            // notifications. When the diagnostics key is absent, nothing changes.
            if (diagnosticsRegKey != null)
            {
                // Get a list of sub-keys in the diagnostics registry key.
                string[] subKeyNames = diagnosticsRegKey.GetSubKeyNames();
                // Only a change in the number of subkeys rebuilds the list. A change that keeps
                // the count, such as a rename, leaves the items as they are.
                if (subKeyNames.Length != this.logApplicationComboBox.Items.Count)
                {
                    // Remember the current pick so it survives the rebuild.
                    string oldApplication =
                        this.logApplicationComboBox.Items.Count > 0 ? this.logApplicationComboBox.Text : string.Empty;
                    this.logApplicationComboBox.Items.Clear();

                    // Populate the list
                    foreach (string subKeyName in subKeyNames)
                    {
                        this.logApplicationComboBox.Items.Add(subKeyName);
                    }

                    // Keep the old application selected if its subkey still exists, otherwise fall
                    // back to the first one. For example, deleting the selected key moves the
                    // selection to index 0 and raises SelectedApplicationChanged.
                    if ((!string.IsNullOrEmpty(oldApplication)) && this.logApplicationComboBox.Items.Contains(oldApplication))
                    {
                        this.logApplicationComboBox.SelectedItem = oldApplication;
                    }
                    else if (this.logApplicationComboBox.Items.Count > 0)
                    {
                        // Make the first item appear as the selected item.
                        this.logApplicationComboBox.SelectedIndex = 0;
                    }

                    // An empty key leaves the list disabled.
                    this.logApplicationComboBox.Enabled = (this.logApplicationComboBox.Items.Count > 0);
                }

                // Dispose registry key
                diagnosticsRegKey.Close();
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LogApplicationDropDownList));
            this.logApplicationComboBox = new ComboBox();
            this.SuspendLayout();
            // 
            // logApplicationComboBox
            // 
            resources.ApplyResources(this.logApplicationComboBox, "logApplicationComboBox");
            this.logApplicationComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.logApplicationComboBox.FormattingEnabled = true;
            this.logApplicationComboBox.Name = "logApplicationComboBox";
            // 
            // LogApplicationDropDownList
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.logApplicationComboBox);
            this.Name = "LogApplicationDropDownList";
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code
    }
}
