/*
 * Keeps one shared serial port to a modem used as a short-message gateway and sends text messages
 * through it with AT commands. The settings dialog saves the port name and recipient list to the
 * application settings, then closes any open port and opens the chosen one. OpenPort and ClosePort
 * can also be called without the dialog. SendShortMessage reads the recipient list from the
 * settings on every call and locks the port, so a send and a close never run on it at the same
 * time.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;

using FenroLia.Properties;

namespace FenroLia
{
    /// <summary>
    /// Short-message gateway: the settings dialog (serial port and recipients) and the static
    /// port through which every alarm is sent as a text-mode short message.
    /// </summary>
    class CDialogSMG : Form
    {
        /// <summary>
        /// Null whenever no gateway is open. SendShortMessage reads it, and OpenPort and ClosePort
        /// replace it.
        /// </summary>
        private static SerialPort _SMGPort = null;

        private Label labelPortName;
        private ComboBox comboBoxPortName;
        private Label labelPhoneNumbers;
        private TextBox textBoxPhoneNumbers;
        private Button buttonOK;
        private Button buttonCancel;

        public CDialogSMG()
        {
            InitializeComponent();

            comboBoxPortName.Items.AddRange(SerialPort.GetPortNames());
            comboBoxPortName.Text = Settings.Default.SMGPortName;
            textBoxPhoneNumbers.Text = Settings.Default.SMGPhoneNumbers;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            Settings.Default.SMGPortName = comboBoxPortName.Text.Trim();
            Settings.Default.SMGPhoneNumbers = textBoxPhoneNumbers.Text.Trim();
            // The settings are saved even when the port then fails to open, and the dialog still
            // closes with OK.
            Settings.Default.Save();

            // The gateway is reopened on the port just chosen.
            ClosePort(false);
            if (!OpenPort(Settings.Default.SMGPortName))
            {
                MessageBox.Show("Can not open the sh-mes port you appointed！", "Port opening failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Opens the gateway's serial port. An empty name means no gateway is set: nothing is
        /// opened and the result is true. False when the port can not be opened.
        /// </summary>
        public static bool OpenPort(string portName)
        {
            if (string.IsNullOrEmpty(portName))
                return true;
            try
            {
                // The line settings are fixed: 9600 baud, no parity, 8 data bits and one stop bit.
                // Reads and writes give up after five seconds.
                SerialPort port = new SerialPort(portName, 9600, Parity.None, 8, StopBits.One);
                port.ReadTimeout = 5000;
                port.WriteTimeout = 5000;
                port.Open();
                // Stored only after Open succeeds, so a failed open leaves the field as it was.
                _SMGPort = port;
            }
            catch (Exception ex)
            {
                Console.Write(ex.Source);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Closes the gateway's port, if one is open. With showerror a failure is shown to the user.
        /// </summary>
        public static void ClosePort(bool showerror)
        {
            if (_SMGPort == null)
                return;
            lock (_SMGPort)
            {
                try
                {
                    _SMGPort.Close();
                }
                catch (Exception ex)
                {
                    if (showerror)
                        MessageBox.Show(ex.Message, "Port closing failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            // The field is cleared even when Close threw, so a later OpenPort starts fresh.
            _SMGPort = null;
        }

        /// <summary>
        /// Sends the text to each recipient as a text-mode short message:
        /// AT+CMGF=1, AT+CMGS="number", the text, Ctrl-Z. Without an open port nothing is sent.
        /// Never throws into the caller.
        /// </summary>
        public static void SendShortMessage(string text)
        {
            // The local copy keeps this call on one port even if ClosePort clears the field in the
            // meantime.
            SerialPort port = _SMGPort;
            if ((port == null) || (!port.IsOpen))
                return;
            // Separators are comma, semicolon and space, and empty pieces are dropped, so "123,
            // 456;;789" gives three numbers.
            string[] numbers = (Settings.Default.SMGPhoneNumbers ?? string.Empty).Split(new char[] { ',', ';', ' ' },
                StringSplitOptions.RemoveEmptyEntries);
            lock (port)
            {
                foreach (string number in numbers)
                {
                    // Each number has its own try, so a failed or timed-out send is skipped and
                    // the next number is still tried.
                    try
                    {
                        // Old bytes are discarded so that WaitModemReply matches only the reply to
                        // this command.
                        port.DiscardInBuffer();
                        port.Write("AT+CMGF=1\r");
                        WaitModemReply(port, "OK");
                        port.Write("AT+CMGS=\"" + number + "\"\r");
                        WaitModemReply(port, ">");
                        port.Write(text + (char)26);
                        WaitModemReply(port, "OK");
                    }
                    catch (Exception ex)
                    {
                        Console.Write(ex.Source);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the modem's answer until it holds the expected text; ERROR or the read timeout
        /// throws.
        /// </summary>
        private static void WaitModemReply(SerialPort port, string expected)
        {
            string reply = string.Empty;
            // Reads one character at a time. ReadChar throws once ReadTimeout passes with no data,
            // and that ends the wait.
            while (!reply.Contains(expected))
            {
                reply += (char)port.ReadChar();
                if (reply.Contains("ERROR"))
                    throw new Exception("Short message gateway error: " + reply);
            }
        }

        private void InitializeComponent()
        {
            this.labelPortName = new System.Windows.Forms.Label();
            this.comboBoxPortName = new System.Windows.Forms.ComboBox();
            this.labelPhoneNumbers = new System.Windows.Forms.Label();
            this.textBoxPhoneNumbers = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelPortName
            // 
            this.labelPortName.AutoSize = true;
            this.labelPortName.Location = new System.Drawing.Point(12, 15);
            this.labelPortName.Name = "labelPortName";
            this.labelPortName.Text = "Serial port of the gateway (empty: none):";
            // 
            // comboBoxPortName
            // 
            this.comboBoxPortName.Location = new System.Drawing.Point(12, 33);
            this.comboBoxPortName.Name = "comboBoxPortName";
            this.comboBoxPortName.Size = new System.Drawing.Size(300, 20);
            // 
            // labelPhoneNumbers
            // 
            this.labelPhoneNumbers.AutoSize = true;
            this.labelPhoneNumbers.Location = new System.Drawing.Point(12, 63);
            this.labelPhoneNumbers.Name = "labelPhoneNumbers";
            this.labelPhoneNumbers.Text = "Recipients' phone numbers (separated by commas):";
            // 
            // textBoxPhoneNumbers
            // 
            this.textBoxPhoneNumbers.Location = new System.Drawing.Point(12, 81);
            this.textBoxPhoneNumbers.Name = "textBoxPhoneNumbers";
            this.textBoxPhoneNumbers.Size = new System.Drawing.Size(300, 20);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(156, 115);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(237, 115);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.Text = "Cancel";
            // 
            // CDialogSMG
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(324, 150);
            this.Controls.AddRange(new Control[] { this.labelPortName, this.comboBoxPortName,
                this.labelPhoneNumbers, this.textBoxPhoneNumbers, this.buttonOK, this.buttonCancel });
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CDialogSMG";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Short message gateway";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
