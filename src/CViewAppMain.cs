/*
 * Runs the application's main window. Construction builds the designer parts, hands the components
 * container and the form to a new CAppKernel, titles and centres the window, writes a startup
 * entry to the operation log, marks the kernel active and then starts a five-second timer. On each
 * tick the form compares the current day of year with a stored day. When the day has changed, it
 * asks the kernel's operation-log and trap-log views to move their tables into text files. Closing
 * asks for Yes/No confirmation, then stops the timer, logs the exit and disposes the kernel.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Security.Cryptography;
using System.Collections;
using System.ComponentModel;

using static FenroLia.CDatabaseEngine;

namespace FenroLia
{
    public class CViewAppMain : Form
    {
        // the bool value if the app is ready to run,;
        private bool _GoRun = true;

        public bool GoRun
        {
            get { return _GoRun; }
            set { _GoRun = value; }
        }

        /// <summary>
        /// This class only stores the per-user authorization table and hands it back through
        /// UserAuthorHash; it never reads its entries.
        /// </summary>
        private Hashtable _UserAuthorHash;

        /// <summary>
        /// Holds one permission byte per action, each starting at 1; this class never reads them
        /// and only passes values in and out through the matching properties.
        /// </summary>
        private byte _AuthTotalApp = 1;
        private byte _AuthDelDeviceApp = 1;
        private byte _AuthCreDeviceApp = 1;
        private byte _AuthDelDeviceGroupApp = 1;
        private byte _AuthCreDeviceGroupApp = 1;
        private byte _AuthRegDeviceApp = 1;
        private byte _AuthSetDeviceParaApp = 1;
        private byte _AuthMoveDeviceApp = 1;
        private byte _AuthMoveDeviceGroupApp = 1;

        private int _UserID;

        public Hashtable UserAuthorHash
        {
            get { return _UserAuthorHash; }
            set { _UserAuthorHash = value; }
        }

        public byte AuthTotalApp
        {
            get { return _AuthTotalApp; }
            set { _AuthTotalApp = value; }
        }

        public byte AuthDelDeviceApp
        {
            get { return _AuthDelDeviceApp; }
            set { _AuthDelDeviceApp = value; }
        }

        public byte AuthCreDeviceApp
        {
            get { return _AuthCreDeviceApp; }
            set { _AuthCreDeviceApp = value; }
        }

        public byte AuthDelDeviceGroupApp
        {
            get { return _AuthDelDeviceGroupApp; }
            set { _AuthDelDeviceGroupApp = value; }
        }

        public byte AuthCreDeviceGroupApp
        {
            get { return _AuthCreDeviceGroupApp; }
            set { _AuthCreDeviceGroupApp = value; }
        }

        public byte AuthRegDeviceApp
        {
            get { return _AuthRegDeviceApp; }
            set { _AuthRegDeviceApp = value; }
        }

        public byte AuthSetDeviceParaApp
        {
            get { return _AuthSetDeviceParaApp; }
            set { _AuthSetDeviceParaApp = value; }
        }

        public byte AuthMoveDeviceApp
        {
            get { return _AuthMoveDeviceApp; }
            set { _AuthMoveDeviceApp = value; }
        }

        public byte AuthMoveDeviceGroupApp
        {
            get { return _AuthMoveDeviceGroupApp; }
            set { _AuthMoveDeviceGroupApp = value; }
        }

        public int UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }

        /// <summary>
        /// Built once when the class is first used by joining four resource strings, with a newline
        /// after each one, including the last.
        /// </summary>
        static string NAGstring = FenroLia.Properties.Resources.NAGStr1 + "\n" +
            FenroLia.Properties.Resources.NAGStr2 + "\n" +
            FenroLia.Properties.Resources.NAGStr3 + "\n" +
            FenroLia.Properties.Resources.NAGStr4 + "\n";

        //判断是否注册，
        public static Boolean appTitleIf = false;

        private Timer timerMainwork;

        /// <summary>
        /// Holds the day of year seen when the class loaded; the timer compares against it to
        /// detect a new day. Because it is static, every instance of the form shares it.
        /// </summary>
        private static int lastday = DateTime.Now.DayOfYear;
        /// <summary>
        /// Parsed with Convert.ToInt32 when the class loads, so a non-numeric resource makes the
        /// type initializer throw.
        /// </summary>
        private static int mslc = Convert.ToInt32(FenroLia.Properties.Resources.MSLC);
        private static Random nagrnd = new Random();

        // Required designer variable.
        private System.ComponentModel.IContainer components;

        public CViewAppMain()
        {
            // Required for Windows Form Designer support
            components = new System.ComponentModel.Container();
            // InitializeComponent assigns a fresh container again and places the timer in it; that
            // second container is the one passed to CAppKernel and later disposed in Dispose.
            InitializeComponent();

            // Create CAppKernel to manage GUI applications.
            new CAppKernel(this.components, this);

            // Init Main-Window.
            this.MinimumSize = this.Size;
            this.Icon = FenroLia.Properties.Resources.AppIcon;
            // The suffix is chosen from the static appTitleIf at construction time; changing the
            // flag later does not retitle an open window.
            this.Text = FenroLia.Properties.Resources.AppDeftTitle + (appTitleIf ? "  [Registered]" : "  [Unregistered]");
            // Centres on the primary screen, for example x = (1920 - 800) / 2 = 560 for an
            // 800-wide window on a 1920-wide screen.
            this.Location = new System.Drawing.Point((System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width - this.Width) / 2, 
                (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - this.Height) / 2);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Invalidate(true);

            // The startup entry is written before the kernel is flagged active and before the
            // timer starts, so it comes ahead of any archive the timer triggers.
            CAppKernel.ViewOperLog.InsertOperLog(CDatabaseEngine.OperLogTypes.LogonSystem, 
                "Startup" + 
                FenroLia.Properties.Resources.AppDeftTitle);

            CAppKernel.IsKernelActive = true;

            this.timerMainwork.Enabled = true;
        }

        private void CViewAppMain_FormClosing(object sender, FormClosingEventArgs e)
        {

            // Cancelling the event keeps the form open; only a Yes answer lets closing continue to
            // FormClosed.
            if (DialogResult.No == MessageBox.Show("Are you sure to exit from " + FenroLia.Properties.Resources.AppDeftTitle + "?", "Confirme",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                e.Cancel = true;
            }

        }

        private void CViewAppMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The timer stops first so that no tick can start an archive while the exit entry is
            // written and the kernel is disposed.
            this.timerMainwork.Enabled = false;

            lock (CAppKernel.ViewOperLog)
            {
                CAppKernel.ViewOperLog.InsertOperLog(CDatabaseEngine.OperLogTypes.ExitSystem, 
                    "Exit" + 
                    FenroLia.Properties.Resources.AppDeftTitle);
            }

            // The kernel is disposed last, after the exit entry, and only when it exists.
            if (CAppKernel.AppKernel != null) CAppKernel.AppKernel.Dispose();
        }


        private void timerMainwork_Tick(object sender, EventArgs e)
        {
            DateTime nowTime = DateTime.Now;
            // DayOfYear also changes at the year boundary, going from 365 or 366 back to 1.
            // Updating lastday before archiving makes each change trigger exactly one archive.
            if (nowTime.DayOfYear != lastday)
            {
                lastday = DateTime.Now.DayOfYear;
                CAppKernel.ViewOperLog.MoveOperLogTableToTextFile();
                CAppKernel.ViewTrapLog.MoveTrapLogTableToTextFile();
            }
        }


        /// <summary>
        /// 释放新建的窗口
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Any exception during disposal is swallowed, and only its Source is written to the
            // console.
            try
            {
                if (disposing)
                {
                    // Release the components
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Console.Write(ex.Source);
            }
        }

        /// <summary>
        /// Creates the container and the 5000 ms timer wired to timerMainwork_Tick, sets an 800x600
        /// minimum size and hooks both closing handlers; the constructor later replaces the minimum
        /// size with the actual size.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.timerMainwork = new System.Windows.Forms.Timer(components);

            this.SuspendLayout();
            // 
            // timerMainwork
            // 
            this.timerMainwork.Interval = 5000;
            this.timerMainwork.Tick += new System.EventHandler(this.timerMainwork_Tick);

            // CViewAppMain
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(792, 573);
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "CViewAppMain";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormClosed += new FormClosedEventHandler(CViewAppMain_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CViewAppMain_FormClosing);
            this.ResumeLayout(false);

        }
    }
}
