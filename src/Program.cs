/*
 * Starts the application as a single instance. A named mutex, keyed on the AppDeftTitle resource
 * string, makes a second copy exit. A splash form shows while the main form is built. The main
 * form runs only if its constructor did not throw. On exit, AppKernel is disposed if it is set,
 * and the process ends.
 */
using System;
using System.Threading;
using System.Windows.Forms;
namespace FenroLia
{
    static class Program
    {
        private static bool _AppInitFailed = false;
        private static Mutex appMutex = null;
        public static bool AppInitFailed
        {
            get { return _AppInitFailed; }
            set { _AppInitFailed = value; }
        }

        public static Mutex AppMutex
        {
            get { return appMutex; }
        }
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            //查看是否程序以运行
            bool bCreatedNew = false;
            // The mutex sits in a static field, so it stays referenced while the process runs;
            // bCreatedNew comes back false when another process already holds that name.
            appMutex = new Mutex(false, FenroLia.Properties.Resources.AppDeftTitle, out bCreatedNew);
            if (!bCreatedNew)
            { //已有程序处于运行，不能创建新的实例
                MessageBox.Show("System has been running another instance", "Application Loadding Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Environment.Exit(0);
            }
            Application.EnableVisualStyles();
            
            Control.CheckForIllegalCrossThreadCalls = false;
            
            Application.SetCompatibleTextRenderingDefault(false);
            CViewStartLogo logo = new CViewStartLogo();
            logo.Show();
            
            CViewAppMain main_app_form = null; 
            try
            {
                main_app_form = new CViewAppMain();
            }
            catch (System.Exception err)
            {
                MessageBox.Show(err.Message, "Application initialization error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // With this flag set, the else branch exits without ever running the form.
                AppInitFailed = true;
            }
            logo.Close();
            logo.Dispose();
            if (!AppInitFailed)
            {
                try
                {
                    Application.Run(main_app_form);
                }
                finally
                {
                    // The finally block runs even if the message loop throws, so cleanup and exit
                    // happen whichever way Run ends.
                    if (CAppKernel.AppKernel != null)
                        CAppKernel.AppKernel.Dispose();
                    GC.Collect();
                    Environment.Exit(0);
                }
            }
            else
            {
                Environment.Exit(0);
            }
        }
    }
}
