using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FenroLia.Tests
{
    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }

    /// <summary>
    /// The program as Program.Main builds it (a fresh database beside it), with its main window
    /// run on its own UI thread, shared by every test class of the "App" collection.
    /// </summary>
    public class AppFixture : IDisposable
    {
        // The tests run in the test host's own application domain (xunit.runner.json): none is
        // unloaded at the end, which Mono can crash on. The test output is where this assembly is.
        private static readonly string Output = Path.GetDirectoryName(typeof(AppFixture).Assembly.Location) + "/";
        public static readonly string RepoRoot = FindRepoRoot();
        public CViewAppMain Main { get; private set; }

        private static System.Net.Sockets.TcpListener _RunLock;

        public AppFixture()
        {
            // One test run at a time on this machine (they share UDP 162 and the program's folder):
            // a listening loopback port serves as the lock, freed when the run ends.
            for (int i = 0; _RunLock == null; i++)
            {
                try
                {
                    System.Net.Sockets.TcpListener run = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 47162);
                    run.Start();
                    _RunLock = run;
                }
                catch (System.Net.Sockets.SocketException)
                {
                    if (i > 1800)
                        throw;
                    Thread.Sleep(1000);
                }
            }
            foreach (string name in new[] { "FenroLia.db", "traplogs", "operlogs" })
            {
                string path = Path.Combine(Application.StartupPath, name);
                if (File.Exists(path))
                    File.Delete(path);
                if (Directory.Exists(path))
                    Directory.Delete(path, true);
            }
            // Under Mono the program's folder (Application.StartupPath) is the test host's, not
            // the test output's: the files the program reads beside its exe are copied there.
            string output = Output;
            foreach (string file in Directory.GetFiles(output, "*", SearchOption.AllDirectories))
            {
                string relative = file.Substring(output.Length).TrimStart('/');
                if (relative.StartsWith("mibs/") || relative.StartsWith("alarmwavs/") || relative == "FenroLia.sql")
                {
                    string target = Path.Combine(Application.StartupPath, relative);
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    File.Copy(file, target, true);
                }
            }
            // No sound device here: the alarm sounds play into ALSA's null device.
            Environment.SetEnvironmentVariable("ALSA_CONFIG_PATH", "/usr/share/alsa/alsa.conf:" + Path.Combine(RepoRoot, "stubs/alsa-null.conf"));
            Start();
        }

        /// <summary>
        /// Builds the main window on a new UI thread and waits until it is shown.
        /// </summary>
        public void Start()
        {
            ManualResetEvent ready = new ManualResetEvent(false);
            Exception error = null;
            Thread ui = new Thread(() =>
            {
                Control.CheckForIllegalCrossThreadCalls = false;
                try
                {
                    Main = new CViewAppMain();
                }
                catch (Exception ex)
                {
                    error = ex;
                    ready.Set();
                    return;
                }
                Main.Shown += (s, e) => ready.Set();
                Application.Run(Main);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            if (!ready.WaitOne(60000))
                throw new TimeoutException("The main window did not show.");
            if (error != null)
                throw error;
        }

        /// <summary>
        /// Ends the program the way File > Exit does after "Yes" (exit row, kernel released), then
        /// starts it again on the same database.
        /// </summary>
        public void Restart()
        {
            Exit();
            Start();
        }

        public void Exit()
        {
            Ui(() =>
            {
                typeof(CViewAppMain).GetMethod("CViewAppMain_FormClosed", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(Main, new object[] { Main, new FormClosedEventArgs(CloseReason.UserClosing) });
                Main.Dispose();
            });
        }

        public void Ui(Action action)
        {
            Ui<object>(() => { action(); return null; });
        }

        /// <summary>
        /// Runs a function on the UI thread; a UI thread that does not answer fails the test
        /// instead of stopping the run.
        /// </summary>
        public T Ui<T>(Func<T> func)
        {
            IAsyncResult started = Main.BeginInvoke(func);
            if (!started.AsyncWaitHandle.WaitOne(60000))
                throw new TimeoutException("The UI thread did not answer.");
            return (T)Main.EndInvoke(started);
        }

        /// <summary>
        /// Starts an action on the UI thread without waiting for it (it may open a modal dialog).
        /// </summary>
        public IAsyncResult Begin(Action trigger)
        {
            return Main.BeginInvoke(trigger);
        }

        /// <summary>
        /// Waits until the started action has returned.
        /// </summary>
        public void End(IAsyncResult started)
        {
            if (!started.AsyncWaitHandle.WaitOne(30000))
                throw new TimeoutException("The action did not return.");
            Main.EndInvoke(started);
        }

        /// <summary>
        /// Waits for an open, visible form of type T other than the main window.
        /// </summary>
        public T WaitForm<T>() where T : Form
        {
            return (T)WaitForm(f => f is T);
        }

        private Form WaitForm(Func<Form, bool> match, bool answerExitQuestion = true)
        {
            for (int i = 0; i < 300; i++)
            {
                Form found = Ui(() => Application.OpenForms.Cast<Form>().LastOrDefault(f => f != Main && !f.IsDisposed && f.Visible && match(f)));
                if (found != null)
                    return found;
                // Under Xvfb, Mono now and then hands the main window a close request that no test
                // made (seen in CI and here): its exit question is answered "No", as a user who did
                // not ask to exit would answer it.
                if (answerExitQuestion)
                    AnswerNo(f => f.GetType().Name == "MessageBoxForm" && f.Text == "Confirme");
                Thread.Sleep(100);
            }
            throw new TimeoutException("No such form was shown; open: " + Ui(() => string.Join(" | ", Application.OpenForms.Cast<Form>()
                .Select(f => f.GetType().Name + " \"" + f.Text + "\" " + string.Join(",", f.Controls.OfType<Button>().Select(b => b.Text))))));
        }

        /// <summary>
        /// Closes the dialogs and message boxes that a failed test left open (a message box as
        /// "No" would), so that its failure does not spread to the tests after it.
        /// </summary>
        public void CloseStrayForms()
        {
            for (int i = 0; i < 20 && AnswerNo(f => f.Modal); i++)
                Thread.Sleep(200);
        }

        /// <summary>
        /// Answers "No" to every open, visible form (other than the main window) that matches;
        /// tells whether there was one.
        /// </summary>
        private bool AnswerNo(Func<Form, bool> stray)
        {
            return Ui(() =>
            {
                Form[] forms = Application.OpenForms.Cast<Form>().Where(f => f != Main && !f.IsDisposed && f.Visible && stray(f)).ToArray();
                foreach (Form f in forms)
                    f.DialogResult = DialogResult.No;
                return forms.Length > 0;
            });
        }

        /// <summary>
        /// Waits for a message box, returns "caption: text" and clicks its button as a user would.
        /// </summary>
        public string CloseMessageBox(string button = "OK")
        {
            Func<Form, Button> buttonOf = f => f.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == button);
            // A box without buttons yet is answered directly, as its button would answer.
            Form box = WaitForm(f => f.GetType().Name == "MessageBoxForm" && (buttonOf(f) != null || !f.Controls.OfType<Button>().Any()), button == "OK");
            return Ui(() =>
            {
                string text = box.Text + ": " + box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
                Button answer = buttonOf(box);
                if (answer != null)
                    answer.PerformClick();
                else
                    box.DialogResult = (DialogResult)Enum.Parse(typeof(DialogResult), button);
                return text;
            });
        }

        /// <summary>
        /// Runs a trigger that opens a modal T, drives T on the UI thread, and waits for the trigger.
        /// </summary>
        public void Dialog<T>(Action trigger, Action<T> drive) where T : Form
        {
            IAsyncResult started = Begin(trigger);
            T form = WaitForm<T>();
            Ui(() => drive(form));
            End(started);
        }

        /// <summary>
        /// Runs a trigger that shows a message box; returns the box's "caption: text".
        /// </summary>
        public string MessageBoxOf(Action trigger, string button = "OK")
        {
            IAsyncResult started = Begin(trigger);
            string text = CloseMessageBox(button);
            End(started);
            return text;
        }

        /// <summary>
        /// The control of that name inside a form or control.
        /// </summary>
        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).First();
        }

        /// <summary>
        /// Polls a condition until it holds or the time runs out.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int timeoutMs = 10000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < timeoutMs)
            {
                if (condition())
                    return true;
                Thread.Sleep(100);
            }
            return condition();
        }

        public void Dispose()
        {
            try
            {
                Exit();
            }
            catch (Exception)
            {
            }
        }

        private static string FindRepoRoot()
        {
            DirectoryInfo dir = new DirectoryInfo(Output);
            while (dir != null && !Directory.Exists(Path.Combine(dir.FullName, "stubs")))
                dir = dir.Parent;
            return dir == null ? null : dir.FullName;
        }
    }

    /// <summary>
    /// A device stand-in: Debian's snmpd with one of the stubs/*.conf configurations, listening
    /// on UDP 161 of a loopback address. Disposing it stops it.
    /// </summary>
    public class Snmpd : IDisposable
    {
        private readonly Process _Process;

        private Snmpd(Process process)
        {
            _Process = process;
        }

        public static Snmpd Start(string conf, string address)
        {
            ProcessStartInfo info = new ProcessStartInfo("/usr/sbin/snmpd",
                "-f -Lo -C -c " + Path.Combine(AppFixture.RepoRoot, conf) + " -p /tmp/snmpd-" + address + ".pid udp:" + address + ":161");
            info.WorkingDirectory = AppFixture.RepoRoot;
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            Process process = Process.Start(info);
            process.OutputDataReceived += (s, e) => { };
            process.ErrorDataReceived += (s, e) => { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            Thread.Sleep(800);
            return new Snmpd(process);
        }

        /// <summary>
        /// Runs one of Debian's SNMP tools (snmptrap, snmpget, snmpset, ...) and returns its output.
        /// </summary>
        public static string Tool(string tool, string args)
        {
            ProcessStartInfo info = new ProcessStartInfo("/usr/bin/" + tool, args);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            Process process = Process.Start(info);
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit(10000);
            return output;
        }

        public void Dispose()
        {
            if (!_Process.HasExited)
            {
                _Process.Kill();
                _Process.WaitForExit(5000);
            }
        }
    }
}
