/*
 * Polls one SNMP parameter of the device selected in the device tree once a second and appends
 * each reading, with the local time, to a list. Only one analyzer window exists at a time.
 * SwitchRTVarsEn creates it on demand and toggles its visibility, and FormClosing turns the user's
 * close into a hide, so the window and its list survive between showings. Visibility drives both
 * the read timer and the Tools menu check mark. The combo box indexes into paramRows, which is
 * filled and sorted once in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Windows.Forms;

using adventnet.snmp.snmp2;

namespace FenroLia
{
    /// <summary>
    /// Real-time parameter analyzer: while shown, reads the chosen parameter of the device selected
    /// in the tree once a second and lists the time and the value.
    /// </summary>
    class CDialogRTVars : Form
    {
        /// <summary>
        /// The single instance, replaced only when it is null or has been disposed.
        /// </summary>
        private static CDialogRTVars _RTVarsDialog = null;

        /// <summary>
        /// Holds the parameters in the same order as the combo box items, so a combo index picks
        /// the matching row.
        /// </summary>
        private readonly List<CDatabaseEngine.ParmsTableRow> paramRows = new List<CDatabaseEngine.ParmsTableRow>();

        private System.ComponentModel.IContainer components;
        private Label labelParams;
        private ComboBox comboBoxParams;
        private Label labelExtraOid;
        private TextBox textBoxExtraOid;
        private ListView listViewValues;
        private Timer timerRead;

        public CDialogRTVars()
        {
            InitializeComponent();

            foreach (CDatabaseEngine.ParmsTableRow row in CAppKernel.ParamsHash.Values)
                paramRows.Add(row);
            // The rows are sorted by MIB label with an ordinal comparison before any item is
            // added. Sorting after filling the combo would break the index match the timer relies
            // on.
            paramRows.Sort(delegate(CDatabaseEngine.ParmsTableRow a, CDatabaseEngine.ParmsTableRow b)
                { return string.Compare(a.ParamMibLabel, b.ParamMibLabel, StringComparison.Ordinal); });
            foreach (CDatabaseEngine.ParmsTableRow row in paramRows)
                comboBoxParams.Items.Add(row.ParamDispText + " (" + row.ParamMibLabel + ")");
        }

        /// <summary>
        /// Shows the analyzer when it is hidden and hides it when it is shown; the Tools menu
        /// item's check mark follows.
        /// </summary>
        public static void SwitchRTVarsEn()
        {
            // A disposed form can not be shown again, so a new one is built, and its list starts
            // empty.
            if ((_RTVarsDialog == null) || _RTVarsDialog.IsDisposed)
                _RTVarsDialog = new CDialogRTVars();
            if (_RTVarsDialog.Visible)
                _RTVarsDialog.Hide();
            else
                _RTVarsDialog.Show(CAppKernel.ViewAppMain);
        }

        private void CDialogRTVars_VisibleChanged(object sender, EventArgs e)
        {
            // Reading runs only while the window is shown.
            timerRead.Enabled = Visible;
            CAppKernel.MenuMain.subMenuRTVarsEn.Checked = Visible;
        }

        private void CDialogRTVars_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The close box only hides the window, as the menu item does.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // Only the user's close is cancelled; other close reasons go ahead and dispose the
                // form.
                e.Cancel = true;
                Hide();
            }
        }

        private void timerRead_Tick(object sender, EventArgs e)
        {
            // A tick quietly does nothing when no parameter is chosen or the selected tree node
            // carries no device.
            if (comboBoxParams.SelectedIndex < 0)
                return;
            TreeNode node = CAppKernel.ViewDevTree.SelectedNode;
            CDeviceBase dev = (node == null) ? null : (node.Tag as CDeviceBase);
            if (dev == null)
                return;
            try
            {
                // A fresh tag is built on every tick and takes the instance suffix from the box as
                // typed and trimmed, for example ".0".
                VariableTagInfo taginfo = new VariableTagInfo(paramRows[comboBoxParams.SelectedIndex]);
                taginfo.ExtraOidString = textBoxExtraOid.Text.Trim();

                SnmpPDU pdu = new SnmpPDU();
                pdu.Command = SnmpAPI.GET_REQ_MSG;
                pdu.ProtocolOptions = new UDPProtocolOptions(IPAddress.Parse(dev.NetAddress), 161);
                pdu.Community = dev.ROCommunity;
                pdu.AddNull(taginfo.FullSnmpOid);
                SnmpPDU respdu = CAppKernel.AppKernel.SyncSendSnmpPdu(pdu);
                // No answer, an error status or a missing value adds no row.
                if ((respdu == null) || (respdu.Errstat != 0) || (respdu.VariableBindings.Count != 1))
                    return;

                SnmpVarBind varbind = respdu.GetVariableBinding(0);
                // Integers are scaled with their unit as the parameter table says; other kinds
                // show their own text.
                taginfo.ToValueMode = (varbind.Variable.GetType() == 2) ?
                    VariableTagInfo.ToValueModes.FmtInteger : VariableTagInfo.ToValueModes.Default;
                // Nothing in this class removes rows, so the list keeps growing for as long as the
                // window lives.
                ListViewItem item = new ListViewItem(new string[] { DateTime.Now.ToString(), taginfo.ToDispString(varbind) });
                listViewValues.Items.Add(item);
                item.EnsureVisible();
            }
            catch (Exception ex)
            {
                Console.Write(ex.Source);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelParams = new System.Windows.Forms.Label();
            this.comboBoxParams = new System.Windows.Forms.ComboBox();
            this.labelExtraOid = new System.Windows.Forms.Label();
            this.textBoxExtraOid = new System.Windows.Forms.TextBox();
            this.listViewValues = new System.Windows.Forms.ListView();
            this.timerRead = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // labelParams
            // 
            this.labelParams.AutoSize = true;
            this.labelParams.Location = new System.Drawing.Point(12, 15);
            this.labelParams.Name = "labelParams";
            this.labelParams.Text = "Parameter:";
            // 
            // comboBoxParams
            // 
            this.comboBoxParams.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxParams.Location = new System.Drawing.Point(80, 12);
            this.comboBoxParams.Name = "comboBoxParams";
            this.comboBoxParams.Size = new System.Drawing.Size(300, 20);
            // 
            // labelExtraOid
            // 
            this.labelExtraOid.AutoSize = true;
            this.labelExtraOid.Location = new System.Drawing.Point(12, 43);
            this.labelExtraOid.Name = "labelExtraOid";
            this.labelExtraOid.Text = "Instance:";
            // 
            // textBoxExtraOid
            // 
            this.textBoxExtraOid.Location = new System.Drawing.Point(80, 40);
            this.textBoxExtraOid.Name = "textBoxExtraOid";
            this.textBoxExtraOid.Size = new System.Drawing.Size(100, 20);
            this.textBoxExtraOid.Text = ".0";
            // 
            // listViewValues
            // 
            this.listViewValues.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.listViewValues.Columns.Add("Time", 160);
            this.listViewValues.Columns.Add("Value", 200);
            this.listViewValues.FullRowSelect = true;
            this.listViewValues.GridLines = true;
            this.listViewValues.Location = new System.Drawing.Point(12, 70);
            this.listViewValues.Name = "listViewValues";
            this.listViewValues.Size = new System.Drawing.Size(368, 260);
            this.listViewValues.View = System.Windows.Forms.View.Details;
            // 
            // timerRead
            // 
            this.timerRead.Interval = 1000;
            this.timerRead.Tick += new System.EventHandler(this.timerRead_Tick);
            // 
            // CDialogRTVars
            // 
            this.ClientSize = new System.Drawing.Size(392, 342);
            this.Controls.AddRange(new Control[] { this.labelParams, this.comboBoxParams,
                this.labelExtraOid, this.textBoxExtraOid, this.listViewValues });
            this.MinimizeBox = false;
            this.Name = "CDialogRTVars";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Real-time parameter analyzer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CDialogRTVars_FormClosing);
            this.VisibleChanged += new System.EventHandler(this.CDialogRTVars_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
