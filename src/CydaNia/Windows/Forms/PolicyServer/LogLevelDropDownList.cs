/*
 * Lists every ActivityLogLevel name in a fixed drop-down and turns the chosen name back into the
 * enum value. The constructor fills the list and selects the first entry before it subscribes to
 * the combo box, so building the control raises no SelectedLevelChanged. After that, each index
 * change is forwarded to SelectedLevelChanged, which LogLevelControl uses to write the level to
 * the registry.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CydaNia.Diagnostics;

namespace CydaNia.Windows.Forms.PolicyServer
{
    /// <summary>
    /// A dropdown list of ActivityLogLevel values representing the current logging level.
    /// </summary>
    public class LogLevelDropDownList : UserControl
    {
        private IContainer components;
        private ComboBox logLevelComboBox;

        public event EventHandler SelectedLevelChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="LogLevelDropDownList"/> class.
        /// </summary>
        public LogLevelDropDownList()
        {
            InitializeComponent();

            PopulateComboBox();

            // Hook events
            this.logLevelComboBox.SelectedIndexChanged += new EventHandler(logLevelComboBox_SelectedIndexChanged);
        }

        #region Properties...

        /// <summary>
        /// Gets or sets the currently selected log level.
        /// </summary>
        /// <value>
        /// The selected log level.
        /// </value>
        public ActivityLogLevel SelectedLevel
        {
            get
            {
                // The parse is case-sensitive and relies on Text holding one of the names that
                // PopulateComboBox added.
                return (ActivityLogLevel)Enum.Parse(typeof(ActivityLogLevel), logLevelComboBox.Text);
            }
            set
            {
                // Matches by the enum name string, the same form PopulateComboBox stores, so a
                // value is found only if its name was added there.
                logLevelComboBox.SelectedItem = value.ToString();
            }
        }

        #endregion Properties...

        #region Events...

        protected virtual void OnSelectedLevelChanged(EventArgs args)
        {
            // Raise SelectedLevelChanged() event
            if (SelectedLevelChanged != null)
            {
                SelectedLevelChanged(this, args);
            }
        }

        private void logLevelComboBox_SelectedIndexChanged(object sender, EventArgs args)
        {
            OnSelectedLevelChanged(args);
        }

        #endregion Events...

        private void PopulateComboBox()
        {
            // Indexing by position assumes the enum's values run 0 to n-1. For n names, i takes 0
            // through n-1 and Enum.GetName maps each i to the name with that value, so the list is
            // ordered by numeric value.
            for (int i = 0; i < Enum.GetNames(typeof(ActivityLogLevel)).Length; i++)
            {
                logLevelComboBox.Items.Add(Enum.GetName(typeof(ActivityLogLevel), i));
            }

            // The name whose value is 0 becomes the default selection.
            logLevelComboBox.SelectedIndex = 0;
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LogLevelDropDownList));
            this.logLevelComboBox = new ComboBox();
            this.SuspendLayout();
            // 
            // logLevelComboBox
            // 
            resources.ApplyResources(this.logLevelComboBox, "logLevelComboBox");
            this.logLevelComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.logLevelComboBox.FormattingEnabled = true;
            this.logLevelComboBox.Name = "logLevelComboBox";
            // 
            // LogLevelDropDownList
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.logLevelComboBox);
            this.Name = "LogLevelDropDownList";
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code
    }
}
