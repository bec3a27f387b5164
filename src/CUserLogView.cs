/*
 * Builds a read-only list of one day's log when the dialog is constructed. The bool picks the
 * alarm table or the operation table, sets the title and three columns, then filters every row of
 * that table to the current local date. Each kept row is inserted at the top, so the list shows
 * rows in the reverse of the order the database returns them.
 */
using System;
using System.Windows.Forms;

using static FenroLia.CDatabaseEngine;

namespace FenroLia
{
    /// <summary>
    /// Manage menu dialog: today's alarm records (coloured as in the alarm view) or today's
    /// operation records, read from the database.
    /// </summary>
    class CUserLogView : Form
    {
        private ListView listViewLogs;
        private Button buttonClose;

        public CUserLogView(bool alarms)
        {
            InitializeComponent();

            // Today is read once, so every row is compared with the same date even when the loop
            // runs past midnight.
            DateTime today = DateTime.Today;
            if (alarms)
            {
                this.Text = "Day's alarm records";
                listViewLogs.Columns.Add("Alarm Equipment Address", 140);
                listViewLogs.Columns.Add("Alarm Contents", 440);
                listViewLogs.Columns.Add("Alarm time", 140);
                foreach (TrapLogTableRow row in CAppKernel.DatabaseEngine.TrapLogTableGetAllRows())
                {
                    // Date drops the time of day, so a record at 23:59 yesterday is skipped and
                    // one at 00:00 today is kept.
                    if (row.TrapLogTime.Date != today)
                        continue;
                    ListViewItem item = new ListViewItem(new string[] { row.TrapDevAddress,
                        row.TrapLogContent, row.TrapLogTime.ToString() });
                    CViewTrapLog.SetTrapLogColor(item, row.TrapLogType);
                    listViewLogs.Items.Insert(0, item);
                }
            }
            else
            {
                this.Text = "Day's operation records";
                listViewLogs.Columns.Add("Operation Type", 140);
                listViewLogs.Columns.Add("Operation Contents", 440);
                listViewLogs.Columns.Add("Operation time", 140);
                foreach (OperLogTableRow row in CAppKernel.DatabaseEngine.OperLogTableGetAllRows())
                {
                    if (row.OperLogTime.Date != today)
                        continue;
                    listViewLogs.Items.Insert(0, new ListViewItem(new string[] { row.OperLogType.ToString(),
                        row.OperLogContent, row.OperLogTime.ToString() }));
                }
            }
        }

        private void InitializeComponent()
        {
            this.listViewLogs = new System.Windows.Forms.ListView();
            this.buttonClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listViewLogs
            // 
            this.listViewLogs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top
                | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewLogs.FullRowSelect = true;
            this.listViewLogs.GridLines = true;
            this.listViewLogs.Location = new System.Drawing.Point(8, 8);
            this.listViewLogs.Name = "listViewLogs";
            this.listViewLogs.Size = new System.Drawing.Size(736, 410);
            this.listViewLogs.View = System.Windows.Forms.View.Details;
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(664, 426);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(80, 24);
            this.buttonClose.Text = "Close";
            // 
            // CUserLogView
            // 
            this.AcceptButton = this.buttonClose;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(752, 458);
            this.Controls.Add(this.listViewLogs);
            this.Controls.Add(this.buttonClose);
            this.MinimizeBox = false;
            this.Name = "CUserLogView";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
