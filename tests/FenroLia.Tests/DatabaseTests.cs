/*
 * Checks that operation and alarm log rows persist across a restart, that clearing the alarm view
 * leaves stored rows alone, that the Manage dialogs list only today's rows, and that a day change
 * archives and empties both tables. Every class in the "App" collection drives the same
 * AppFixture, so tests run one after another against one running application and one database.
 * Work on forms and views is passed to app.Ui. The day-change test reaches a private field and
 * handler of CViewAppMain by reflection, so the archive step runs at once instead of waiting for
 * the date to change.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using static FenroLia.CDatabaseEngine;

namespace FenroLia.Tests
{
    /// <summary>
    /// The database, the system log, the alarm records view, the Manage dialogs and the daily archive.
    /// </summary>
    [Collection("App")]
    public class DatabaseTests
    {
        /// <summary>
        /// Supplied through the constructor; it starts, restarts and exits the application these
        /// tests drive.
        /// </summary>
        private readonly AppFixture app;

        public DatabaseTests(AppFixture app)
        {
            this.app = app;
            // Closing forms left by an earlier test keeps a stray dialog from taking this test's
            // clicks or message boxes.
            app.CloseStrayForms();
        }

        [Fact]
        public void RowsOfStartExitSearchesAndTrapsAreShownAfterRestart()
        {
            // A GUID in "N" form (32 hex digits, no hyphens) makes the contents unique, so a match
            // can't come from rows left by earlier runs on the same database.
            string tag = Guid.NewGuid().ToString("N");
            app.Ui(() =>
            {
                CAppKernel.ViewOperLog.InsertOperLog(OperLogTypes.AddressSearch, "search " + tag);
                CAppKernel.ViewTrapLog.InsertTrapLog(TrapLogTypes.TestOffline, "127.0.0.9", "trap " + tag, DateTime.Now);
            });
            // After the restart the views can only show these rows if they were reloaded from
            // storage.
            app.Restart();
            app.Ui(() =>
            {
                ListViewItem[] oper = CAppKernel.ViewOperLog.Items.Cast<ListViewItem>().ToArray();
                // Newest rows come first: the new startup row, the exit row written when the
                // restart shut the app, then the search logged before it.
                Assert.Equal(new[] { "LogonSystem", "ExitSystem", "AddressSearch" }, oper.Take(3).Select(i => i.Text));
                Assert.Equal("search " + tag, oper[2].SubItems[1].Text);
                // A second LogonSystem row further down is the startup from before the restart.
                Assert.Contains(oper.Skip(3), i => i.Text == "LogonSystem");
                Assert.Equal("trap " + tag, CAppKernel.ViewTrapLog.Items[0].SubItems[1].Text);
            });
        }

        [Fact]
        public void AlarmRecordsMenuClearsTheViewButKeepsTheRecords()
        {
            app.Ui(() =>
            {
                CViewTrapLog view = CAppKernel.ViewTrapLog;
                view.InsertTrapLog(TrapLogTypes.GenericTrap, "127.0.0.9", "to clear", DateTime.Now);
                // The count is taken after the insert, so the later equality shows that the first
                // context menu item only empties the ListView.
                int stored = CAppKernel.DatabaseEngine.TrapLogTableGetAllRows().Count;
                view.ContextMenuStrip.Items[0].PerformClick();
                Assert.Empty(view.Items);
                Assert.Equal(stored, CAppKernel.DatabaseEngine.TrapLogTableGetAllRows().Count);
            });
        }

        [Fact]
        public void ManageDialogsListOnlyTodaysRows()
        {
            app.Ui(() =>
            {
                DateTime yesterday = DateTime.Now.AddDays(-1);
                // Yesterday's rows go straight into the tables, bypassing the views, so only the
                // dialogs' date filter can keep them out of the lists.
                CAppKernel.DatabaseEngine.TrapLogTableInsertRow(new TrapLogTableRow(TrapLogTypes.TestOffline, "127.0.0.9", "old alarm", yesterday));
                CAppKernel.DatabaseEngine.OperLogTableInsertRow(new OperLogTableRow(OperLogTypes.ModifyDevice, "old operation", yesterday));
                CAppKernel.ViewTrapLog.InsertTrapLog(TrapLogTypes.TestOffline, "127.0.0.9", "new alarm", DateTime.Now);
                CAppKernel.ViewOperLog.InsertOperLog(OperLogTypes.ModifyDevice, "new operation");
            });

            ListViewItem[] alarms = Manage("Examine day's alarm records");
            // Sub items 0 and 1 hold address and content; today's alarm is listed first and drawn
            // in red.
            Assert.Equal(new[] { "127.0.0.9", "new alarm" }, alarms[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Take(2).Select(s => s.Text));
            Assert.Equal(Color.Red, alarms[0].ForeColor);
            Assert.DoesNotContain(alarms, i => i.SubItems[1].Text == "old alarm");

            ListViewItem[] opers = Manage("Examine day's operation records");
            Assert.Equal("new operation", opers[0].SubItems[1].Text);
            Assert.DoesNotContain(opers, i => i.SubItems[1].Text == "old operation");
        }

        /// <summary>
        /// Finds the item by exact text among the drop-downs of every top-level menu; First throws
        /// if none matches. The rows are copied before the CUserLogView is closed, and null is
        /// returned if the dialog callback never ran.
        /// </summary>
        private ListViewItem[] Manage(string text)
        {
            ToolStripMenuItem item = CAppKernel.MenuMain.Items.OfType<ToolStripMenuItem>()
                .SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>()).First(m => m.Text == text);
            ListViewItem[] rows = null;
            app.Dialog<CUserLogView>(() => item.PerformClick(), form =>
            {
                rows = AppFixture.Find<ListView>(form, "listViewLogs").Items.Cast<ListViewItem>().ToArray();
                form.Close();
            });
            return rows;
        }

        [Fact]
        public void DayChangeArchivesBothTablesToTextFilesAndEmptiesThem()
        {
            app.Ui(() =>
            {
                CAppKernel.ViewTrapLog.InsertTrapLog(TrapLogTypes.GenericTrap, "127.0.0.9", "archived alarm", DateTime.Now);
                CAppKernel.ViewOperLog.InsertOperLog(OperLogTypes.ModifyDevice, "archived operation");
                // Runs the archive step on the spot; see DayChange.
                DayChange();

                Assert.Empty(CAppKernel.DatabaseEngine.TrapLogTableGetAllRows());
                // Only the two backup rows, written after the clear, are left in the operation table.
                Assert.Equal(new[] { OperLogTypes.BackupOperLog, OperLogTypes.BackupTrapLog },
                    CAppKernel.DatabaseEngine.OperLogTableGetAllRows().Select(r => r.OperLogType).ToArray());
            });
            // Archive reads every file in the folder, so the check doesn't depend on how archive
            // files are named.
            Assert.Contains("Content=archived alarm", Archive("traplogs"));
            Assert.Contains("Content=archived operation", Archive("operlogs"));

            // Where the archive folders can't be made (files stand in their place), both tables
            // keep their rows and no backup is logged.
            string[] folders = { Path.Combine(Application.StartupPath, "traplogs"), Path.Combine(Application.StartupPath, "operlogs") };
            foreach (string folder in folders)
            {
                // An empty file put in place of each deleted folder keeps the archive step from
                // creating the folder.
                Directory.Delete(folder, true);
                File.WriteAllText(folder, "");
            }
            try
            {
                app.Ui(() =>
                {
                    CAppKernel.ViewTrapLog.InsertTrapLog(TrapLogTypes.GenericTrap, "127.0.0.9", "kept alarm", DateTime.Now);
                    CAppKernel.ViewOperLog.InsertOperLog(OperLogTypes.ModifyDevice, "kept operation");
                    DayChange();
                    Assert.Contains(CAppKernel.DatabaseEngine.TrapLogTableGetAllRows(), r => r.TrapLogContent == "kept alarm");
                    // In stored order: the two backup rows from the first day change and the new
                    // operation; no backup rows are added and nothing is cleared.
                    Assert.Equal(new[] { OperLogTypes.BackupOperLog, OperLogTypes.BackupTrapLog, OperLogTypes.ModifyDevice },
                        CAppKernel.DatabaseEngine.OperLogTableGetAllRows().Select(r => r.OperLogType).ToArray());
                });
            }
            finally
            {
                // Runs even when an assertion fails, so a later day change can create the folders
                // again.
                foreach (string folder in folders)
                    File.Delete(folder);
            }
        }

        private void DayChange()
        {
            // Resetting the private static lastday and then calling the private timerMainwork_Tick
            // on the main form, with a null sender, makes that one tick take the day-change path.
            // If either member is renamed, GetField or GetMethod returns null and the call throws
            // NullReferenceException.
            typeof(CViewAppMain).GetField("lastday", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
            typeof(CViewAppMain).GetMethod("timerMainwork_Tick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(app.Main, new object[] { null, EventArgs.Empty });
        }

        private static string Archive(string folder)
        {
            // Joins the text of all files in the folder; Directory.GetFiles throws
            // DirectoryNotFoundException if the folder is missing.
            return string.Concat(Directory.GetFiles(Path.Combine(Application.StartupPath, folder)).Select(File.ReadAllText));
        }

        [Fact]
        public void UnreadableDatabaseStopsTheStartWithTheKernelsMessage()
        {
            string db = Path.Combine(Application.StartupPath, "FenroLia.db");
            // The app is exited before its database file is swapped for 4096 'x' characters, which
            // the kernel can't read, so the next start throws with the kernel's message.
            app.Exit();
            File.Move(db, db + ".bak");
            try
            {
                File.WriteAllText(db, new string('x', 4096));
                Exception error = Assert.ThrowsAny<Exception>(() => app.Start());
                Assert.Equal("Accessing equipment's parameter table in database error!", error.Message);
            }
            finally
            {
                // Puts the real database back and starts again, so later tests find a running app
                // on the same data.
                File.Delete(db);
                File.Move(db + ".bak", db);
                app.Start();
            }
        }
    }
}
