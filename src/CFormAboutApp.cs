/*
 * A fixed-size About dialog whose designer-built controls are filled at construction with text and
 * the icon from the program's resources. InitializeComponent has to run first, because the
 * constructor then writes into the controls it creates. The OK button is both the accept and the
 * cancel button, so Enter, Escape and a click all close the dialog with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FenroLia
{
    /// <summary>
    /// Help > About: the program's icon and title, its owner and how to reach them, and the
    /// licensee.
    /// </summary>
    class CFormAboutApp : Form
    {
        private PictureBox pictureBoxIcon;
        private Label labelTitle;
        private Label labelOwner;
        private Label labelTel;
        private Label labelEmail;
        private Label labelOICQ;
        private Label labelLicensee;
        private Button buttonOK;

        // Required designer variable.
        private System.ComponentModel.IContainer components = null;

        public CFormAboutApp()
        {
            InitializeComponent();

            this.Icon = FenroLia.Properties.Resources.AppIcon;
            this.Text = "About " + FenroLia.Properties.Resources.AppDeftTitle;
            // The icon is turned into a bitmap because a PictureBox shows an Image; the 48 by 48
            // box centres it without scaling.
            this.pictureBoxIcon.Image = FenroLia.Properties.Resources.AppIcon.ToBitmap();
            this.labelTitle.Text = FenroLia.Properties.Resources.AppDeftTitle;
            this.labelOwner.Text = "Owner: " + FenroLia.Properties.Resources.SoftwareOwner;
            this.labelTel.Text = "Telephone: " + FenroLia.Properties.Resources.ContactTel;
            this.labelEmail.Text = "E-mail: " + FenroLia.Properties.Resources.Email;
            this.labelOICQ.Text = "OICQ: " + FenroLia.Properties.Resources.OICQ;
            this.labelLicensee.Text = "Licensed to: " + FenroLia.Properties.Resources.LCName;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pictureBoxIcon = new System.Windows.Forms.PictureBox();
            this.labelTitle = new System.Windows.Forms.Label();
            this.labelOwner = new System.Windows.Forms.Label();
            this.labelTel = new System.Windows.Forms.Label();
            this.labelEmail = new System.Windows.Forms.Label();
            this.labelOICQ = new System.Windows.Forms.Label();
            this.labelLicensee = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pictureBoxIcon
            // 
            this.pictureBoxIcon.Location = new System.Drawing.Point(16, 16);
            this.pictureBoxIcon.Name = "pictureBoxIcon";
            this.pictureBoxIcon.Size = new System.Drawing.Size(48, 48);
            this.pictureBoxIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            // 
            // labelTitle
            // 
            this.labelTitle.Font = new System.Drawing.Font(this.Font.FontFamily, 12F, System.Drawing.FontStyle.Bold);
            this.labelTitle.Location = new System.Drawing.Point(80, 16);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(300, 24);
            // 
            // labelOwner
            // 
            this.labelOwner.Location = new System.Drawing.Point(80, 50);
            this.labelOwner.Name = "labelOwner";
            this.labelOwner.Size = new System.Drawing.Size(300, 18);
            // 
            // labelTel
            // 
            this.labelTel.Location = new System.Drawing.Point(80, 72);
            this.labelTel.Name = "labelTel";
            this.labelTel.Size = new System.Drawing.Size(300, 18);
            // 
            // labelEmail
            // 
            this.labelEmail.Location = new System.Drawing.Point(80, 94);
            this.labelEmail.Name = "labelEmail";
            this.labelEmail.Size = new System.Drawing.Size(300, 18);
            // 
            // labelOICQ
            // 
            this.labelOICQ.Location = new System.Drawing.Point(80, 116);
            this.labelOICQ.Name = "labelOICQ";
            this.labelOICQ.Size = new System.Drawing.Size(300, 18);
            // 
            // labelLicensee
            // 
            this.labelLicensee.Location = new System.Drawing.Point(80, 138);
            this.labelLicensee.Name = "labelLicensee";
            this.labelLicensee.Size = new System.Drawing.Size(300, 18);
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(305, 170);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 24);
            this.buttonOK.Text = "OK";
            // 
            // CFormAboutApp
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonOK;
            this.ClientSize = new System.Drawing.Size(396, 208);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.pictureBoxIcon, this.labelTitle, this.labelOwner, this.labelTel,
                this.labelEmail, this.labelOICQ, this.labelLicensee, this.buttonOK});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CFormAboutApp";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
