/*
 * A dialog that lists one audit log record as field and value rows in a two-column list. The
 * constructor builds the controls, then adds thirteen rows in a fixed order. Each row is labelled
 * with the resource string named after the record property, so the resources need one string per
 * field name.
 */
using System.ComponentModel;
using System.Windows.Forms;
using MAClient.VELNENORClient;

namespace CydaNia.Client.Admin.Common.Controls
{
    /// <summary>
    /// Shows every field of one audit log record, one per line.
    /// </summary>
    public class LogRecordForm : Form
    {
        private ListView fieldsListView;
        private ColumnHeader fieldColumn;
        private ColumnHeader valueColumn;
        private Button closeButton;

        public LogRecordForm(ClientLogRecord record)
        {
            InitializeComponent();
            // A second resource manager for the field labels, because InitializeComponent's
            // manager is local to that method.
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LogRecordForm));
            AddField(resources, "TimeStamp", record.TimeStamp);
            AddField(resources, "SeverityID", record.SeverityID);
            AddField(resources, "MessageID", record.MessageID);
            AddField(resources, "MessageDisplayText", record.MessageDisplayText);
            AddField(resources, "AdditionalDataDisplay", record.AdditionalDataDisplay);
            AddField(resources, "UserID", record.UserID);
            AddField(resources, "UserDisplayName", record.UserDisplayName);
            AddField(resources, "DeviceName", record.DeviceName);
            AddField(resources, "DeviceID", record.DeviceID);
            AddField(resources, "DeviceTypeDisplay", record.DeviceTypeDisplay);
            AddField(resources, "ConnectionAddress", record.ConnectionAddress);
            AddField(resources, "GroupName", record.GroupName);
            AddField(resources, "ModuleName", record.ModuleName);
        }

        /// <summary>Adds a line: the field's resource text and its value.</summary>
        private void AddField(ComponentResourceManager resources, string field, string value)
        {
            // Rows appear in call order. The first cell is the localized label and the second is
            // the value as given.
            fieldsListView.Items.Add(new ListViewItem(new string[] { resources.GetString(field), value }));
        }

        /// <summary>
        /// Enter and Escape both press closeButton, so a modal showing always ends with OK.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LogRecordForm));
            this.fieldsListView = new ListView();
            this.fieldColumn = new ColumnHeader();
            this.valueColumn = new ColumnHeader();
            this.closeButton = new Button();
            this.SuspendLayout();
            // 
            // fieldsListView
            // 
            resources.ApplyResources(this.fieldsListView, "fieldsListView");
            this.fieldsListView.Columns.AddRange(new ColumnHeader[] { this.fieldColumn, this.valueColumn });
            this.fieldsListView.FullRowSelect = true;
            this.fieldsListView.Name = "fieldsListView";
            this.fieldsListView.View = View.Details;
            // 
            // fieldColumn, valueColumn
            // 
            resources.ApplyResources(this.fieldColumn, "fieldColumn");
            resources.ApplyResources(this.valueColumn, "valueColumn");
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.DialogResult = DialogResult.OK;
            this.closeButton.Name = "closeButton";
            // 
            // LogRecordForm
            // 
            resources.ApplyResources(this, "$this");
            this.AcceptButton = this.closeButton;
            this.CancelButton = this.closeButton;
            this.Controls.Add(this.fieldsListView);
            this.Controls.Add(this.closeButton);
            this.MinimizeBox = false;
            this.Name = "LogRecordForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
