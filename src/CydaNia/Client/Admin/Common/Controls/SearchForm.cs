/*
 * A dialog for editing an audit log query: five text terms, each an operator list plus a value
 * box, and two optional date bounds. The constructor lays out the rows, then copies any existing
 * filter into them. When the form closes with OK, FormClosed builds a fresh filter from every
 * control and carries over the old GroupIndex. DateTime.MinValue marks an unset date in both
 * directions, and each operator list's positions match the Operators array.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CydaNia.Data.AdminTypes.QueryFilter;

namespace CydaNia.Client.Admin.Common.Controls
{
    /// <summary>
    /// Edits the audit log filter: each text term with its operator, and an optional date range.
    /// OK gives a new Filter; any other close sets canceled and leaves Filter as it was.
    /// </summary>
    public class SearchForm : Form
    {
        /// <summary>The operators offered for a text term, in the order of the operator lists.</summary>
        private static readonly int[] Operators = { QueryFilterItem.Equal, QueryFilterItem.Contains };

        /// <summary>
        /// Set when the form closes: true for any result but OK, including the window's close box;
        /// it has meaning only after closing.
        /// </summary>
        public bool canceled;
        private TableLayoutPanel table;
        private ComboBox deviceNameOperator;
        private TextBox deviceNameText;
        private ComboBox deviceIDOperator;
        private TextBox deviceIDText;
        private ComboBox userIdOperator;
        private TextBox userIdText;
        private ComboBox userDisplayNameOperator;
        private TextBox userDisplayNameText;
        private ComboBox messageIdOperator;
        private TextBox messageIdText;
        private DateTimePicker startDatePicker;
        private DateTimePicker endDatePicker;
        private Button okButton;
        private Button cancelButton;

        /// <summary>
        /// A null filter leaves every control at its defaults (first operator, empty text, dates
        /// unchecked), and Filter stays null until OK.
        /// </summary>
        public SearchForm(AuditLogQueryFilter filter)
        {
            InitializeComponent();
            Filter = filter;
            if (filter != null)
            {
                ShowTerm(filter.DeviceNameFilter, deviceNameOperator, deviceNameText);
                ShowTerm(filter.DeviceIDFilter, deviceIDOperator, deviceIDText);
                ShowTerm(filter.UserIdFilter, userIdOperator, userIdText);
                ShowTerm(filter.UserDisplayNameFilter, userDisplayNameOperator, userDisplayNameText);
                ShowTerm(filter.MessageIdFilter, messageIdOperator, messageIdText);
                ShowDate(filter.StartDate, startDatePicker);
                ShowDate(filter.EndDate, endDatePicker);
            }
        }

        public AuditLogQueryFilter Filter { get; private set; }

        private static void ShowTerm(QueryFilterItem item, ComboBox op, TextBox text)
        {
            if (item != null)
            {
                // Maps the stored operator to its position in the list, which AddTerm filled in
                // Operators' order; for example, Contains gives index 1.
                op.SelectedIndex = Array.IndexOf(Operators, item.FilterOperator);
                text.Text = item.FilterSimpleValue;
            }
        }

        private static void ShowDate(DateTime date, DateTimePicker picker)
        {
            // MinValue means no date, so the check box is cleared and Value is left alone, since
            // MinValue lies below DateTimePicker's minimum date.
            picker.Checked = date != DateTime.MinValue;
            if (picker.Checked)
            {
                picker.Value = date;
            }
        }

        private static QueryFilterItem ReadTerm(ComboBox op, TextBox text)
        {
            // Builds a term even when the text is empty, so the new filter always holds all five
            // items; for example, index 1 with text "abc" gives Contains with "abc".
            return new QueryFilterItem { FilterOperator = Operators[op.SelectedIndex], FilterSimpleValue = text.Text };
        }

        private static DateTime ReadDate(DateTimePicker picker)
        {
            // An unchecked picker gives MinValue, the same no-date mark that ShowDate reads.
            return picker.Checked ? picker.Value : DateTime.MinValue;
        }

        private void SearchForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs on every close; DialogResult is OK only when okButton, which Enter also
            // presses, closed the form.
            canceled = DialogResult != DialogResult.OK;
            if (!canceled)
            {
                // The right-hand Filter is still the old filter, because the initializer is
                // evaluated before the assignment. GroupIndex has no control of its own here, so
                // it is carried over, or is null when there was no earlier filter.
                Filter = new AuditLogQueryFilter
                {
                    DeviceNameFilter = ReadTerm(deviceNameOperator, deviceNameText),
                    DeviceIDFilter = ReadTerm(deviceIDOperator, deviceIDText),
                    UserIdFilter = ReadTerm(userIdOperator, userIdText),
                    UserDisplayNameFilter = ReadTerm(userDisplayNameOperator, userDisplayNameText),
                    MessageIdFilter = ReadTerm(messageIdOperator, messageIdText),
                    StartDate = ReadDate(startDatePicker),
                    EndDate = ReadDate(endDatePicker),
                    GroupIndex = Filter == null ? null : Filter.GroupIndex
                };
            }
        }

        /// <summary>
        /// One row of the table: the term's label, its operator list (starting at the first
        /// operator) and its value.
        /// </summary>
        private void AddTerm(ComponentResourceManager resources, ComboBox op, TextBox text, string name)
        {
            // The table has three columns, so the label, operator list and text box added here
            // fill exactly one row, in the order added.
            AddLabel(resources, name);
            op.Name = name + "Operator";
            op.DropDownStyle = ComboBoxStyle.DropDownList;
            // Item order must match Operators, because the selected index is used directly as an
            // index into that array.
            op.Items.AddRange(new object[] { resources.GetString("Operator.Equal"), resources.GetString("Operator.Contains") });
            // Starts at Equal, so an untouched term reads back as Equal with empty text.
            op.SelectedIndex = 0;
            text.Name = name + "Text";
            text.Width = 200;
            this.table.Controls.Add(op);
            this.table.Controls.Add(text);
        }

        private void AddLabel(ComponentResourceManager resources, string name)
        {
            Label label = new Label();
            // The resource entry named name + "Label" supplies the label's text and other
            // properties.
            resources.ApplyResources(label, name + "Label");
            label.AutoSize = true;
            label.Name = name + "Label";
            this.table.Controls.Add(label);
        }

        private void AddDate(ComponentResourceManager resources, DateTimePicker picker, string name)
        {
            AddLabel(resources, name);
            picker.Name = name + "Picker";
            picker.Format = DateTimePickerFormat.Custom;
            picker.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            // The check box is the only way to leave the date unset; unchecked reads back as
            // MinValue.
            picker.ShowCheckBox = true;
            picker.Checked = false;
            this.table.Controls.Add(picker);
            // The picker spans the operator and value columns, so each date row also fills all
            // three columns.
            this.table.SetColumnSpan(picker, 2);
        }

        /// <summary>
        /// The terms fill rows 0 to 4 and the dates rows 5 and 6, which is why the buttons go
        /// explicitly to row 7, columns 1 and 2.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SearchForm));
            this.table = new TableLayoutPanel();
            this.deviceNameOperator = new ComboBox();
            this.deviceNameText = new TextBox();
            this.deviceIDOperator = new ComboBox();
            this.deviceIDText = new TextBox();
            this.userIdOperator = new ComboBox();
            this.userIdText = new TextBox();
            this.userDisplayNameOperator = new ComboBox();
            this.userDisplayNameText = new TextBox();
            this.messageIdOperator = new ComboBox();
            this.messageIdText = new TextBox();
            this.startDatePicker = new DateTimePicker();
            this.endDatePicker = new DateTimePicker();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.table.SuspendLayout();
            this.SuspendLayout();
            // 
            // table
            // 
            this.table.AutoSize = true;
            this.table.ColumnCount = 3;
            this.table.Dock = DockStyle.Fill;
            this.table.Name = "table";
            AddTerm(resources, this.deviceNameOperator, this.deviceNameText, "deviceName");
            AddTerm(resources, this.deviceIDOperator, this.deviceIDText, "deviceID");
            AddTerm(resources, this.userIdOperator, this.userIdText, "userId");
            AddTerm(resources, this.userDisplayNameOperator, this.userDisplayNameText, "userDisplayName");
            AddTerm(resources, this.messageIdOperator, this.messageIdText, "messageId");
            AddDate(resources, this.startDatePicker, "startDate");
            AddDate(resources, this.endDatePicker, "endDate");
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Name = "okButton";
            this.table.Controls.Add(this.okButton, 1, 7);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.table.Controls.Add(this.cancelButton, 2, 7);
            // 
            // SearchForm
            // 
            resources.ApplyResources(this, "$this");
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.table);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SearchForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormClosed += new FormClosedEventHandler(this.SearchForm_FormClosed);
            this.table.ResumeLayout(false);
            this.table.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
