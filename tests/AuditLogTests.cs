/*
 * Exercises the audit log grid end to end. All tests but two build a Log, whose StandIn server
 * holds 150 known events, and bind an AuditLogDisplayGrid on a shown form. They then drive the
 * grid through its named buttons, through SearchForm via Dialogs.Run, and through protected grid
 * methods called by reflection. Expected counts follow from event numbers: device i % 2, user i %
 * 3, message i % 7 + 1 and severity i % 9. Changing the Log constructor therefore changes nearly
 * every expectation. The last test prints again in a second application domain whose folder lacks
 * the viewer's processing assembly, to reach the warning path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CydaNia.Client.Admin.Common.Controls;
using CydaNia.Data.AdminTypes;
using CydaNia.Data.AdminTypes.QueryFilter;
using CydaNia.Data.ClientTypes.Audit;
using MAClient.VELNENORClient;
using Xunit;

namespace Tests
{
    public class AuditLogTests
    {
        /// <summary>
        /// Searches the whole control tree under parent by Name. With no match, the [0] throws, so
        /// a renamed control fails the test at this point.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true)[0];

        /// <summary>
        /// Calls a protected On... method by reflection, so the control acts as if the event came
        /// from the user. The overload is matched on the exact runtime type of args, so passing a
        /// type other than the declared one finds no method.
        /// </summary>
        private static void Raise(Control control, string method, EventArgs args) =>
            control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { args.GetType() }, null).Invoke(control, new object[] { args });

        /// <summary>
        /// The stand-in holding 150 events from two devices (event i: device i % 2, user "alice"
        /// when i % 3 == 0, else "bob", message i % 7 + 1, severity i % 9), and a shown grid on it.
        /// </summary>
        private sealed class Log : IDisposable
        {
            /// <summary>
            /// The devices and events live on this server, so they are set up before the grid ever
            /// queries it.
            /// </summary>
            public readonly StandIn StandIn = new StandIn();
            public readonly Form Form = new Form();
            public readonly AuditLogDisplayGrid Grid = new AuditLogDisplayGrid();

            public Log()
            {
                StandIn.Server.Devices["dev-a"] = "Alpha-PC";
                StandIn.Server.Devices["dev-b"] = "Beta-PC";
                AdminClient[] clients = { Client("dev-a"), Client("dev-b") };
                // Even events go through the dev-a client and odd ones through dev-b, so each
                // device holds 75. Alice gets the 50 events with i % 3 == 0, and message 7 gets
                // the 21 with i % 7 == 6.
                for (int i = 0; i < 150; i++)
                    clients[i % 2].LogEvent(i % 3 == 0 ? "alice" : "bob", (AuditMessage)(i % 7 + 1), AuditCategory.General, (AuditSeverity)(i % 9));
                // The grid queries through the dev-a client, yet the paging test expects all 150
                // events, so its query is not limited to that client's device.
                Grid.Client = clients[0];
                Grid.Filter = new AuditLogQueryFilter();
                Form.Controls.Add(Grid);
                // Showing the form makes its buttons visible. PerformClick raises Click only on a
                // control that can be selected, so without Show the helpers below would do
                // nothing.
                Form.Show();
            }

            /// <summary>
            /// Each client logs on to the server as administrator from the given device. The name
            /// "Console" passed here later appears in the record form.
            /// </summary>
            private AdminClient Client(string device) =>
                new AdminClient("Console") { MC = new CydaNia.MAClient(StandIn.Url, "administrator", device, "i", "test", null) };

            /// <summary>
            /// The server's list in logging order, so Events[i] is event i of the constructor's
            /// loop.
            /// </summary>
            public List<ClientLogRecord> Events => StandIn.Server.Events;
            public DataGridView Rows => Find<DataGridView>(Grid, "auditLogDataGridView");
            public string Status => Find<Label>(Grid, "statusLabel").Text;
            /// <summary>
            /// A disabled button also ignores PerformClick, so Click on it changes nothing.
            /// </summary>
            public bool Enabled(string button) => Find<Button>(Grid, button).Enabled;
            public void Click(string button) => Find<Button>(Grid, button).PerformClick();

            /// <summary>Opens SearchForm, lets edit fill it and closes it with the given button.</summary>
            public void Search(Action<Form> edit, string button = "okButton") =>
                Dialogs.Run(() => Click("filterButton"), form => { edit(form); Find<Button>(form, button).PerformClick(); });

            /// <summary>
            /// Disposes the form before the server, the reverse of the order of creation.
            /// </summary>
            public void Dispose()
            {
                Form.Dispose();
                StandIn.Dispose();
            }
        }

        /// <summary>
        /// op is an index into the term's operator list. The cases below show that 0 finds "ALICE"
        /// in all 50 of alice's events, so it ignores case, while 1 finds "ALPHA" within Alpha-PC.
        /// An empty text with op 0 is how the tests clear a term.
        /// </summary>
        private static void SetTerm(Form search, string term, int op, string value)
        {
            Find<ComboBox>(search, term + "Operator").SelectedIndex = op;
            Find<TextBox>(search, term + "Text").Text = value;
        }

        /// <summary>
        /// Of 150 events, the first page holds 100 and its status says more exist. The next page
        /// holds the last 50, starting at event 100, and leaves Next disabled.
        /// </summary>
        [Fact]
        public void ShowsTheLogAHundredRecordsAPage()
        {
            using (Log log = new Log())
            {
                log.Grid.DataBind();
                Assert.Equal(100, log.Rows.Rows.Count);
                Assert.Equal("100 records (more available)", log.Status);
                Assert.True(log.Enabled("nextButton"));
                Assert.False(log.Enabled("prevButton"));

                log.Click("nextButton");
                Assert.Equal(50, log.Rows.Rows.Count);
                Assert.Equal(log.Events[100].MessageID, log.Rows.Rows[0].Cells["MessageID"].Value);
                Assert.Equal("150 records", log.Status);
                Assert.True(log.Enabled("prevButton"));
                Assert.False(log.Enabled("nextButton"));
            }
        }

        [Fact]
        public void SearchFormNarrowsToTheMatchingEventsFromTheFirstPage()
        {
            using (Log log = new Log())
            {
                // Events before 30 are two days old, those from 130 on two days ahead.
                for (int i = 0; i < 150; i++)
                    log.Events[i].TimeStamp = DateTime.Now.AddDays(i < 30 ? -2 : i < 130 ? 0 : 2).ToString("u");
                // The grid is bound and moved to page two first, so the disabled Previous button
                // after the search shows the search went back to page one.
                log.Grid.DataBind();
                log.Click("nextButton");
                // Alice means i % 3 == 0 and message 3 means i % 7 == 2, so matches are i ≡ 9 (mod
                // 21), from 9 to 135. The pickers span one day back to one day ahead, which drops
                // both ends.
                log.Search(form =>
                {
                    SetTerm(form, "userId", 0, "alice");
                    SetTerm(form, "messageId", 0, "3");
                    // Checked is set as well as Value on each picker, to switch the date on as a
                    // search term.
                    foreach (string date in new[] { "startDate", "endDate" })
                    {
                        DateTimePicker picker = Find<DateTimePicker>(form, date + "Picker");
                        picker.Value = DateTime.Now.AddDays(date == "startDate" ? -1 : 1);
                        picker.Checked = true;
                    }
                });
                // 30, 51, 72, 93 and 114; 9 is too old, 135 too new.
                Assert.Equal(5, log.Rows.Rows.Count);
                Assert.All(log.Rows.Rows.Cast<DataGridViewRow>(), row => Assert.Equal("alice3", (string)row.Cells["UserID"].Value + row.Cells["MessageID"].Value));
                Assert.False(log.Enabled("prevButton"));

                // A cancelled search keeps the filter (with "bob" there would be 10 rows).
                log.Search(form => SetTerm(form, "userId", 0, "bob"), "cancelButton");
                // Bob with message 3 inside the date window would be 37, 44, 58, 65, 79, 86, 100,
                // 107, 121 and 128. The grid still showing 5 rows shows the cancelled edit was
                // dropped.
                Assert.Equal(5, log.Rows.Rows.Count);
            }
        }

        [Fact]
        public void EachTextTermAndOperatorNarrowsTheLog()
        {
            using (Log log = new Log())
            {
                // Message 7 gives 21 because i % 7 + 1 == 7 holds for i = 6, 13, ..., 146. Carol
                // matches no event, which leaves the grid empty for the status check after the
                // loop.
                var cases = new[]
                {
                    new { Term = "deviceName", Op = 1, Value = "ALPHA", Count = 75 },
                    new { Term = "deviceID", Op = 0, Value = "dev-b", Count = 75 },
                    new { Term = "userId", Op = 0, Value = "ALICE", Count = 50 },
                    new { Term = "userDisplayName", Op = 1, Value = "lic", Count = 50 },
                    new { Term = "messageId", Op = 0, Value = "7", Count = 21 },
                    new { Term = "userId", Op = 0, Value = "carol", Count = 0 }
                };
                foreach (var c in cases)
                {
                    log.Search(form =>
                    {
                        // The filter keeps its terms between searches, so each case first blanks
                        // every text term with operator 0 and then sets its own. Without this
                        // reset, the previous case's term would still narrow the result.
                        foreach (string term in new[] { "deviceName", "deviceID", "userId", "userDisplayName", "messageId" })
                            SetTerm(form, term, 0, term == c.Term ? c.Value : "");
                        SetTerm(form, c.Term, c.Op, c.Value);
                    });
                    Assert.Equal(c.Count, log.Rows.Rows.Count);
                }
                Assert.Equal("No records to display", log.Status);
            }
        }

        [Fact]
        public void WithoutAClientTheButtonsAreDisabled()
        {
            using (Form form = new Form())
            {
                AuditLogDisplayGrid grid = new AuditLogDisplayGrid();
                form.Controls.Add(grid);
                form.Show();
                // With no Client set the grid has nothing to query, and after DataBind the refresh
                // and both paging buttons must stay disabled.
                grid.DataBind();
                foreach (string button in new[] { "refreshButton", "prevButton", "nextButton" })
                    Assert.False(Find<Button>(grid, button).Enabled);
            }
        }

        [Fact]
        public void SeverityCellsGetTheirColours()
        {
            using (Log log = new Log())
            {
                log.Grid.DataBind();
                DataGridView rows = log.Rows;
                // Indexed by severity 0 to 8: 1 and 2 are red, 3 coral, 4 pink and the rest white.
                // Coloured cells get white text and white cells black.
                Color[] colours = { Color.White, Color.Red, Color.Red, Color.Coral, Color.Pink, Color.White, Color.White, Color.White, Color.White };
                // Event i has severity i % 9; each row keeps its event's colour once the grid is
                // sorted the other way.
                foreach (ListSortDirection order in new[] { ListSortDirection.Ascending, ListSortDirection.Descending })
                {
                    // In the descending pass, row 0 holds the highest Index rather than event 0.
                    // The expected colour is taken from the row's own Index cell, so a colour tied
                    // to row position instead of the record fails here.
                    rows.Sort(rows.Columns["Index"], order);
                    for (int row = 0; row < 9; row++)
                    {
                        foreach (string column in new[] { "SeverityDisplayText", "UserID" })
                        {
                            // The style starts white on black, so any change the handler makes
                            // shows in args.CellStyle. The value passed is null, so the handler
                            // has to look the row up.
                            DataGridViewCellFormattingEventArgs args = new DataGridViewCellFormattingEventArgs(rows.Columns[column].Index, row, null, typeof(string),
                                new DataGridViewCellStyle { BackColor = Color.White, ForeColor = Color.Black });
                            Raise(rows, "OnCellFormatting", args);
                            // UserID is the control column: its cells keep the incoming white
                            // background.
                            Color back = column == "UserID" ? Color.White : colours[(int)rows.Rows[row].Cells["Index"].Value % 9];
                            Assert.Equal(back, args.CellStyle.BackColor);
                            Assert.Equal(back == Color.White ? Color.Black : Color.White, args.CellStyle.ForeColor);
                        }
                    }
                }
            }
        }

        [Fact]
        public void DoubleClickOpensTheRecord()
        {
            using (Log log = new Log())
            {
                log.Grid.DataBind();
                log.Rows.ClearSelection();
                // Row 7 is event 7, logged through dev-b, so its record should name Beta-PC and
                // dev-b. Clearing the selection first leaves it as the only selected row.
                log.Rows.Rows[7].Selected = true;
                List<string> values = null;
                // The grid's protected OnDoubleClick is called directly. Dialogs.Run hands the
                // record form to the callback, which reads column 1 of each field row and then
                // closes the form.
                Dialogs.Run(() => Raise(log.Rows, "OnDoubleClick", EventArgs.Empty), form =>
                {
                    Assert.IsType<LogRecordForm>(form);
                    values = Find<ListView>(form, "fieldsListView").Items.Cast<ListViewItem>().Select(item => item.SubItems[1].Text).ToList();
                    form.Close();
                });
                ClientLogRecord record = log.Events[7];
                // Superset requires the shown values to include all six expected ones; the form
                // may list further fields.
                Assert.Superset(new HashSet<string> { record.TimeStamp, record.MessageID, record.UserID, "Beta-PC", "dev-b", "Console" }, new HashSet<string>(values));
            }
        }

        [Fact]
        public void PrintShowsThePageWithSeverityTextInTheViewer()
        {
            using (Log log = new Log())
            {
                log.Grid.DataBind();
                string title = null;
                List<object> severities = null;
                Dialogs.Run(() => log.Click("printButton"), form =>
                {
                    title = form.Text;
                    // The dialog's first control is the report viewer, whose first control is the
                    // grid that shows the handed-in data.
                    DataGridView view = (DataGridView)form.Controls[0].Controls[0];
                    severities = view.Rows.Cast<DataGridViewRow>().Select(row => row.Cells["SeverityDisplayText"].Value).ToList();
                    form.Close();
                });
                Assert.Equal("Report - Audit Log", title);
                Assert.Equal(100, severities.Count);
                // Events 0 to 9 carry severities 0 to 8 and then 0 again. This shows each
                // severity's text: 5 to 8 all read "Log Only", and 0 reads "Not Recorded" in both
                // first and tenth place.
                Assert.Equal(new object[] { "Not Recorded", "Critical", "High", "Medium", "Low", "Log Only", "Log Only", "Log Only", "Log Only", "Not Recorded" },
                    severities.Take(10));
            }
        }

        [Fact]
        public void PrintWithoutTheViewerWarnsInstead()
        {
            // A copy of the test folder without the viewer's processing part, in its own domain.
            string copy = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(copy);
            // Every file except the Microsoft.ReportViewer.Common assemblies is copied. The
            // viewer's own assembly is present, but the part it needs cannot be found from the
            // copy.
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
                if (!Path.GetFileName(file).StartsWith("Microsoft.ReportViewer.Common."))
                    File.Copy(file, Path.Combine(copy, Path.GetFileName(file)));
            // The new domain resolves assemblies from the copy, not from the test folder.
            AppDomain domain = AppDomain.CreateDomain("NoViewer", null, new AppDomainSetup { ApplicationBase = copy });
            try
            {
                // Printer derives from MarshalByRefObject, so this is a proxy and Print runs
                // inside the new domain; its string array is returned by value.
                Printer printer = (Printer)domain.CreateInstanceAndUnwrap(typeof(Printer).Assembly.FullName, typeof(Printer).FullName);
                Assert.Equal(new[] { "The report viewer is not available." }, printer.Print());
            }
            finally
            {
                // The domain is unloaded before the folder is deleted, because the assemblies it
                // loaded from the copy can hold their files open until then.
                AppDomain.Unload(domain);
                Directory.Delete(copy, true);
            }
        }

        public class Printer : MarshalByRefObject
        {
            /// <summary>
            /// Builds a grid without a client in the current domain, clicks Print, and returns the
            /// texts of the message boxes that Dialogs.Run collected.
            /// </summary>
            public string[] Print()
            {
                using (Form form = new Form())
                {
                    AuditLogDisplayGrid grid = new AuditLogDisplayGrid();
                    form.Controls.Add(grid);
                    form.Show();
                    return Dialogs.Run(() => Find<Button>(grid, "printButton").PerformClick()).ToArray();
                }
            }
        }
    }
}
