using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;

using static FenroLia.CDatabaseEngine;

namespace FenroLia
{
    /// <summary>
    /// System log: list control that shows operation rows newest-first and stores new rows in the
    /// operation table of the database.
    /// </summary>
    class CViewOperLog : ListView
    {
        /// <summary>
        /// Add CViewOperLog control to the parent container and show the stored rows.
        /// </summary>
        public CViewOperLog(Control container)
        {
            container.Controls.Add(this);

            View = View.Details;
            FullRowSelect = true;
            GridLines = true;
            DoubleBuffered = true;

            ColumnHeader header1 = new ColumnHeader();
            header1.Width = 120;
            header1.Text = "Operation Type";

            ColumnHeader header2 = new ColumnHeader();
            header2.Width = 600;
            header2.Text = "Operation Contents";

            ColumnHeader header3 = new ColumnHeader();
            header3.Width = 160;
            header3.Text = "Operation time";

            Columns.AddRange(new ColumnHeader[] { header1, header2, header3 });

            SuspendLayout();
            // Stored rows come oldest first; each is inserted at the top, so the newest ends first.
            foreach (OperLogTableRow row in CAppKernel.DatabaseEngine.OperLogTableGetAllRows())
                ShowOperLogRow(row);
            ResumeLayout(false);
        }

        /// <summary>
        /// Insert an operation row to the list and the database.
        /// </summary>
        public void InsertOperLog(OperLogTypes type, string content)
        {
            OperLogTableRow row = new OperLogTableRow(type, content, DateTime.Now);
            ShowOperLogRow(row);
            CAppKernel.DatabaseEngine.OperLogTableInsertRow(row);
        }

        private void ShowOperLogRow(OperLogTableRow row)
        {
            ListViewItem item = new ListViewItem(
                new string[] { row.OperLogType.ToString(),
                        row.OperLogContent,
                        row.OperLogTime.ToString() });

            lock (this)
            {
                // The list keeps the newest 200 rows.
                if (Items.Count >= 200)
                    Items.RemoveAt(Items.Count - 1);
                Items.Insert(0, item);
            }
        }

        /// <summary>
        /// Writes the operation table to a text file in "operlogs" beside the program and empties
        /// the table.
        /// </summary>
        public void MoveOperLogTableToTextFile()
        {
            string file = Application.StartupPath + "\\operlogs";
            StreamWriter sw = null;

            try
            {
                if (!Directory.Exists(file))
                    Directory.CreateDirectory(file);

                file += "\\oper[" + DateTime.Now.ToString().Replace(':', '-').Replace('/', '-') + "].txt";

                sw = new StreamWriter(file, false);

                foreach (OperLogTableRow row in CAppKernel.DatabaseEngine.OperLogTableGetAllRows())
                {
                    sw.WriteLine('[' + row.OperLogID.ToString() + ']');

                    sw.WriteLine("OperationType=" + row.OperLogType +
                        ", Content=" + row.OperLogContent +
                        ", OperationTime=" + row.OperLogTime);
                }
                sw.Flush();
                CAppKernel.DatabaseEngine.OperLogTableDelAllRows();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return;
            }
            finally
            {
                if (sw != null)
                    sw.Close();
            }

            InsertOperLog(OperLogTypes.BackupOperLog, "Backup system operation records");
        }
    }
}
