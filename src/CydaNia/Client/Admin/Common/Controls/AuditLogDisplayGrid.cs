/*
 * Shows one page of audit log records from the admin client in a grid, with paging, filtering, a
 * detail dialog and a printable report. DataBind is the central step. It turns Filter into a query
 * string through BuildSearchString, fetches one page plus one extra record through the client,
 * fills the grid and sets the navigation buttons and status text. The button handlers change
 * currentPage or Filter and then call DataBind again. _logRecords holds the fetched page and is
 * shared by the hidden Index cells, the double-click detail view, the severity coloring and the
 * report dataset, so all of them reflect only the latest DataBind.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using MAClient.VELNENORClient;
using CydaNia.Data.AdminTypes;
using CydaNia.Data.AdminTypes.Report;
using CydaNia.Data.ClientTypes;
using CydaNia.Data.ClientTypes.Audit;
using CydaNia.Diagnostics;
using CydaNia.Localization.ImageFactory;
using CydaNia.PolicyServer.Common.Reports;


namespace CydaNia.Client.Admin.Common.Controls
{
    public class AuditLogDisplayGrid : UserControl
    {
        /// <summary>
        /// Rows per page. DataBind requests one more than this to learn whether a further page
        /// exists.
        /// </summary>
        private const int PageSize = 100;
        private AdminClient client;
        private DataGridView auditLogDataGridView;
        private Button nextButton;
        private Button prevButton;
        private Button filterButton;
        private Button refreshButton;
        private Label statusLabel;
        private IContainer components;
        private Button printButton;
        /// <summary>
        /// Zero-based page number. The fetch offset is currentPage * PageSize, so page 3 starts at
        /// record 300.
        /// </summary>
        private int currentPage;
        private BindingSource bindingSource1;
        private Panel NaviPanel;
        

        /// <summary>
        /// Created on the first filter click and reused afterwards, so the dialog keeps the entries
        /// from its previous use.
        /// </summary>
        private SearchForm MySearchForm;

        public CydaNia.Data.AdminTypes.QueryFilter.AuditLogQueryFilter Filter;
        /// <summary>
        /// Records of the page on screen, in the order the client returned them. Each grid row's
        /// Index cell holds that row's position in this list.
        /// </summary>
        private List<ClientLogRecord> _logRecords;
        private DataGridViewTextBoxColumn AgentName;
        private DataGridViewTextBoxColumn UserID;
        private DataGridViewTextBoxColumn UserDisplayName;
        private DataGridViewTextBoxColumn DeviceName;
        private DataGridViewTextBoxColumn MessageID;
        private DataGridViewTextBoxColumn MessageDisplayText;
        private DataGridViewTextBoxColumn SeverityDisplayText;
        private DataGridViewTextBoxColumn EventDateTime;
        private DataGridViewTextBoxColumn ConnectionAddress;
        private DataGridViewTextBoxColumn ServerDeviceID;
        private DataGridViewTextBoxColumn ServerName;
        private DataGridViewTextBoxColumn ServerAddress;
        private DataGridViewTextBoxColumn EnterpriseName;
        private DataGridViewTextBoxColumn GroupName;
        private DataGridViewTextBoxColumn UserType;
        private DataGridViewTextBoxColumn DeviceID;
        private DataGridViewTextBoxColumn DeviceType;
        private DataGridViewTextBoxColumn AdminUserID;
        private DataGridViewTextBoxColumn CategoryID;
        private DataGridViewTextBoxColumn CategoryDisplayText;
        private DataGridViewTextBoxColumn SeverityID;
        private DataGridViewTextBoxColumn AdditionalData;
        /// <summary>
        /// Hidden key column that maps a grid row back to its entry in _logRecords, independent of
        /// the grid's sort order.
        /// </summary>
        private DataGridViewTextBoxColumn Index;

        public AuditLogDisplayGrid()
        {
            InitializeComponent();          
        }

        /// <summary>
        /// Must be set before DataBind can fetch anything. While it is null, DataBind leaves the
        /// grid empty and disables refresh and paging.
        /// </summary>
        public AdminClient Client
        {
            get { return client; }
            set { client = value; }
        }

        protected override void OnParentVisibleChanged(EventArgs e)
        {
            base.OnParentVisibleChanged(e);
            // Sizes the grid to fill the parent above the navigation panel by subtracting the
            // panel's height and its top and bottom margins from the parent's height.
            auditLogDataGridView.Height = auditLogDataGridView.Parent.Size.Height - NaviPanel.Size.Height - NaviPanel.Margin.Top - NaviPanel.Margin.Bottom;
        }

        /// <summary>
        /// Produces a string of "&amp;name=operator:value" pairs, one for each filter that is set,
        /// and treats an empty text value as unset. A device name filter plus a start date, for
        /// example, yields "&amp;devicename=op:value&amp;startdate=8:encoded". Any exception is
        /// logged and an empty string is returned, so the fetch then runs without text or date
        /// filters.
        /// </summary>
        private string BuildSearchString()
        {
            string searchString = "";
            try
            {
                if (Filter.DeviceNameFilter != null && Filter.DeviceNameFilter.FilterSimpleValue.Length > 0)
                {
                    searchString += String.Format("&devicename={0}:{1}", Filter.DeviceNameFilter.FilterOperator, Filter.DeviceNameFilter.FilterSimpleValue);
                }

                if (Filter.DeviceIDFilter != null && Filter.DeviceIDFilter.FilterSimpleValue.Length > 0)
                {
                    searchString += String.Format("&deviceid={0}:{1}", Filter.DeviceIDFilter.FilterOperator, Filter.DeviceIDFilter.FilterSimpleValue);
                }
                if (Filter.UserIdFilter != null && Filter.UserIdFilter.FilterSimpleValue.Length > 0)
                {
                    searchString += String.Format("&userid={0}:{1}", Filter.UserIdFilter.FilterOperator, Filter.UserIdFilter.FilterSimpleValue);
                }
                if (Filter.UserDisplayNameFilter != null && Filter.UserDisplayNameFilter.FilterSimpleValue.Length > 0)
                {
                    searchString += String.Format("&userdisplayname={0}:{1}", Filter.UserDisplayNameFilter.FilterOperator, Filter.UserDisplayNameFilter.FilterSimpleValue);
                }
                if (Filter.MessageIdFilter != null && Filter.MessageIdFilter.FilterSimpleValue.Length > 0)
                {
                    searchString += String.Format("&messageid={0}:{1}", Filter.MessageIdFilter.FilterOperator, Filter.MessageIdFilter.FilterSimpleValue);
                }
                // DateTime.MinValue marks an unset date. A set date is sent as its "u" universal
                // sortable text, UTF-8 encoded and then Base64 encoded, with a fixed operator code
                // instead of one taken from the filter.
                if(Filter.StartDate != DateTime.MinValue)
                {
                    searchString += String.Format("&startdate={0}:{1}", 8, Convert.ToBase64String(Encoding.UTF8.GetBytes(Filter.StartDate.ToString("u"))));
                }
                if (Filter.EndDate != DateTime.MinValue)
                {
                    searchString += String.Format("&enddate={0}:{1}", 1, Convert.ToBase64String(Encoding.UTF8.GetBytes(Filter.EndDate.ToString("u"))));
                }
                
            }
            catch (Exception e)
            {
                Logging.Post(TraceCategory.ConfigError, e);
                return "";
            }

            return searchString;
        }

        public void DataBind()
        {
            bindingSource1.DataSource = null;

            if (client != null)
            {
                string filter = BuildSearchString();

                // Asks for PageSize + 1 records starting at the current page's offset. For page 0
                // that is up to 101 records from offset 0.
                _logRecords = client.GetFilteredLogs(filter, Filter.GroupIndex, currentPage * PageSize, PageSize + 1);

                if (_logRecords == null || _logRecords.Count == 0)
                {
                    auditLogDataGridView.Rows.Clear();
                    // An empty or null result clears the grid but leaves Prev and Next in whatever
                    // state they last had.
                    statusLabel.Text = NonBrandedResources.AuditLogDisplayGrid_DataBindNoRecordsToDisplay;
                }
                else
                {
                    // A 101st record proves that another page exists. It enables Next and is then
                    // removed, so at most 100 rows are shown.
                    bool moreRecords = (_logRecords.Count > PageSize);
                    prevButton.Enabled = (currentPage > 0);
                    nextButton.Enabled = moreRecords;

                    if (moreRecords)
                    {
                        _logRecords.RemoveAt(PageSize);
                    }
                    auditLogDataGridView.Rows.Clear();
                    int index = 0;
                    foreach (ClientLogRecord record in _logRecords)
                    {
                        // Only records with a positive additional-data ID get formatted text,
                        // built from the resource table and the record's substitutions. Other
                        // records keep the value they arrived with.
                        if (record.AdditionalDataId > 0)
                        {
                            record.AdditionalDataDisplay =
                                MaFormat.FormatEnum<AuditAdditionalDataId>(
                                    ServerSharedResources.ResourceManager, (AuditAdditionalDataId)record.AdditionalDataId,
                                    record.AdditionalDataSubstitutions);
                        }
                        // Values fill the first nine columns in order, so the severity column
                        // receives the raw SeverityID. The timestamp is parsed and shown in the
                        // current culture's default format. Rows.Add returns the new row's index,
                        // which is used to set its Index cell.
                        int currentRow = auditLogDataGridView.Rows.Add(
                                    record.ModuleName,
                                    record.UserID,
                                    record.UserDisplayName,
                                    record.DeviceName,
                                    record.MessageID,
                                    record.MessageDisplayText,
                                    record.SeverityID,
                                    DateTime.Parse(record.TimeStamp).ToString(),
                                    record.ConnectionAddress
                                    );
                        // Stores the list position so that the double-click and formatting
                        // handlers can find this row's record after the grid is sorted.
                        auditLogDataGridView.Rows[currentRow].Cells["Index"].Value = index;
                        index++;
                    }

                    // Counts records up to the end of this page. For example, page 2 with 100
                    // records shows 300 plus the "more" indicator. The indicator appears only when
                    // another page exists.
                    statusLabel.Text = string.Format(NonBrandedResources.AuditLogDisplayGrid_DataBind_NRecordsToDisplay, currentPage * PageSize + _logRecords.Count, moreRecords ? NonBrandedResources.AuditLogDisplayGrid_DataBind_MoreRecordsAvailableIndicator : string.Empty);
                }
            }

            // With no client, refresh, Prev and Next are all disabled. Otherwise Prev and Next
            // keep the state set earlier.
            refreshButton.Enabled = client != null;
            prevButton.Enabled = (client != null) && prevButton.Enabled;
            nextButton.Enabled = (client != null) && nextButton.Enabled;
        }

        private void printButton_Click(object sender, EventArgs args)
        {
            DisplayReport();
        }

        /// <summary>
        /// Paging returns to the first page and the grid reloads whether the dialog is confirmed or
        /// canceled. Only a confirmed dialog replaces Filter.
        /// </summary>
        private void filterButton_Click(object sender, EventArgs args)
        {
            if (MySearchForm == null)
            {
                MySearchForm = new SearchForm(Filter);
            }
            MySearchForm.ShowDialog(this);
            if (!MySearchForm.canceled)
            {
                Filter = MySearchForm.Filter;
            }

            currentPage = 0;
            DataBind();
        }

        private void refreshButton_Click(object sender, EventArgs args)
        {
            DataBind();
        }

        private void prevButton_Click(object sender, EventArgs args)
        {
            // DataBind enables Prev only for pages above zero and enables Next only when the extra
            // record came back.
            currentPage--;
            DataBind();
        }

        private void nextButton_Click(object sender, EventArgs args)
        {
            currentPage++;
            DataBind();
        }

        /// <summary>
        /// Opens the detail dialog for the first selected row. The record is found through the
        /// row's Index cell, so sorting the grid does not change which record opens.
        /// </summary>
        private void auditLogDataGridView_DoubleClick(object sender, EventArgs args)
        {
            if (auditLogDataGridView.SelectedRows.Count == 0)
            {
                return;
            }
            DataGridViewRow selectedRow = auditLogDataGridView.SelectedRows[0];
            if (selectedRow != null)
            {
                int index = (int) selectedRow.Cells["Index"].Value;
                using (LogRecordForm logForm = new LogRecordForm(_logRecords[index]))
                {
                    logForm.ShowDialog();
                }

            }
        }

        /// <summary>
        /// Colors only the severity column. The severity comes from the record's SeverityID text,
        /// parsed as an AuditSeverity number.
        /// </summary>
        private void auditLogDataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs args)
        {
            try
            {
                if (args.ColumnIndex == auditLogDataGridView.Columns.IndexOf(auditLogDataGridView.Columns["SeverityDisplayText"]))
                {
                    Color backcolor = args.CellStyle.BackColor;
                    // The row's Index cell gives the record's position in _logRecords, which
                    // sorting the grid does not change.
                    args.CellStyle.BackColor = GetSeverityBackColor((AuditSeverity)int.Parse(_logRecords[(int)auditLogDataGridView.Rows[args.RowIndex].Cells["Index"].Value].SeverityID), backcolor);
                    // A changed background means one of the four colored severities matched, so
                    // the text becomes white for contrast. Other severities keep the row's own
                    // colors.
                    if (args.CellStyle.BackColor != backcolor)
                    {
                        args.CellStyle.ForeColor = Color.White;
                    }
                }
            }
            catch(Exception e)
            {
                // Exceptions, such as one from a non-numeric SeverityID, are logged and swallowed
                // so that painting of the other cells continues.
                Logging.Post(TraceCategory.ConfigError, e);
            }
        }

        /// <summary>
        /// Shows a modal report built from the current page's records only. When the report viewer
        /// is unavailable, a warning appears instead. Any error is logged.
        /// </summary>
        private void DisplayReport()
        {
            try
            {
                if (!ReportOutput.IsReportViewerAvailable())
                {
                    MessageBox.Show(NonBrandedResources.ReportViewerUnavailable,
                        BrandedResources.PolicyServerWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                using (RunReportForm logreportForm = new RunReportForm(new ReportDefinition(ReportVersion.V1, ReportTag.LogCsi, ReportCategory.LogMonitoring), CreateDataSetForReport()))
                {
                    logreportForm.ShowDialog();
                }
            }
            catch (Exception e)
            {
                Logging.Post(TraceCategory.ConfigError, e);
            }
        }

        /// <summary>
        /// Copies _logRecords into a single-table DataSet and converts each severity ID to
        /// localized text along the way.
        /// </summary>
        private DataSet CreateDataSetForReport()
        {
            DataSet dataSet = new DataSet("CydaNiaLogDataSet_LogFactsDisplayView");
            dataSet.Tables.Add();
            dataSet.Tables[0].Columns.Add("LogIndex", typeof(int));
            dataSet.Tables[0].Columns.Add("UserID", typeof(string));
            dataSet.Tables[0].Columns.Add("UserDisplayName", typeof(string));
            dataSet.Tables[0].Columns.Add("DeviceID", typeof(string));
            dataSet.Tables[0].Columns.Add("DeviceName", typeof(string));
            dataSet.Tables[0].Columns.Add("DeviceType", typeof(string));
            dataSet.Tables[0].Columns.Add("DeviceIPAddress", typeof(string));
            dataSet.Tables[0].Columns.Add("GroupName", typeof(string));
            dataSet.Tables[0].Columns.Add("MessageID", typeof(string));
            dataSet.Tables[0].Columns.Add("MessageDisplayText", typeof(string));
            dataSet.Tables[0].Columns.Add("SeverityDisplayText", typeof(string));
            dataSet.Tables[0].Columns.Add("EventDateTime", typeof(DateTime));
            dataSet.Tables[0].Columns.Add("ModuleName", typeof(string));
            dataSet.Tables[0].Columns.Add("AdditionalData", typeof(string));

            foreach (ClientLogRecord record in _logRecords)
            {
                string displaySeverity;
                switch ((AuditSeverity)int.Parse(record.SeverityID))
                {
                    case AuditSeverity.NotRecorded:
                        displaySeverity = ServerSharedResources.AuditSeverityNotRecorded;
                        break;
                    case AuditSeverity.Critical:
                        displaySeverity = ServerSharedResources.AuditSeverityCritical;
                        break;
                    case AuditSeverity.High:
                        displaySeverity = ServerSharedResources.AuditSeverityHigh;
                        break;
                    case AuditSeverity.Medium:
                        displaySeverity = ServerSharedResources.AuditSeverityMedium;
                        break;
                    case AuditSeverity.Low:
                        displaySeverity = ServerSharedResources.AuditSeverityLow;
                        break;
                    // Any severity not named above is shown as log-only.
                    default:
                        displaySeverity = ServerSharedResources.AuditSeverityLogOnly;
                        break;
                }

                dataSet.Tables[0].Rows.Add(
                    record.AuditLogIndex, record.UserID, record.UserDisplayName,
                    record.DeviceID, record.DeviceName, record.DeviceTypeDisplay, record.ConnectionAddress,
                    record.GroupName, record.MessageID, record.MessageDisplayText, displaySeverity, record.TimeStamp,
                    record.ModuleName, record.AdditionalDataDisplay
                    );
            }

            // Marks every added row as unchanged before the dataset is handed to the report.
            dataSet.AcceptChanges();

            return dataSet;
        }

        /// <summary>
        /// Critical and High are both red, Medium is coral and Low is pink. Any other severity
        /// returns defaultColor, which keeps the cell's current background, such as the gray of
        /// alternating rows.
        /// </summary>
        private static Color GetSeverityBackColor(AuditSeverity severity, Color defaultColor)
        {
            switch (severity)
            {
                case AuditSeverity.Critical:
                    return Color.Red;
                case AuditSeverity.High:
                    return Color.Red;
                case AuditSeverity.Medium:
                    return Color.Coral;
                case AuditSeverity.Low:
                    return Color.Pink;
                default:
                    return defaultColor;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
                
            // components owns bindingSource1, so disposing it also releases that binding source.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AuditLogDisplayGrid));
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            this.auditLogDataGridView = new System.Windows.Forms.DataGridView();
            this.nextButton = new System.Windows.Forms.Button();
            this.prevButton = new System.Windows.Forms.Button();
            this.filterButton = new System.Windows.Forms.Button();
            this.refreshButton = new System.Windows.Forms.Button();
            this.statusLabel = new System.Windows.Forms.Label();
            this.printButton = new System.Windows.Forms.Button();
            this.bindingSource1 = new System.Windows.Forms.BindingSource(this.components);
            this.NaviPanel = new System.Windows.Forms.Panel();
            this.AgentName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UserID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UserDisplayName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DeviceName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MessageID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MessageDisplayText = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SeverityDisplayText = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.EventDateTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ConnectionAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ServerDeviceID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ServerName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ServerAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.EnterpriseName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.GroupName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UserType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DeviceID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DeviceType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AdminUserID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CategoryID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CategoryDisplayText = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SeverityID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AdditionalData = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Index = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.auditLogDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
            this.NaviPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // auditLogDataGridView
            // 
            this.auditLogDataGridView.AllowUserToAddRows = false;
            this.auditLogDataGridView.AllowUserToDeleteRows = false;
            this.auditLogDataGridView.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.LightGray;
            this.auditLogDataGridView.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.auditLogDataGridView, "auditLogDataGridView");
            this.auditLogDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.auditLogDataGridView.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            this.auditLogDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.auditLogDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.AgentName,
            this.UserID,
            this.UserDisplayName,
            this.DeviceName,
            this.MessageID,
            this.MessageDisplayText,
            this.SeverityDisplayText,
            this.EventDateTime,
            this.ConnectionAddress,
            this.ServerDeviceID,
            this.ServerName,
            this.ServerAddress,
            this.EnterpriseName,
            this.GroupName,
            this.UserType,
            this.DeviceID,
            this.DeviceType,
            this.AdminUserID,
            this.CategoryID,
            this.CategoryDisplayText,
            this.SeverityID,
            this.AdditionalData,
            this.Index});
            this.auditLogDataGridView.Name = "auditLogDataGridView";
            this.auditLogDataGridView.RowHeadersVisible = false;
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.DarkBlue;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.LightBlue;
            this.auditLogDataGridView.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.auditLogDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.auditLogDataGridView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.auditLogDataGridView_CellFormatting);
            this.auditLogDataGridView.DoubleClick += new System.EventHandler(this.auditLogDataGridView_DoubleClick);
            // 
            // nextButton
            // 
            resources.ApplyResources(this.nextButton, "nextButton");
            this.nextButton.Name = "nextButton";
            this.nextButton.UseVisualStyleBackColor = true;
            this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
            // 
            // prevButton
            // 
            resources.ApplyResources(this.prevButton, "prevButton");
            this.prevButton.Name = "prevButton";
            this.prevButton.UseVisualStyleBackColor = true;
            this.prevButton.Click += new System.EventHandler(this.prevButton_Click);
            // 
            // filterButton
            // 
            resources.ApplyResources(this.filterButton, "filterButton");
            this.filterButton.Name = "filterButton";
            this.filterButton.UseVisualStyleBackColor = true;
            this.filterButton.Click += new System.EventHandler(this.filterButton_Click);
            // 
            // refreshButton
            // 
            resources.ApplyResources(this.refreshButton, "refreshButton");
            this.refreshButton.Name = "refreshButton";
            this.refreshButton.UseVisualStyleBackColor = true;
            this.refreshButton.Click += new System.EventHandler(this.refreshButton_Click);
            // 
            // statusLabel
            // 
            resources.ApplyResources(this.statusLabel, "statusLabel");
            this.statusLabel.Name = "statusLabel";
            // 
            // printButton
            // 
            resources.ApplyResources(this.printButton, "printButton");
            this.printButton.Name = "printButton";
            this.printButton.UseVisualStyleBackColor = true;
            this.printButton.Click += new System.EventHandler(this.printButton_Click);
            // 
            // NaviPanel
            // 
            this.NaviPanel.Controls.Add(this.printButton);
            this.NaviPanel.Controls.Add(this.statusLabel);
            this.NaviPanel.Controls.Add(this.filterButton);
            this.NaviPanel.Controls.Add(this.nextButton);
            this.NaviPanel.Controls.Add(this.prevButton);
            this.NaviPanel.Controls.Add(this.refreshButton);
            resources.ApplyResources(this.NaviPanel, "NaviPanel");
            this.NaviPanel.Name = "NaviPanel";
            // 
            // AgentName
            // 
            this.AgentName.DataPropertyName = "AgentName";
            this.AgentName.FillWeight = 99.2F;
            resources.ApplyResources(this.AgentName, "AgentName");
            this.AgentName.Name = "AgentName";
            this.AgentName.ReadOnly = true;
            // 
            // UserID
            // 
            this.UserID.DataPropertyName = "UserID";
            this.UserID.FillWeight = 98.4365F;
            resources.ApplyResources(this.UserID, "UserID");
            this.UserID.Name = "UserID";
            this.UserID.ReadOnly = true;
            // 
            // UserDisplayName
            // 
            this.UserDisplayName.DataPropertyName = "UserDisplayName";
            this.UserDisplayName.FillWeight = 99.21932F;
            resources.ApplyResources(this.UserDisplayName, "UserDisplayName");
            this.UserDisplayName.Name = "UserDisplayName";
            this.UserDisplayName.ReadOnly = true;
            // 
            // DeviceName
            // 
            this.DeviceName.DataPropertyName = "DeviceName";
            this.DeviceName.FillWeight = 101.672F;
            resources.ApplyResources(this.DeviceName, "DeviceName");
            this.DeviceName.Name = "DeviceName";
            this.DeviceName.ReadOnly = true;
            // 
            // MessageID
            // 
            this.MessageID.DataPropertyName = "MessageID";
            this.MessageID.FillWeight = 99.18858F;
            resources.ApplyResources(this.MessageID, "MessageID");
            this.MessageID.Name = "MessageID";
            this.MessageID.ReadOnly = true;
            // 
            // MessageDisplayText
            // 
            this.MessageDisplayText.DataPropertyName = "MessageDisplayText";
            this.MessageDisplayText.FillWeight = 100.0252F;
            resources.ApplyResources(this.MessageDisplayText, "MessageDisplayText");
            this.MessageDisplayText.Name = "MessageDisplayText";
            this.MessageDisplayText.ReadOnly = true;
            // 
            // SeverityDisplayText
            // 
            this.SeverityDisplayText.DataPropertyName = "SeverityDisplayText";
            this.SeverityDisplayText.FillWeight = 101.569F;
            resources.ApplyResources(this.SeverityDisplayText, "SeverityDisplayText");
            this.SeverityDisplayText.Name = "SeverityDisplayText";
            this.SeverityDisplayText.ReadOnly = true;
            // 
            // EventDateTime
            // 
            this.EventDateTime.DataPropertyName = "EventDateTime";
            this.EventDateTime.FillWeight = 99.88293F;
            resources.ApplyResources(this.EventDateTime, "EventDateTime");
            this.EventDateTime.Name = "EventDateTime";
            this.EventDateTime.ReadOnly = true;
            // 
            // ConnectionAddress
            // 
            this.ConnectionAddress.DataPropertyName = "ConnectionAddress";
            this.ConnectionAddress.FillWeight = 100.8065F;
            resources.ApplyResources(this.ConnectionAddress, "ConnectionAddress");
            this.ConnectionAddress.Name = "ConnectionAddress";
            this.ConnectionAddress.ReadOnly = true;
            // 
            // ServerDeviceID
            // 
            this.ServerDeviceID.DataPropertyName = "ServerDeviceID";
            resources.ApplyResources(this.ServerDeviceID, "ServerDeviceID");
            this.ServerDeviceID.Name = "ServerDeviceID";
            // 
            // ServerName
            // 
            this.ServerName.DataPropertyName = "ServerName";
            resources.ApplyResources(this.ServerName, "ServerName");
            this.ServerName.Name = "ServerName";
            // 
            // ServerAddress
            // 
            this.ServerAddress.DataPropertyName = "ServerAddress";
            resources.ApplyResources(this.ServerAddress, "ServerAddress");
            this.ServerAddress.Name = "ServerAddress";
            // 
            // EnterpriseName
            // 
            this.EnterpriseName.DataPropertyName = "EnterpriseName";
            resources.ApplyResources(this.EnterpriseName, "EnterpriseName");
            this.EnterpriseName.Name = "EnterpriseName";
            // 
            // GroupName
            // 
            this.GroupName.DataPropertyName = "GroupName";
            resources.ApplyResources(this.GroupName, "GroupName");
            this.GroupName.Name = "GroupName";
            // 
            // UserType
            // 
            this.UserType.DataPropertyName = "UserType";
            resources.ApplyResources(this.UserType, "UserType");
            this.UserType.Name = "UserType";
            // 
            // DeviceID
            // 
            this.DeviceID.DataPropertyName = "DeviceID";
            resources.ApplyResources(this.DeviceID, "DeviceID");
            this.DeviceID.Name = "DeviceID";
            // 
            // DeviceType
            // 
            this.DeviceType.DataPropertyName = "DeviceType";
            resources.ApplyResources(this.DeviceType, "DeviceType");
            this.DeviceType.Name = "DeviceType";
            // 
            // AdminUserID
            // 
            this.AdminUserID.DataPropertyName = "AdminUserID";
            resources.ApplyResources(this.AdminUserID, "AdminUserID");
            this.AdminUserID.Name = "AdminUserID";
            // 
            // CategoryID
            // 
            this.CategoryID.DataPropertyName = "CategoryID";
            resources.ApplyResources(this.CategoryID, "CategoryID");
            this.CategoryID.Name = "CategoryID";
            // 
            // CategoryDisplayText
            // 
            this.CategoryDisplayText.DataPropertyName = "CategoryDisplayText";
            resources.ApplyResources(this.CategoryDisplayText, "CategoryDisplayText");
            this.CategoryDisplayText.Name = "CategoryDisplayText";
            // 
            // SeverityID
            // 
            this.SeverityID.DataPropertyName = "SeverityID";
            resources.ApplyResources(this.SeverityID, "SeverityID");
            this.SeverityID.Name = "SeverityID";
            // 
            // AdditionalData
            // 
            this.AdditionalData.DataPropertyName = "AdditionalData";
            resources.ApplyResources(this.AdditionalData, "AdditionalData");
            this.AdditionalData.Name = "AdditionalData";
            // 
            // Index
            // 
            this.Index.DataPropertyName = "Index";
            resources.ApplyResources(this.Index, "Index");
            this.Index.Name = "Index";
            this.Index.ReadOnly = true;
            // 
            // AuditLogDisplayGrid
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.NaviPanel);
            this.Controls.Add(this.auditLogDataGridView);
            this.Name = "AuditLogDisplayGrid";
            ((System.ComponentModel.ISupportInitialize)(this.auditLogDataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
            this.NaviPanel.ResumeLayout(false);
            this.NaviPanel.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
