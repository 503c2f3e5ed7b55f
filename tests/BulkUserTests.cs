/*
 * Runs BulkUser against a StandIn server. Records come from a file or a string and are sent in
 * batches of 100. Each record the server refuses or the parser rejects becomes a row of
 * ErrorDS.Error. UserCount counts users sent and SucceedCount those accepted. The tests cover the
 * CSV rules (quoted fields, short lines, blank lines, too many fields), the nine-field directory
 * layout with its base64 name, stopping through the progress dialog's Cancel button, deleting, and
 * the MaBulkReport form that shows the error set. Each test makes its own server, so user counts
 * start at zero.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CydaNia.Client.Admin.MABulkReport;
using CydaNia.Data.AdminTypes;
using CydaNia.User;
using CydaNia.Windows.Forms.Bulk;
using MAClient.VELNENORClient;
using Xunit;

namespace Tests
{
    public class BulkUserTests
    {
        /// <summary>
        /// Logs on as administrator and works in enterprise 1; the group is passed to BulkUser
        /// separately.
        /// </summary>
        private static AdminClient Client(StandIn standIn)
        {
            return new AdminClient { MC = new CydaNia.MAClient(standIn.Url, "administrator", "d", "i", "test", null), EnterpriseIndex = 1 };
        }

        /// <summary>
        /// Five comma-separated fields: user ID, first name, last name, a fourth field and an email
        /// address.
        /// </summary>
        private static string Line(int i)
        {
            return "u" + i + ",First" + i + ",Last" + i + ",E" + i + ",u" + i + "@example.com";
        }

        private static List<DataRow> Errors(BulkUser bulk)
        {
            return bulk.ErrorDS.Error.Rows.Cast<DataRow>().ToList();
        }

        [Fact]
        public void AddsAFileInBatchesAndReportsUsersAlreadyThere()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            try
            {
                List<string> lines = Enumerable.Range(0, 250).Select(Line).ToList();
                lines[7] = "u7,\"Smith, Jr\",Last7,E7,u7@example.com";
                lines[9] = "u9,First9";
                lines.Insert(120, "   ");
                string file = Path.Combine(folder, "users.csv");
                File.WriteAllLines(file, lines);
                using (StandIn standIn = new StandIn())
                {
                    // Group 5 passed here becomes each user's GroupIndex, as checked for u9.
                    BulkUser bulk = new BulkUser(Client(standIn), 5, BulkUser.Command.AddUsers);
                    Assert.True(bulk.ParseFile(file));
                    // The run leaves the file closed.
                    new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
                    Assert.Equal(250, bulk.SucceedCount);
                    Assert.Equal(250, bulk.UserCount);
                    Assert.Empty(Errors(bulk));
                    Assert.Equal(250, standIn.Server.Users.Count);
                    User smith = standIn.Server.Users["u7"];
                    Assert.Equal(new[] { "Smith, Jr", "Last7", "u7@example.com" }, new[] { smith.FirstName, smith.LastName, smith.EmailAddress });
                    User shortLine = standIn.Server.Users["u9"];
                    // Missing trailing fields become empty strings, not null.
                    Assert.Equal(new[] { "First9", "", "" }, new[] { shortLine.FirstName, shortLine.LastName, shortLine.EmailAddress });
                    Assert.Equal(5, shortLine.GroupIndex);

                    // The same file as text: every user is already there, and the error rows are
                    // numbered within each batch, so they show batches of 100, 100 and 50.
                    BulkUser again = new BulkUser(Client(standIn), 5, BulkUser.Command.AddUsers);
                    Assert.True(again.ParseString(File.ReadAllText(file)));
                    Assert.Equal(0, again.SucceedCount);
                    Assert.Equal(250, again.UserCount);
                    List<DataRow> errors = Errors(again);
                    Assert.Equal(Enumerable.Range(0, 250).Select(i => "u" + i), errors.Select(r => (string)r["UserID"]));
                    // RecordID counts from 0 within each batch of 100, so 250 duplicates give 0 to
                    // 99, 0 to 99, then 0 to 49.
                    Assert.Equal(Enumerable.Range(0, 100).Concat(Enumerable.Range(0, 100)).Concat(Enumerable.Range(0, 50)).Select(i => i.ToString()),
                        errors.Select(r => (string)r["RecordID"]));
                    Assert.All(errors, r => Assert.Equal("UserAlreadyExists", r["Message"]));
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ReadsTheDirectoryLayoutAndReportsBadRecords()
        {
            using (StandIn standIn = new StandIn())
            {
                AdminClient ac = Client(standIn);
                // In the directory layout the seventh field is a base64 distinguished name,
                // decoded before it is stored. Bob's "not*base64" is rejected as a record error,
                // while the two-field line for cat is accepted.
                string dn = Convert.ToBase64String(Encoding.UTF8.GetBytes("CN=Ann,DC=example,DC=com"));
                BulkUser directory = new BulkUser(ac, 1, BulkUser.Command.AddUsers, true);
                Assert.True(directory.ParseString("ann,Ann,A,1,ann@example.com,oid1," + dn + ",EXAMPLE,example.com\r\n"
                    + "bob,Bob,B,2,bob@example.com,oid2,not*base64,EXAMPLE,example.com\r\ncat,Cat\r\n"));
                User ann = standIn.Server.Users["ann"];
                Assert.Equal(new[] { "oid1", "CN=Ann,DC=example,DC=com", "EXAMPLE", "example.com" },
                    new[] { ann.DirectoryObjectID, ann.DistinguishedName, ann.NetBIOSName, ann.DomainName });
                Assert.Equal(new[] { "ann", "cat" }, standIn.Server.Users.Keys.OrderBy(k => k));
                Assert.Equal(2, directory.SucceedCount);
                DataRow bad = Assert.Single(Errors(directory));
                Assert.Equal("2", bad["RecordID"]);

                // Too many fields ends the run: nothing after it is read, the buffered user is not sent.
                BulkUser plain = new BulkUser(ac, 1, BulkUser.Command.AddUsers);
                // In the plain layout, eve's six fields are one too many. Dan was read but not yet
                // sent and fay is never read, so the server keeps only ann and cat.
                Assert.True(plain.ParseString("dan,Dan\r\neve,Eve,E,5,eve@example.com,extra\r\nfay,Fay\r\n"));
                Assert.Equal("The file is corrupted.", Assert.Single(Errors(plain))["Message"]);
                Assert.Equal(0, plain.UserCount);
                Assert.Equal(2, standIn.Server.Users.Count);

                // A bad last record, after a full batch or in an empty run, still ends the run.
                BulkUser last = new BulkUser(ac, 1, BulkUser.Command.AddUsers, true);
                Assert.True(last.ParseString(string.Concat(Enumerable.Range(0, 100).Select(i => "d" + i + ",D,D,1,d@example.com,oid," + dn + ",EXAMPLE,example.com\r\n"))
                    + "eve,Eve,E,5,eve@example.com,oid5,not*base64,EXAMPLE,example.com\r\n"));
                Assert.Equal("101", Assert.Single(Errors(last))["RecordID"]);
                Assert.Equal(100, last.SucceedCount);
                Assert.Equal(102, standIn.Server.Users.Count);
                // An empty string is a run with no records and still returns true.
                Assert.True(new BulkUser(ac, 1, BulkUser.Command.AddUsers).ParseString(""));

                string missing = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                BulkUser none = new BulkUser(ac, 1, BulkUser.Command.AddUsers);
                Assert.False(none.ParseFile(missing));
                DataRow row = Assert.Single(Errors(none));
                // A missing file gives one row with "File" as record ID, an empty user ID and the
                // message, and ParseFile returns false.
                Assert.Equal(new object[] { "File", "", "The file " + missing + " does not exist." }, row.ItemArray);
            }
        }

        [Fact]
        public void CancelStopsTheRunWithoutSendingBufferedUsers()
        {
            using (StandIn standIn = new StandIn())
            {
                BulkUser bulk = new BulkUser(Client(standIn), 1, BulkUser.Command.AddUsers);
                // 3000 records give enough work for Cancel to land mid-run; the join leaves no
                // trailing line break.
                string csv = string.Join("\r\n", Enumerable.Range(0, 3000).Select(Line));
                // Cancel once 150 or more records are read (say 150: 100 sent, 50 buffered); one
                // wait may run several steps of 50.
                int read = 0;
                Dialogs.Run(() => bulk.ParseString(csv), form =>
                {
                    // Application.DoEvents lets queued window messages run while the loop waits
                    // for the bar to reach 150 read records.
                    while ((read = ((ProgressBar)form.Controls["progressBar"]).Value) < 150)
                        Application.DoEvents();
                    ((Button)form.Controls["cancelButton"]).PerformClick();
                });
                // Only full batches count as sent: read = 150 gives 149 / 100 * 100 = 100, and
                // read = 250 gives 200.
                int sent = (read - 1) / 100 * 100;
                Assert.True(sent >= 100 && sent < 3000);
                // UserCount and SucceedCount match the server, so users still buffered at Cancel
                // are counted nowhere.
                Assert.Equal(sent, standIn.Server.Users.Count);
                Assert.Equal(sent, bulk.UserCount);
                Assert.Equal(sent, bulk.SucceedCount);
                Assert.Empty(Errors(bulk));
            }
        }

        [Fact]
        public void DeletesTheListedUsersAndReportsThoseNotHeld()
        {
            using (StandIn standIn = new StandIn())
            {
                AdminClient ac = Client(standIn);
                // Ann and bob are added first, so the delete run has one name the server holds and
                // one it does not.
                new BulkUser(ac, 1, BulkUser.Command.AddUsers).ParseString("ann\r\nbob\r\n");
                BulkUser delete = new BulkUser(ac, 1, BulkUser.Command.DeleteUsers);
                Assert.True(delete.ParseString("ann\r\ncat\r\n"));
                Assert.Equal(new[] { "bob" }, standIn.Server.Users.Keys);
                Assert.Equal(1, delete.SucceedCount);
                // Cat is the second line, yet its RecordID is "0".
                Assert.Equal(new object[] { "0", "cat", "UserNotFound" }, Assert.Single(Errors(delete)).ItemArray);
            }
        }

        [Fact]
        public void ReportShowsTheErrorsAndHowManySucceeded()
        {
            using (StandIn standIn = new StandIn())
            {
                AdminClient ac = Client(standIn);
                new BulkUser(ac, 1, BulkUser.Command.AddUsers).ParseString("ann\r\n");
                BulkUser bulk = new BulkUser(ac, 1, BulkUser.Command.AddUsers);
                bulk.ParseString("ann\r\nbob\r\ncat\r\n");
                // The test adds the Summary row itself, holding the succeeded count that the
                // report's label shows.
                bulk.ErrorDS.Summary.Rows.Add(bulk.SucceedCount);
                using (MaBulkReport report = new MaBulkReport(bulk.ErrorDS, "Bulk add"))
                {
                    report.Show();
                    Assert.Equal("Bulk add", report.Text);
                    Assert.Equal("2 records succeeded", report.Controls["label1"].Text);
                    DataGridView grid = (DataGridView)report.Controls["dataGridView1"];
                    // Only ann, already on the server, fails; bob and cat succeed, which gives the
                    // label's 2.
                    Assert.Equal(new object[] { "0", "ann", "UserAlreadyExists" }, grid.Rows.Cast<DataGridViewRow>().Single().Cells.Cast<DataGridViewCell>().Select(c => c.Value));
                }
            }
            // No Summary row counts as none succeeded.
            using (MaBulkReport report = new MaBulkReport(new BulkImportErrorSet(), "Empty"))
            {
                report.Show();
                Assert.Equal("0 records succeeded", report.Controls["label1"].Text);
            }
        }
    }
}
