/*
 * Shows device alarm records, newest first, in a three-column list and keeps them in the database
 * trap-log table. On construction the control joins its parent and fills itself from every stored
 * row. New alarms arrive through InsertTrapLog, which forwards a short message, displays the row
 * and then stores it. Each shown row is coloured by alarm type, and the list is trimmed from the
 * bottom according to a running counter that the context-menu clear resets.
 * MoveTrapLogTableToTextFile writes the stored rows to a timestamped text file, empties the table
 * and records the backup in the operation log.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using static FenroLia.CDatabaseEngine;

namespace FenroLia
{
    class CViewTrapLog : ListView
    {
        /// <summary>
        /// Add CViewTrapLog control to the parent container.
        /// </summary>
        /// <param name="container"></param>
        public CViewTrapLog(Control container)
        {
            // The control adds itself to the given parent, so the caller only has to construct it.
            container.Controls.Add(this);

            View = View.Details;
            FullRowSelect = true;
            GridLines = true;
            DoubleBuffered = true;

            // Add columns for the alarm equipment address,
            // the alarm contents and the alarm time.
            ColumnHeader header1 = new ColumnHeader();
            header1.Width = 100;
            header1.Text = "Alarm Equipment Address";

            ColumnHeader header2 = new ColumnHeader();
            header2.Width = 800;
            header2.Text = "Alarm Contents";

            ColumnHeader header3 = new ColumnHeader();
            header3.Width = 160;
            header3.Text = "Alarm time";

            Columns.AddRange(new ColumnHeader[] { header1, header2, header3 });

            SuspendLayout();
            // Each row is inserted at the top, so the last row returned ends up first in the list.
            List<CDatabaseEngine.TrapLogTableRow> rows = CAppKernel.DatabaseEngine.TrapLogTableGetAllRows();
            if (rows.Count > 0)
            {
                for (int i = 0; i < rows.Count; i++)
                {
                    CDatabaseEngine.TrapLogTableRow row = rows[i];
                    ShowTrapLogRow(ref row);
                }
            }
            ResumeLayout(false);

            // The clear entry empties only the list and its counter; the database rows remain and
            // are loaded again when a new view is built.
            ContextMenuStrip = new ContextMenuStrip();
            ContextMenuStrip.Items.Add("Clear equipment alarm recording",
                null, new EventHandler(DeleteAllItems));
        }

        private void DeleteAllItems(object sender, EventArgs e)
        {
            // Runs under the same lock on the control that ShowTrapLogRow takes around item
            // changes.
            lock (this)
            {
                CurrentRowsCount = 0;
                Items.Clear();
            }
        }

        /// <summary>
        /// Counts rows shown since the last clear, including those already trimmed off;
        /// ShowTrapLogRow compares it against 200.
        /// </summary>
        private int CurrentRowsCount;
        /// <summary>
        /// Insert a TrapLog to CViewTrapLog and Database.
        /// </summary>
        public void InsertTrapLog(TrapLogTypes type, string addr, string content, DateTime time)
        {
            // The message, shaped as {NetAddr=addr MSG=content}, is sent before the row is
            // displayed or stored.
            CDialogSMG.SendShortMessage("{NetAddr=" + addr + " MSG=" + content + '}');

            CDatabaseEngine.TrapLogTableRow row
                = new CDatabaseEngine.TrapLogTableRow(type, addr, content, time);

            // The row is displayed before it is inserted into the database.
            ShowTrapLogRow(ref row);
            CAppKernel.DatabaseEngine.TrapLogTableInsertRow(row);
        }

        private void ShowTrapLogRow(ref CDatabaseEngine.TrapLogTableRow row)
        {
            // From the 200th row on, each new row first removes the bottom, oldest item. After 199
            // rows, the 200th removes one item and adds one, so the list stays at 199.
            if (++CurrentRowsCount >= 200)
            {
                lock (this)
                {
                    Items.RemoveAt(Items.Count - 1);
                }
            }

            ListViewItem item = new ListViewItem(
                new string[] { row.TrapDevAddress,
                        row.TrapLogContent,
                        row.TrapLogTime.ToString() });

            SetTrapLogColor(item, row.TrapLogType);

            lock (this)
            {
                Items.Insert(0, item);
            }
        }

        /// <summary>
        /// State changes set the foreground colour and alarm levels set the background.
        /// TestHfcTypeChanged and any type not listed keep the default colours.
        /// </summary>
        public static void SetTrapLogColor(ListViewItem item, TrapLogTypes type)
        {
            switch (type)
            {
                case TrapLogTypes.GenericTrap:
                case TrapLogTypes.HfcOptSwitch:
                    item.ForeColor = Color.Green;
                    break;
                case TrapLogTypes.WosTrapRestart:
                    item.ForeColor = Color.Orange;
                    break;
                case TrapLogTypes.WosTrapDeviceUp:
                    item.ForeColor = Color.Green;
                    break;
                case TrapLogTypes.WosTrapDeviceDown:
                    item.ForeColor = Color.Red;
                    break;
                case TrapLogTypes.HfcColdStart:
                case TrapLogTypes.HfcWarmStart:
                    item.ForeColor = Color.Orange;
                    break;
                // Normal alarms are light green, Hi, Lo, Major and Minor are yellow, and HiHi and
                // LoLo are red.
                case TrapLogTypes.HfcAlarmEventNormal:
                    item.BackColor = Color.LightGreen;
                    break;
                case TrapLogTypes.HfcAlarmEventHiHi:
                    item.BackColor = Color.Red;
                    break;
                case TrapLogTypes.HfcAlarmEventHi:
                case TrapLogTypes.HfcAlarmEventLo:
                    item.BackColor = Color.Yellow;
                    break;
                case TrapLogTypes.HfcAlarmEventLoLo:
                    item.BackColor = Color.Red;
                    break;
                case TrapLogTypes.HfcAlarmEventMajor:
                case TrapLogTypes.HfcAlarmEventMinor:
                    item.BackColor = Color.Yellow;
                    break;
                // Online and offline test results set both colours over a light-gray background.
                case TrapLogTypes.TestOnline:
                    item.ForeColor = Color.Green;
                    item.BackColor = Color.LightGray;
                    break;
                case TrapLogTypes.TestOffline:
                    item.ForeColor = Color.Red;
                    item.BackColor = Color.LightGray;
                    break;
                case TrapLogTypes.WosTrapDeviceNormal:
                    item.BackColor = Color.LightGreen;
                    break;
                case TrapLogTypes.WosTrapDeviceEvent:
                    item.BackColor = Color.Red;
                    break;
                case TrapLogTypes.TestHfcTypeChanged:
                    break;
            }
        }

        public void MoveTrapLogTableToTextFile()
        {
            // Archives go to a traplogs folder next to the executable, which is created when it is
            // missing.
            string file = Application.StartupPath + "\\traplogs";
            FileStream fs = null;
            StreamWriter sw = null;

            try
            {
                if (!Directory.Exists(file)) 
                    Directory.CreateDirectory(file);

                // The name uses the current culture's text for DateTime.Now with ':' and '/'
                // replaced by '-', so 10:15:00 becomes 10-15-00.
                file += "\\trap[" + DateTime.Now.ToString().Replace(':', '-').Replace('/', '-') + "].txt";

                // OpenOrCreate with write access starts writing at the beginning of any existing
                // file with the same name.
                fs = new FileStream(file, FileMode.OpenOrCreate, FileAccess.Write);
                sw = new StreamWriter(fs);

                List<CDatabaseEngine.TrapLogTableRow> rows = CAppKernel.DatabaseEngine.TrapLogTableGetAllRows();

                foreach (CDatabaseEngine.TrapLogTableRow row in rows)
                {
                    // Each row becomes two lines: its ID in brackets, then its address, content
                    // and time.
                    sw.WriteLine('[' + row.TrapLogID.ToString() + ']');

                    sw.WriteLine("DeviceAddress=" + row.TrapDevAddress +
                        ", Content=" + row.TrapLogContent +
                        ", TrapTime=" + row.TrapLogTime);
                }
                // The table is cleared only once the rows are written out; a failed archive keeps
                // them and logs no backup.
                sw.Flush();
                CAppKernel.DatabaseEngine.TrapLogTableDelAllRows();
            }
            catch (Exception ex)
            {
                // On failure the exception is printed and the method returns early; the finally
                // block still closes the files, and no backup entry is logged.
                Console.WriteLine(ex);
                return;
            }
            finally
            {
                // The writer is closed before the stream it wraps; either may still be null if the
                // failure happened before it was created.
                if (sw != null)
                {
                    sw.Flush();
                    sw.Close();
                }
                if (fs != null) fs.Close();
            }

            // Reached only when both the file write and the table clear complete without an
            // exception.
            CAppKernel.ViewOperLog.InsertOperLog(OperLogTypes.BackupTrapLog, 
                "Backup device alarm records");
        }
    }
}
