/*
 * Shows a fixed-size modal prompt with one text box and writes the result back into a
 * CInputStringValue that the caller keeps a reference to. After the dialog returns, the caller
 * checks IsValid. Only the OK path sets it, so Cancel, Escape or the close box all leave the value
 * marked invalid and its text unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FenroLia
{
    /// <summary>
    /// Asks the user for one line of text. The box starts with the value's text; OK stores the
    /// text in the value and marks it valid, Cancel leaves it invalid.
    /// </summary>
    public class CDialogInputString : Form
    {
        /// <summary>
        /// The text the dialog starts with and, after OK, the text the user entered.
        /// </summary>
        public class CInputStringValue
        {
            public string InputString;
            public bool IsValid;

            public CInputStringValue(string initial)
            {
                InputString = initial;
                IsValid = false;
            }
        }

        /// <summary>
        /// This is the caller's object, not a copy. OK writes into it, so the caller sees the
        /// entered text after the dialog returns.
        /// </summary>
        private CInputStringValue _Value;

        private Label labelPrompt;
        private TextBox textBoxInput;
        private Button buttonOK;
        private Button buttonCancel;

        public CDialogInputString(string caption, string prompt, CInputStringValue value)
        {
            _Value = value;
            InitializeComponent();

            Text = caption;
            labelPrompt.Text = prompt;
            textBoxInput.Text = value.InputString;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            _Value.InputString = textBoxInput.Text;
            _Value.IsValid = true;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void InitializeComponent()
        {
            this.labelPrompt = new Label();
            this.textBoxInput = new TextBox();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            // 
            // labelPrompt
            // 
            this.labelPrompt.Location = new Point(12, 12);
            this.labelPrompt.Size = new Size(360, 30);
            this.labelPrompt.Name = "labelPrompt";
            // 
            // textBoxInput
            // 
            this.textBoxInput.Location = new Point(12, 48);
            this.textBoxInput.Size = new Size(360, 21);
            this.textBoxInput.Name = "textBoxInput";
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new Point(216, 84);
            this.buttonOK.Size = new Size(75, 23);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new EventHandler(buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new Point(297, 84);
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new EventHandler(buttonCancel_Click);
            // 
            // CDialogInputString
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(384, 119);
            this.Controls.AddRange(new Control[] { labelPrompt, textBoxInput, buttonOK, buttonCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "CDialogInputString";
            this.ResumeLayout(false);
        }
    }
}
