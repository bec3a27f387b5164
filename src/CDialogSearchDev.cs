/*
 * Validates a start and end IPv4 address and a community, writes an operation-log entry, then
 * calls the kernel's agent search once per address in the range, in order, inside the click
 * handler. The dialog closes with OK only after every address has been handed to the search. Any
 * input error shows a message and keeps the dialog open.
 */
using System;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;

namespace FenroLia
{
    /// <summary>
    /// Address search: asks every address from the start to the end address with the community;
    /// answering devices appear in the unregistered group.
    /// </summary>
    class CDialogSearchDev : Form
    {
        private Label labelStartIP;
        private Label labelEndIP;
        private Label labelCommunity;
        private TextBox textBoxStartIP;
        private TextBox textBoxEndIP;
        private TextBox textBoxCommunity;
        private Button buttonSearch;
        private Button buttonClose;

        public CDialogSearchDev()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns null when MatchFormatIP rejects the text or the parsed address is not IPv4.
        /// </summary>
        private static IPAddress GetAddress(TextBox box)
        {
            string text = CAppKernel.MatchFormatIP(box.Text.Trim());
            if (text == null)
                return null;
            IPAddress addr = IPAddress.Parse(text);
            return (addr.AddressFamily == AddressFamily.InterNetwork) ? addr : null;
        }

        private void buttonSearch_Click(object sender, EventArgs e)
        {
            IPAddress startAddr = GetAddress(textBoxStartIP);
            IPAddress endAddr = GetAddress(textBoxEndIP);
            if ((startAddr == null) || (endAddr == null))
            {
                MessageBox.Show("Please enter valid start and end IP addresses！", "Input error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Equal start and end addresses pass this check.
            if (CAppKernel.CompareIpAddress(startAddr, endAddr) > 0)
            {
                MessageBox.Show("The end address is before the start address！", "Input error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Only an empty box is rejected. The community is used untrimmed, so any spaces are
            // kept and sent.
            if (textBoxCommunity.Text.Length == 0)
            {
                MessageBox.Show("Please enter the community！", "Input error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The log entry is written before any address is asked.
            CAppKernel.ViewOperLog.InsertOperLog(CDatabaseEngine.OperLogTypes.AddressSearch,
                "Address search from " + startAddr.ToString() + " to " + endAddr.ToString());

            // count is one more than the dispersion. The loop makes that many calls, starting at
            // startAddr and stepping with IncIpAddress after each one.
            Int64 count = CAppKernel.IpAddressDispersion(startAddr, endAddr) + 1;
            IPAddress addr = startAddr;
            for (Int64 i = 0; i < count; i++)
            {
                CAppKernel.AppKernel.SearchAgentByIpAddress(addr, textBoxCommunity.Text);
                addr = CAppKernel.IncIpAddress(addr);
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void InitializeComponent()
        {
            this.labelStartIP = new Label();
            this.labelEndIP = new Label();
            this.labelCommunity = new Label();
            this.textBoxStartIP = new TextBox();
            this.textBoxEndIP = new TextBox();
            this.textBoxCommunity = new TextBox();
            this.buttonSearch = new Button();
            this.buttonClose = new Button();
            this.SuspendLayout();
            // 
            // labelStartIP
            // 
            this.labelStartIP.Location = new Point(12, 15);
            this.labelStartIP.Size = new Size(100, 20);
            this.labelStartIP.Text = "Start address:";
            // 
            // textBoxStartIP
            // 
            this.textBoxStartIP.Location = new Point(118, 12);
            this.textBoxStartIP.Size = new Size(150, 21);
            this.textBoxStartIP.Name = "textBoxStartIP";
            this.textBoxStartIP.Text = "192.168.0.1";
            // 
            // labelEndIP
            // 
            this.labelEndIP.Location = new Point(12, 42);
            this.labelEndIP.Size = new Size(100, 20);
            this.labelEndIP.Text = "End address:";
            // 
            // textBoxEndIP
            // 
            this.textBoxEndIP.Location = new Point(118, 39);
            this.textBoxEndIP.Size = new Size(150, 21);
            this.textBoxEndIP.Name = "textBoxEndIP";
            this.textBoxEndIP.Text = "192.168.0.254";
            // 
            // labelCommunity
            // 
            this.labelCommunity.Location = new Point(12, 69);
            this.labelCommunity.Size = new Size(100, 20);
            this.labelCommunity.Text = "Community:";
            // 
            // textBoxCommunity
            // 
            this.textBoxCommunity.Location = new Point(118, 66);
            this.textBoxCommunity.Size = new Size(150, 21);
            this.textBoxCommunity.Name = "textBoxCommunity";
            this.textBoxCommunity.Text = "public";
            // 
            // buttonSearch
            // 
            this.buttonSearch.Location = new Point(112, 100);
            this.buttonSearch.Size = new Size(75, 23);
            this.buttonSearch.Name = "buttonSearch";
            this.buttonSearch.Text = "Search";
            this.buttonSearch.Click += new EventHandler(buttonSearch_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Location = new Point(193, 100);
            this.buttonClose.Size = new Size(75, 23);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Text = "Close";
            this.buttonClose.Click += new EventHandler(buttonClose_Click);
            // 
            // CDialogSearchDev
            // 
            this.AcceptButton = this.buttonSearch;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new Size(284, 135);
            this.Controls.AddRange(new Control[] { labelStartIP, textBoxStartIP, labelEndIP, textBoxEndIP,
                labelCommunity, textBoxCommunity, buttonSearch, buttonClose });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "CDialogSearchDev";
            this.Text = "Addresses search";
            this.ResumeLayout(false);
        }
    }
}
