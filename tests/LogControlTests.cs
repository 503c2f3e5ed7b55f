/*
 * Drives log-viewing Windows Forms controls inside a shown form, reaching their child controls by
 * name. Level settings are read from and written to per-application keys under a machine registry
 * path. The scrolling list is checked in two ways: by drawing it to a bitmap and reading pixel
 * colours, and through its context menu and clipboard output. Show and WaitFor pump the message
 * loop with Application.DoEvents, because handle creation, painting and registry change notices
 * take effect only once messages are processed on this thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CydaNia.Diagnostics;
using CydaNia.Windows.Forms.PolicyServer;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    public class LogControlTests
    {
        /// <summary>
        /// This is the parent of the per-application level keys; each application's name is
        /// appended as a subkey.
        /// </summary>
        private const string Diagnostics = @"Software\CydaNia\Diagnostics\";

        /// <summary>
        /// The search covers all descendants. Single throws if the name matches no control or more
        /// than one, so a renamed or duplicated control fails the test at once.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        private static Form Show(Control control)
        {
            // Docking the control in a form of fixed size gives it a definite width and height for
            // the pixel checks.
            Form form = new Form { ClientSize = new Size(600, 200) };
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            form.Show();
            // Pumping messages after Show lets the handle be created and the first layout and
            // paint run before the test reads sizes or raises events.
            Application.DoEvents();
            return form;
        }

        private static void WaitFor(Func<bool> condition)
        {
            // Polls every 20 ms for at most five seconds and pumps messages between checks. On
            // timeout it returns quietly, leaving the caller's next assertion to report the
            // failure.
            for (DateTime end = DateTime.Now.AddSeconds(5); !condition() && DateTime.Now < end; Thread.Sleep(20))
                Application.DoEvents();
        }

        [Fact]
        public void LogLevelControlShowsAndWritesLevelsAndListsNewApplications()
        {
            // Mono keeps registry key names in lower case.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Diagnostics + "cydaniatests.levela"))
            {
                key.SetValue("StreamLogLevel", "WarningLogging");
                // The event level is stored in lower case, yet the combo box is expected below to
                // show it as ErrorLogging.
                key.SetValue("EventLogLevel", "errorlogging");
            }
            Form form = Show(new LogLevelControl());
            try
            {
                ComboBox applications = Find<ComboBox>(form, "logApplicationComboBox");
                ComboBox levels = Find<ComboBox>(form, "logLevelComboBox");
                Assert.Contains("cydaniatests.levela", applications.Items.Cast<string>());
                applications.SelectedItem = "cydaniatests.levela";
                // Before any radio button changes, the level box shows the stream log level, not
                // the event log level.
                Assert.Equal("WarningLogging", levels.Text);

                // Going back to the level read is written too.
                levels.SelectedItem = "DebugLogging";
                levels.SelectedItem = "WarningLogging";
                // If returning to the level first read had been skipped as unchanged, the key
                // would still hold DebugLogging here.
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(Diagnostics + "cydaniatests.levela"))
                    Assert.Equal("WarningLogging", key.GetValue("StreamLogLevel"));
                levels.SelectedItem = "DebugLogging";
                // Switching to the event log shows its level. The later FatalLogging choice then
                // goes to EventLogLevel, while StreamLogLevel keeps the DebugLogging chosen just
                // before.
                Find<RadioButton>(form, "eventLogRadioButton").Checked = true;
                Assert.Equal("ErrorLogging", levels.Text);
                levels.SelectedItem = "FatalLogging";
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(Diagnostics + "cydaniatests.levela"))
                {
                    Assert.Equal("DebugLogging", key.GetValue("StreamLogLevel"));
                    Assert.Equal("FatalLogging", key.GetValue("EventLogLevel"));
                }

                // The key is created while the form is open, so the list can only learn of it
                // through its registry monitor; WaitFor pumps messages until the name appears.
                Registry.LocalMachine.CreateSubKey(Diagnostics + "cydaniatests.levelb").Close();
                WaitFor(() => applications.Items.Contains("cydaniatests.levelb"));
                Assert.Contains("cydaniatests.levelb", applications.Items.Cast<string>());
                // Refreshing the application list must not change which application is selected.
                Assert.Equal("cydaniatests.levela", applications.Text);
            }
            finally
            {
                // Closing the form stops the registry monitor.
                form.Close();
                // Passing false keeps cleanup quiet if a key was never created.
                Registry.LocalMachine.DeleteSubKeyTree(Diagnostics + "cydaniatests.levela", false);
                Registry.LocalMachine.DeleteSubKeyTree(Diagnostics + "cydaniatests.levelb", false);
            }
        }

        [Fact]
        public void ScrollingListBoxDrawsEachPostInItsColour()
        {
            ScrollingListBox box = new ScrollingListBox();
            using (Form form = Show(box))
            {
                // The expected colours follow posting order. A post with no level is black unless
                // its text contains "EXCEPTION". Warning is blue, audit green, debug gray, fatal
                // red, and NoLogging black.
                box.Post("plain line");
                box.Post("an EXCEPTION here");
                box.Post("warning", ActivityLogLevel.WarningLogging);
                box.Post("audit", ActivityLogLevel.AuditLogging);
                box.Post("debug", ActivityLogLevel.DebugLogging);
                box.Post("fatal", ActivityLogLevel.FatalLogging);
                box.Post("none", ActivityLogLevel.NoLogging);
                ListBox list = Find<ListBox>(box, "logListBox");
                // Selected rows are filled with their text colour.
                for (int i = 0; i < list.Items.Count; i++)
                    list.SetSelected(i, true);
                // Pumping messages lets the selection be painted before the list is drawn to the
                // bitmap.
                Application.DoEvents();
                using (Bitmap bitmap = new Bitmap(list.Width, list.Height))
                {
                    list.DrawToBitmap(bitmap, new Rectangle(0, 0, list.Width, list.Height));
                    // The two reds come from different rules: the second row gets red from its
                    // text, the sixth from FatalLogging.
                    Color[] expected = { Color.Black, Color.Red, Color.Blue, Color.Green, Color.Gray, Color.Red, Color.Black };
                    for (int i = 0; i < expected.Length; i++)
                    {
                        Rectangle row = list.GetItemRectangle(i);
                        // A pixel 3 px in from the row's right edge, at its vertical middle, lies
                        // past these short texts, so it shows the row fill. Comparing ToArgb
                        // values ignores the colour names that Color equality would also compare,
                        // since GetPixel returns an unnamed colour.
                        Assert.Equal(expected[i].ToArgb(), bitmap.GetPixel(row.Right - 3, row.Top + row.Height / 2).ToArgb());
                    }
                }
            }
        }

        [Fact]
        public void ScrollingListBoxKeepsMaxLineCountAndItsMenuCopiesClearsAndViews()
        {
            // With MaxLineCount set to 3, five posts keep only the last three: a and b are
            // dropped, while c, d Exception and e stay.
            ScrollingListBox box = new ScrollingListBox { MaxLineCount = 3 };
            using (Form form = Show(box))
            {
                foreach (string line in new[] { "a", "b", "c", "d Exception" })
                    box.Post(line);
                // This last post carries a level, which shows that posts with and without a level
                // count against the same limit.
                box.Post("e", ActivityLogLevel.InfoLogging);
                ListBox list = Find<ListBox>(box, "logListBox");
                Assert.Equal(new[] { "c", "d Exception", "e" }, list.Items.Cast<object>().Select(line => line.ToString()));

                ContextMenuStrip menu = list.ContextMenuStrip;
                Func<string, ToolStripItem> item = name => menu.Items[name];
                // Showing the menu is what lets its items update. With nothing selected, copy and
                // view are expected to be disabled.
                menu.Show(list, new Point(5, 5));
                Assert.False(item("copySelectedMenuItem").Enabled);
                Assert.False(item("viewSelectedMenuItem").Enabled);
                menu.Close();

                // Rows 0 and 2 hold c and e, and the unselected middle row must be left out of the
                // copy.
                list.SetSelected(0, true);
                list.SetSelected(2, true);
                menu.Show(list, new Point(5, 5));
                Assert.True(item("copySelectedMenuItem").Enabled);
                item("copySelectedMenuItem").PerformClick();
                // Each selected line is followed by a newline, so the copied text ends with one.
                Assert.Equal("c" + Environment.NewLine + "e" + Environment.NewLine, Clipboard.GetText());
                item("copyAllMenuItem").PerformClick();
                // The trailing empty string adds the final newline that copy-all writes after the
                // last line.
                Assert.Equal(string.Join(Environment.NewLine, "c", "d Exception", "e", ""), Clipboard.GetText());

                string shown = null;
                // The view item opens a modal form. Dialogs.Run hands that form to the callback,
                // which reads its text and presses its accept button so that PerformClick can
                // return.
                Dialogs.Run(() => item("viewSelectedMenuItem").PerformClick(), dialog =>
                {
                    shown = ((ViewSelectedForm)dialog).Message;
                    dialog.AcceptButton.PerformClick();
                });
                Assert.Equal("c" + Environment.NewLine + "e" + Environment.NewLine, shown);

                item("clearFormMenuItem").PerformClick();
                // Clearing empties the list entirely, not just the selected rows.
                Assert.Empty(list.Items);
            }
        }

        [Fact]
        public void StartStopPauseControlRaisesItsEventsAndSwitchesButtons()
        {
            StartStopPauseControl control = new StartStopPauseControl();
            List<string> raised = new List<string>();
            control.Play += (sender, e) => raised.Add("Play");
            control.Pause += (sender, e) => raised.Add("Pause");
            control.Stop += (sender, e) => raised.Add("Stop");
            using (Form form = Show(control))
            {
                Button play = Find<Button>(control, "playButton"), pause = Find<Button>(control, "pauseButton"), stop = Find<Button>(control, "stopButton");
                // Encodes which buttons are enabled as three digits in play, pause, stop order;
                // for example, "011" means play is off and pause and stop are on.
                Func<string> states = () => "" + (play.Enabled ? 1 : 0) + (pause.Enabled ? 1 : 0) + (stop.Enabled ? 1 : 0);
                List<string> seen = new List<string> { states() };
                // Clicking play a second time, after pause, checks that resuming raises Play
                // again.
                foreach (Button button in new[] { play, pause, play, stop })
                {
                    button.PerformClick();
                    seen.Add(states());
                }
                Assert.Equal(new[] { "Play", "Pause", "Play", "Stop" }, raised);
                // At first only play is on. Playing turns on pause and stop. Pausing turns on play
                // and keeps stop on. Stopping returns to the starting state.
                Assert.Equal(new[] { "100", "011", "101", "011", "100" }, seen);
            }
        }
    }
}
