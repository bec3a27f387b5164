/*
 * Shows the nine rights held on the main window as check boxes and writes them back only on OK.
 * Each right is a byte on CViewAppMain. The constructor checks a box for any nonzero value, and OK
 * stores 1 or 0, so a stored 2 comes back as 1. Cancel closes the dialog without writing anything.
 */
using System;
using System.Windows.Forms;

namespace FenroLia
{
    /// <summary>
    /// Rights dialog: the main window's nine rights as check boxes; OK writes them back.
    /// </summary>
    class CDiaglogManager : Form
    {
        private CheckBox checkBoxAuthTotalApp;
        private CheckBox checkBoxAuthDelDeviceApp;
        private CheckBox checkBoxAuthCreDeviceApp;
        private CheckBox checkBoxAuthDelDeviceGroupApp;
        private CheckBox checkBoxAuthCreDeviceGroupApp;
        private CheckBox checkBoxAuthRegDeviceApp;
        private CheckBox checkBoxAuthSetDeviceParaApp;
        private CheckBox checkBoxAuthMoveDeviceApp;
        private CheckBox checkBoxAuthMoveDeviceGroupApp;
        private Button buttonOK;
        private Button buttonCancel;

        public CDiaglogManager()
        {
            InitializeComponent();

            CViewAppMain main = CAppKernel.ViewAppMain;
            checkBoxAuthTotalApp.Checked = main.AuthTotalApp != 0;
            checkBoxAuthDelDeviceApp.Checked = main.AuthDelDeviceApp != 0;
            checkBoxAuthCreDeviceApp.Checked = main.AuthCreDeviceApp != 0;
            checkBoxAuthDelDeviceGroupApp.Checked = main.AuthDelDeviceGroupApp != 0;
            checkBoxAuthCreDeviceGroupApp.Checked = main.AuthCreDeviceGroupApp != 0;
            checkBoxAuthRegDeviceApp.Checked = main.AuthRegDeviceApp != 0;
            checkBoxAuthSetDeviceParaApp.Checked = main.AuthSetDeviceParaApp != 0;
            checkBoxAuthMoveDeviceApp.Checked = main.AuthMoveDeviceApp != 0;
            checkBoxAuthMoveDeviceGroupApp.Checked = main.AuthMoveDeviceGroupApp != 0;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            CViewAppMain main = CAppKernel.ViewAppMain;
            main.AuthTotalApp = (byte)(checkBoxAuthTotalApp.Checked ? 1 : 0);
            main.AuthDelDeviceApp = (byte)(checkBoxAuthDelDeviceApp.Checked ? 1 : 0);
            main.AuthCreDeviceApp = (byte)(checkBoxAuthCreDeviceApp.Checked ? 1 : 0);
            main.AuthDelDeviceGroupApp = (byte)(checkBoxAuthDelDeviceGroupApp.Checked ? 1 : 0);
            main.AuthCreDeviceGroupApp = (byte)(checkBoxAuthCreDeviceGroupApp.Checked ? 1 : 0);
            main.AuthRegDeviceApp = (byte)(checkBoxAuthRegDeviceApp.Checked ? 1 : 0);
            main.AuthSetDeviceParaApp = (byte)(checkBoxAuthSetDeviceParaApp.Checked ? 1 : 0);
            main.AuthMoveDeviceApp = (byte)(checkBoxAuthMoveDeviceApp.Checked ? 1 : 0);
            main.AuthMoveDeviceGroupApp = (byte)(checkBoxAuthMoveDeviceGroupApp.Checked ? 1 : 0);
            // Setting DialogResult before Close is what makes ShowDialog report OK to the caller.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Builds one auto-sized box at x 16 and the given top, and adds it to the form's controls
        /// itself, so InitializeComponent does not add the boxes again.
        /// </summary>
        private CheckBox NewCheckBox(string name, string text, int top)
        {
            CheckBox box = new CheckBox();
            box.AutoSize = true;
            box.Location = new System.Drawing.Point(16, top);
            box.Name = name;
            box.Text = text;
            Controls.Add(box);
            return box;
        }

        /// <summary>
        /// The boxes sit 24 pixels apart from 12 to 204, with the buttons below at 240. Cancel
        /// needs no handler: its DialogResult closes a modal dialog, and CancelButton maps the
        /// Escape key to it.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.checkBoxAuthTotalApp = NewCheckBox("checkBoxAuthTotalApp", "Use the whole application", 12);
            this.checkBoxAuthDelDeviceApp = NewCheckBox("checkBoxAuthDelDeviceApp", "Delete devices", 36);
            this.checkBoxAuthCreDeviceApp = NewCheckBox("checkBoxAuthCreDeviceApp", "Create devices", 60);
            this.checkBoxAuthDelDeviceGroupApp = NewCheckBox("checkBoxAuthDelDeviceGroupApp", "Delete device groups", 84);
            this.checkBoxAuthCreDeviceGroupApp = NewCheckBox("checkBoxAuthCreDeviceGroupApp", "Create device groups", 108);
            this.checkBoxAuthRegDeviceApp = NewCheckBox("checkBoxAuthRegDeviceApp", "Register devices", 132);
            this.checkBoxAuthSetDeviceParaApp = NewCheckBox("checkBoxAuthSetDeviceParaApp", "Set device parameters", 156);
            this.checkBoxAuthMoveDeviceApp = NewCheckBox("checkBoxAuthMoveDeviceApp", "Move devices", 180);
            this.checkBoxAuthMoveDeviceGroupApp = NewCheckBox("checkBoxAuthMoveDeviceGroupApp", "Move device groups", 204);
            // 
            // buttonOK
            // 
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonOK.Location = new System.Drawing.Point(56, 240);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(137, 240);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.Text = "Cancel";
            // 
            // CDiaglogManager
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(228, 275);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CDiaglogManager";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Management rights";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
