/*
 * Checks the main window as started: the title, menu, tool and status bars, the five docked views
 * and where they sit around the device area, the View items that hide and show them, the Help
 * boxes, the voice alarm switch and the exit confirmation. ViewItems and Views return matching
 * arrays, so index i of one belongs to index i of the other. The exit test ends the app and starts
 * it again on the same database, so later tests in the collection still find it running.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FenroLia.Properties;
using Xunit;

namespace FenroLia.Tests
{
    [Collection("App")]
    public class MainWindowTests
    {
        private readonly AppFixture app;

        public MainWindowTests(AppFixture app)
        {
            this.app = app;
            app.CloseStrayForms();
        }

        private static ToolStripMenuItem Item(string menu, string text)
        {
            // The top-level menu is matched by prefix and the item by exact text; First throws if
            // either is missing.
            ToolStripMenuItem top = CAppKernel.MenuMain.Items.OfType<ToolStripMenuItem>().First(i => i.Text.StartsWith(menu));
            return top.DropDownItems.OfType<ToolStripMenuItem>().First(i => i.Text == text);
        }

        private static ToolStripMenuItem[] ViewItems()
        {
            CMenuMain m = CAppKernel.MenuMain;
            // Order must match Views().
            return new[] { m.subMenuViewDevTree, m.subMenuViewOperLog, m.subMenuViewCommPrpty, m.subMenuViewTrapLog, m.subMenuViewDevRemark };
        }

        private static Control[] Views()
        {
            return new Control[] { CAppKernel.ViewDevTree, CAppKernel.ViewOperLog, CAppKernel.ViewCommPrpty,
                CAppKernel.ViewTrapLog, CAppKernel.ViewDevRemark };
        }

        /// <summary>
        /// Screen coordinates let views in different containers be compared.
        /// </summary>
        private static Rectangle Screen(Control c)
        {
            return c.RectangleToScreen(c.ClientRectangle);
        }

        [Fact]
        public void StartShowsTheWholeMainWindow()
        {
            app.Ui(() =>
            {
                // The title carries the registration state.
                Assert.Equal(Resources.AppDeftTitle + "  [Registered]", app.Main.Text);
                Assert.Same(CAppKernel.MenuMain, app.Main.MainMenuStrip);
                Assert.True(CAppKernel.MenuMain.Visible && CAppKernel.ToolBarMain.Visible && CAppKernel.StatusBarMain.Visible);
                // The menu row is above the tool bar row, and the panel shows both.
                Assert.True(CAppKernel.ToolBarMain.Top >= CAppKernel.MenuMain.Bottom);
                Assert.True(CAppKernel.StripContainer.TopToolStripPanel.Height >= CAppKernel.ToolBarMain.Bottom);
                Assert.Same(CAppKernel.StripContainer.BottomToolStripPanel, CAppKernel.StatusBarMain.Parent);
                Assert.All(Views(), v => Assert.True(v.Visible));
                Assert.All(ViewItems(), i => Assert.True(i.Checked && i.Tag is Crownwood.DotNetMagic.Docking.Content));
                // Tree left of the device area, properties and description right, logs below.
                Rectangle area = Screen(CAppKernel.ViewDevGroups);
                Assert.True(CAppKernel.ViewDevGroups.Visible && area.Width > 0 && area.Height > 0);
                // Right edge not past left edge: no overlap.
                Assert.True(Screen(CAppKernel.ViewDevTree).Right <= area.Left);
                Assert.True(Screen(CAppKernel.ViewCommPrpty).Left >= area.Right);
                Assert.True(Screen(CAppKernel.ViewDevRemark).Top >= Screen(CAppKernel.ViewCommPrpty).Bottom);
                Assert.True(Screen(CAppKernel.ViewOperLog).Top >= area.Bottom);
                Assert.True(Screen(CAppKernel.ViewTrapLog).Left >= Screen(CAppKernel.ViewOperLog).Right);
                Assert.Contains(CAppKernel.ViewOperLog.Items.Cast<ListViewItem>(),
                    i => i.Text == "LogonSystem" && i.SubItems[1].Text == "Startup" + Resources.AppDeftTitle);
            });
        }

        [Fact]
        public void ViewItemsHideAndShowTheirViews()
        {
            app.Ui(() =>
            {
                ToolStripMenuItem[] items = ViewItems();
                Control[] views = Views();
                for (int i = 0; i < items.Length; i++)
                {
                    // Each click toggles; after the first, exactly four of the five views are
                    // visible.
                    items[i].PerformClick();
                    Assert.False(items[i].Checked);
                    Assert.False(views[i].Visible);
                    Assert.Equal(4, views.Count(v => v.Visible));
                    items[i].PerformClick();
                    Assert.True(items[i].Checked);
                    Assert.True(views[i].Visible);
                }

                // Hidden all, the device area fills the whole work area.
                Item("View", "Hide all docked view").PerformClick();
                Assert.All(items, i => Assert.False(i.Checked));
                Assert.All(views, v => Assert.False(v.Visible));
                // With every view hidden, the device area takes the whole client size of the
                // content panel.
                Assert.Equal(CAppKernel.StripContainer.ContentPanel.ClientSize, CAppKernel.ViewDevGroups.Size);

                Item("View", "Show all docked view").PerformClick();
                Assert.All(items, i => Assert.True(i.Checked));
                Assert.All(views, v => Assert.True(v.Visible));
                Assert.True(CAppKernel.ViewDevGroups.Width < CAppKernel.StripContainer.ContentPanel.Width);
            });
        }

        [Fact]
        public void HelpShowsAboutAndRegistration()
        {
            string texts = null;
            app.Dialog<CFormAboutApp>(() => Item("Help", "About...").PerformClick(), f =>
            {
                // Joins the form title with the text of its direct child controls only; clicking
                // AcceptButton closes the form.
                texts = f.Text + "|" + string.Join("|", f.Controls.Cast<Control>().Select(c => c.Text));
                f.AcceptButton.PerformClick();
            });
            foreach (string text in new[] { Resources.AppDeftTitle, Resources.SoftwareOwner, Resources.ContactTel,
                Resources.Email, Resources.OICQ, Resources.LCName })
                Assert.Contains(text, texts);

            Assert.StartsWith("Registration Information: System has been registered",
                app.MessageBoxOf(() => Item("Help", "Registration Information").PerformClick()));
        }

        [Fact]
        public void VoiceAlarmMenuAndToolButtonSwitchTogether()
        {
            app.Ui(() =>
            {
                // Whichever control is clicked, AlarmSoundEn and both check marks flip together;
                // the second click restores the starting state.
                bool before = CAppKernel.AlarmSoundEn;
                ToolStripButton button = CAppKernel.ToolBarMain.toolButtonAlarmSound;
                ToolStripMenuItem item = CAppKernel.MenuMain.subMenuAlarmSound;
                Assert.Equal(before, button.Checked);

                button.PerformClick();
                Assert.Equal(!before, CAppKernel.AlarmSoundEn);
                Assert.Equal(!before, item.Checked);
                Assert.Equal(!before, button.Checked);

                item.PerformClick();
                Assert.Equal(before, CAppKernel.AlarmSoundEn);
                Assert.Equal(before, item.Checked);
                Assert.Equal(before, button.Checked);
            });
        }

        [Fact]
        public void ExitAsksAndYesLogsAndReleasesTheKernel()
        {
            ToolStripMenuItem exit = app.Ui(() => Item("File", "Exit"));
            // Answering "No" must leave the main window open and the kernel active.
            Assert.Equal("Confirme: Are you sure to exit from " + Resources.AppDeftTitle + "?",
                app.MessageBoxOf(() => exit.PerformClick(), "No"));
            Assert.True(app.Ui(() => app.Main.Visible && CAppKernel.IsKernelActive));

            // Begin is used because the click doesn't return until the box is answered;
            // CloseMessageBox answers "Yes".
            IAsyncResult started = app.Begin(() => exit.PerformClick());
            app.CloseMessageBox("Yes");
            // The click completes and the main form is disposed; the kernel then reports itself
            // inactive.
            Assert.True(AppFixture.WaitFor(() => started.IsCompleted && app.Main.IsDisposed));
            Assert.False(CAppKernel.IsKernelActive);

            // Started again on the same database (and the trap port, free again), the exit row is
            // the one before the new startup row.
            app.Start();
            Assert.Equal(new[] { "LogonSystem", "ExitSystem" },
                app.Ui(() => CAppKernel.ViewOperLog.Items.Cast<ListViewItem>().Take(2).Select(i => i.Text).ToArray()));
        }
    }
}
