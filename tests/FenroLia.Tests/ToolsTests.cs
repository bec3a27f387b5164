/*
 * Drives the application's menus and dialogs through the shared AppFixture. Work on controls runs
 * on the UI thread through app.Ui, and a click that opens a modal dialog starts with app.Begin and
 * is awaited with app.End. WaitForm, Find and MessageBoxOf locate forms, controls and message
 * boxes. Each test puts back what it changes, such as the parameter right and the gateway phone
 * numbers, so the next test in the App collection starts from the same state. Menu items are
 * picked by their position in MenuMain, so these indexes must change whenever the menu layout
 * does.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace FenroLia.Tests
{
    /// <summary>
    /// Tools (PING, real-time analyzer), the View extras (background image, rights) and the
    /// short-message gateway settings.
    /// </summary>
    [Collection("App")]
    public class ToolsTests
    {
        private readonly AppFixture app;

        public ToolsTests(AppFixture app)
        {
            this.app = app;
            app.CloseStrayForms();
        }

        [Fact]
        public void AnalyzerListsTheSelectedDevicesValueEachSecondWhileShown()
        {
            // A loopback address of its own, so this agent does not clash with the stubs of other
            // tests.
            const string addr = "127.0.0.24";
            using (Snmpd.Start("stubs/wos3k.conf", addr))
            {
                ToolStripMenuItem item = app.Ui(() => CAppKernel.MenuMain.subMenuRTVarsEn);
                app.Ui(() =>
                {
                    // The device is shown in the tree but not registered, which is why the
                    // unregistered group is searched to select it.
                    CDeviceBase dev = CAppKernel.GetDevice(addr) ?? new CDeviceBase(addr, CDatabaseEngine.NetTypes.DeviceIP);
                    dev.ShowNode();
                    foreach (TreeNode node in CAppKernel.ViewDevTree.MainGroupUnregister.Nodes)
                        if (node.Tag == dev)
                            CAppKernel.ViewDevTree.SelectedNode = node;
                    // Clicking while the device is selected opens the analyzer for that device.
                    item.PerformClick();
                });
                CDialogRTVars form = app.WaitForm<CDialogRTVars>();
                ListView list = AppFixture.Find<ListView>(form, "listViewValues");
                app.Ui(() =>
                {
                    Assert.True(item.Checked);
                    TextBox suffix = AppFixture.Find<TextBox>(form, "textBoxExtraOid");
                    // The default OID suffix is .0; .11 points the analyzer at row 11, which the
                    // stub answers for.
                    Assert.Equal(".0", suffix.Text);
                    suffix.Text = ".11";
                    ComboBox param = AppFixture.Find<ComboBox>(form, "comboBoxParams");
                    // Picks the parameter by its display text in the combo box.
                    param.SelectedIndex = param.Items.IndexOf("Host temperature (wos3kHostTemperature)");
                });
                Stopwatch watch = Stopwatch.StartNew();
                // Reaching three entries at one per second takes at least about two seconds, hence
                // the 1500 ms lower bound.
                Assert.True(AppFixture.WaitFor(() => app.Ui(() => list.Items.Count) >= 3));
                Assert.InRange(watch.ElapsedMilliseconds, 1500, 10000);
                // The third entry's value column: the stub's raw reading shown scaled, with its
                // unit.
                Assert.Equal("25.3℃", app.Ui(() => list.Items[2].SubItems[1].Text));

                // A second click on the checked item hides the form and clears the check.
                app.Ui(() => item.PerformClick());
                Assert.False(app.Ui(() => form.Visible || item.Checked));
                int count = app.Ui(() => list.Items.Count);
                // 2.5 s is more than two update periods, so an unchanged count shows the updates
                // stopped.
                Thread.Sleep(2500);
                Assert.Equal(count, app.Ui(() => list.Items.Count));
            }
        }

        [Fact]
        public void RightsDialogWritesBackAndSetDeviceParametersGatesWos3kSettings()
        {
            // Item 7 of the View menu; the next line checks its text, so a moved item fails here
            // rather than later.
            ToolStripItem rights = app.Ui(() => ViewMenu().DropDownItems[7]);
            Assert.Equal("Management rights", rights.Text);
            // Turns off the right to set device parameters and confirms with OK.
            SetParamsRight(false, "buttonOK");
            try
            {
                // The three rights read as bytes: only the set-parameters right is off, while the
                // total and register rights stay on.
                Assert.Equal(new byte[] { 0, 1, 1 }, app.Ui(() => new[] { app.Main.AuthSetDeviceParaApp, app.Main.AuthTotalApp, app.Main.AuthRegDeviceApp }));
                CViewWos3K view = app.Ui(() => new CViewWos3K());
                TextBox eq = AppFixture.Find<TextBox>(view, "textBox1EQ");
                // OnDoubleClick is protected, so reflection calls it to act as a double click on
                // the EQ box.
                MethodInfo dblclick = typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic);
                Assert.Equal("Invalid operation: Your user group has no right to modify the parameters！",
                    app.MessageBoxOf(() => dblclick.Invoke(eq, new object[] { EventArgs.Empty })));
                app.Ui(() => view.Dispose());
                // Cancel writes nothing back.
                SetParamsRight(true, "buttonCancel");
                // Still 0 after Cancel, even though the box was checked in the dialog.
                Assert.Equal(0, app.Ui(() => app.Main.AuthSetDeviceParaApp));
            }
            finally
            {
                // Restores the right even when an assert failed, so later tests can still set
                // parameters.
                SetParamsRight(true, "buttonOK");
            }
            Assert.Equal(1, app.Ui(() => app.Main.AuthSetDeviceParaApp));
        }

        [Fact]
        public void PingRefusesTextThatIsNoAddress()
        {
            // Item 2 of the fourth main menu opens a modal input dialog, so the click is started
            // with Begin and the test waits for the dialog.
            ToolStripItem ping = app.Ui(() => ((ToolStripMenuItem)CAppKernel.MenuMain.Items[3]).DropDownItems[2]);
            IAsyncResult started = app.Begin(() => ping.PerformClick());
            CDialogInputString dialog = app.WaitForm<CDialogInputString>();
            app.Ui(() =>
            {
                AppFixture.Find<TextBox>(dialog, "textBoxInput").Text = "192.168.0.x";
                AppFixture.Find<Button>(dialog, "buttonOK").PerformClick();
            });
            // The input error appears in a message box; CloseMessageBox closes it and returns its
            // text.
            Assert.StartsWith("Input error: ", app.CloseMessageBox());
            // Waits for the click handler to return now that the dialog is gone.
            app.End(started);
        }

        [Fact]
        public void BackgroundImageItemShowsTheChosenImage()
        {
            // An unusual 7 by 5 size, so that the loaded background can be told apart by its size.
            string file = Path.Combine(Path.GetTempPath(), "fenrolia-background.png");
            using (Bitmap bitmap = new Bitmap(7, 5))
                bitmap.Save(file, System.Drawing.Imaging.ImageFormat.Png);
            ToolStripItem item = app.Ui(() => ViewMenu().DropDownItems[6]);
            IAsyncResult started = app.Begin(() => item.PerformClick());
            // The open-file dialog that the menu item shows.
            Form form = app.WaitForm<Form>();
            app.Ui(() =>
            {
                // Mono's open-file dialog: its file name box and Open button.
                form.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                form.Controls.OfType<Button>().First(b => b.Text == "Open").PerformClick();
            });
            app.End(started);
            // The chosen image becomes the background of the device-group view.
            Assert.Equal(new Size(7, 5), app.Ui(() => CAppKernel.ViewDevGroups.BackgroundImage.Size));
        }

        [Fact]
        public void GatewayDialogKeepsRecipientsAndPortsOpenOnlyWhenTheyExist()
        {
            // Item 0 of the second main menu opens the gateway dialog.
            ToolStripItem item = app.Ui(() => ((ToolStripMenuItem)CAppKernel.MenuMain.Items[1]).DropDownItems[0]);
            try
            {
                app.Dialog<CDialogSMG>(() => item.PerformClick(), d =>
                {
                    // With an empty port name there is no port to open, so OK can save without
                    // one.
                    AppFixture.Find<ComboBox>(d, "comboBoxPortName").Text = "";
                    AppFixture.Find<TextBox>(d, "textBoxPhoneNumbers").Text = "13800000001,13800000002";
                    AppFixture.Find<Button>(d, "buttonOK").PerformClick();
                });
                // OK writes the numbers to the application settings.
                Assert.Equal("13800000001,13800000002", Properties.Settings.Default.SMGPhoneNumbers);
                // Reopening the dialog shows the saved numbers; Cancel leaves them unchanged.
                app.Dialog<CDialogSMG>(() => item.PerformClick(),
                    d =>
                    {
                        Assert.Equal("13800000001,13800000002", AppFixture.Find<TextBox>(d, "textBoxPhoneNumbers").Text);
                        AppFixture.Find<Button>(d, "buttonCancel").PerformClick();
                    });
                // No gateway set: nothing to open, nothing sent, no error.
                Assert.True(CDialogSMG.OpenPort(""));
                CDialogSMG.SendShortMessage("{NetAddr=127.0.0.1 MSG=test}");
                // A port name that does not exist gives false.
                Assert.False(CDialogSMG.OpenPort("/dev/fenrolia-no-such-port"));
            }
            finally
            {
                // Clears the saved numbers so later runs start without recipients.
                Properties.Settings.Default.SMGPhoneNumbers = "";
                Properties.Settings.Default.Save();
            }
        }

        private static ToolStripMenuItem ViewMenu()
        {
            // Item 4 of the main menu is the View menu.
            return (ToolStripMenuItem)CAppKernel.MenuMain.Items[4];
        }

        private void SetParamsRight(bool allowed, string button)
        {
            // Opens the rights dialog from View item 7, sets the set-parameters box and closes the
            // dialog with the named button.
            app.Dialog<CDiaglogManager>(() => ViewMenu().DropDownItems[7].PerformClick(), d =>
            {
                AppFixture.Find<CheckBox>(d, "checkBoxAuthSetDeviceParaApp").Checked = allowed;
                AppFixture.Find<Button>(d, button).PerformClick();
            });
        }
    }
}
