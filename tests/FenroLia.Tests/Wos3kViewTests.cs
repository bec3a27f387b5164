/*
 * UI tests that drive the WOS3000 device view against a local SNMP agent started from
 * stubs/wos3k.conf, checking what the view shows, how it reacts to input and what it writes back
 * to the agent. ShowView registers the agent's address as a WOS3000 device, waits until it is
 * online and places its view in the shared device area. The test then works the view through the
 * AppFixture helpers on the UI thread. Writes are confirmed by reading the agent's values back
 * with snmpget, and Dispose empties the device area after each test. Modal dialogs are opened with
 * app.Begin so that the test thread can answer them before calling app.End.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using adventnet.snmp.snmp2;
using Xunit;

namespace FenroLia.Tests
{
    /// <summary>
    /// The WOS3000 view of the stubs/wos3k.conf stand-in (receiver in slot 1, return receiver 2,
    /// transmitter 3, optical switch 4, RF switch 5), shown in the device area as selecting the
    /// registered, online device shows it.
    /// </summary>
    [Collection("App")]
    public class Wos3kViewTests : IDisposable
    {
        /// <summary>
        /// Address the agent listens on; ShowView registers the device under it, and Get queries
        /// it.
        /// </summary>
        private const string Addr = "127.0.0.2";
        private const string Oid = ".1.3.6.1.4.1.2000.1.3000.1.";
        // A poll pass takes a few seconds on a busy machine.
        private const int Poll = 30000;
        /// <summary>
        /// Shared fixture: the Collection attribute places these tests in the "App" collection, so
        /// xUnit runs them one after another against the same application.
        /// </summary>
        private readonly AppFixture app;

        public Wos3kViewTests(AppFixture app)
        {
            this.app = app;
            // Forms left open by an earlier test would be picked up by WaitForm or a message-box
            // helper, so they are closed first.
            app.CloseStrayForms();
        }

        /// <summary>
        /// Clears the device area after each test: the view's polling threads stop with it.
        /// </summary>
        public void Dispose()
        {
            // Passing null to AddDeviceViewObject removes the current view, so the next test's
            // ShowView finds exactly one CViewWos3K.
            app.Ui(() => CAppKernel.ViewDevGroups.AddDeviceViewObject(null));
        }

        [Fact]
        public void ShowsHostValuesSupplyColoursAndConnection()
        {
            using (StandIn("stubs/wos3k.conf"))
            {
                CViewWos3K view = ShowView();
                // Waiting for the first reading means at least one poll pass has finished, so the
                // host values asserted next are already filled in.
                Assert.True(AppFixture.WaitFor(() => Text(view, "textBox0MP24V") == "24.1V", Poll));
                Assert.Equal(new[] { "10.0.0.30", "10.0.0.1", "255.255.255.0", "25.3℃", "7.5Hours", "1.2" },
                    new[] { "textBox0HostIp", "textBox0Gateway", "textBox0Subnet", "textBox0HostTemp", "textBox0HostTotal", "textBox0HostVer" }.Select(n => Text(view, n)));
                // Master +24V between its limits, +5V above HI, -5V below LO; slave +5V between.
                Assert.Equal(new[] { Color.White, Color.Red, Color.Yellow, Color.White },
                    new[] { "textBox0MP24V", "textBox0MP5V", "textBox0MN5V", "textBox0SP5V" }.Select(n => app.Ui(() => Box(view, n).BackColor)));
                // The status text changes separately from the readings, so it gets its own wait.
                Assert.True(AppFixture.WaitFor(() => app.Ui(() => Status(view)) == "Connected normal ...", Poll));
            }
        }

        [Fact]
        public void ModulesAreFoundInTheirSlotsAndFollowedWhenMoved()
        {
            using (StandIn("stubs/wos3k.conf"))
            {
                CViewWos3K view = ShowView();
                // Slot 5 is the last module in the conf, so once it is typed the earlier slots are
                // typed as well and the radio texts can be read.
                Assert.True(AppFixture.WaitFor(() => view[5] == CViewWos3K.SubDeviceTypes.RfSwitcher, Poll));
                Assert.Equal(new[] { "Slot 1 Receiver", "Slot 2 Return receiver", "Slot 3 Transmitter", "Slot 4 Optical switch", "Slot 5 RF switch", "Slot 6" },
                    Enumerable.Range(1, 6).Select(n => app.Ui(() => Radio(view, n).Text)));
            }
            // Now the return receiver's table reports slot 7 and a second receiver's row slot 2:
            // slot 2 becomes a receiver like its neighbour in slot 1, and slot 7 a return receiver.
            string moved = Path.Combine(Path.GetTempPath(), "fenrolia-wos3k-moved.conf");
            // The modified conf is written to the temp folder: only the return receiver's slot
            // value changes from 2 to 7, and a receiver row reporting slot 2 is added at the end.
            File.WriteAllText(moved, File.ReadAllText(Path.Combine(AppFixture.RepoRoot, "stubs/wos3k.conf"))
                .Replace("override " + Oid + "5.1.1.2 integer 2", "override " + Oid + "5.1.1.2 integer 7")
                + "override " + Oid + "4.1.1.2 integer 2\n");
            // The first agent is already stopped here, but the view stays in the device area until
            // Dispose, so the same view keeps polling the new agent.
            using (StandIn(moved))
            {
                // ShowView is not called again; the existing view is taken from the device area
                // instead.
                CViewWos3K view = app.Ui(() => CAppKernel.ViewDevGroups.Controls.OfType<CViewWos3K>().Single());
                Assert.True(AppFixture.WaitFor(() => view[7] == CViewWos3K.SubDeviceTypes.RetReceiver, Poll));
                Assert.True(AppFixture.WaitFor(() => view[2] == CViewWos3K.SubDeviceTypes.Receiver, Poll));
                Assert.Equal(new[] { "Slot 1 Receiver", "Slot 2 Receiver", "Slot 7 Return receiver" }, new[] { 1, 2, 7 }.Select(n => app.Ui(() => Radio(view, n).Text)));
            }
        }

        [Fact]
        public void EachModulePageShowsItsSlotsReadings()
        {
            using (StandIn("stubs/wos3k.conf"))
            {
                CViewWos3K view = ShowView();
                Assert.True(AppFixture.WaitFor(() => view[5] == CViewWos3K.SubDeviceTypes.RfSwitcher, Poll));
                // Each tuple holds the slot to select, the tab page that should come up, a box on
                // that page and the text it should show; slot 6 has no module, so its page is the
                // empty one, and the host box checked there is found anywhere in the view.
                var pages = new[]
                {
                    Tuple.Create(1, "tabPageReceiver", "textBox1Rpower", "-3.5dBm"),
                    Tuple.Create(2, "tabPageRetReceiver", "textBox2RpowerD", "-9.5dBm"),
                    Tuple.Create(3, "tabPageTransmitter", "textBox3Tec", "1.25A"),
                    Tuple.Create(4, "tabPageOpSwitcher", "textBox4Wave", "1550nm"),
                    Tuple.Create(5, "tabPageRfSwitcher", "textBox5Chan", "Channel B"),
                    Tuple.Create(6, "tabPageNull", "textBox0HostIp", "10.0.0.30"),
                };
                foreach (var page in pages)
                {
                    // Checking a slot's radio button switches the tab control to that module's
                    // page.
                    app.Ui(() => Radio(view, page.Item1).Checked = true);
                    Assert.Equal(page.Item2, app.Ui(() => Tabs(view).SelectedTab.Name));
                    Assert.True(AppFixture.WaitFor(() => Text(view, page.Item3) == page.Item4, Poll), page.Item3);
                }
                // The return receiver's two power boxes: the first reading is out of range and
                // turns yellow, while the second stays white.
                Assert.Equal(new[] { Color.Yellow, Color.White }, new[] { "textBox2RpowerD", "textBox2RpowerA" }.Select(n => app.Ui(() => Box(view, n).BackColor)));
                // The return receiver's channel limits: maximum from its HI column, minimum from LO.
                CViewWos3K.RetReceiverVars ret = (CViewWos3K.RetReceiverVars)typeof(CViewWos3K).GetField("myRetReceiverVars", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view);
                // 84 and 1 are the values the agent's conf returns for the HI and LO columns.
                Assert.Equal(new[] { 84, 1 }, new[] { ret.wosReReceiverChannelMAX, ret.wosReReceiverChannelMIN });
                Assert.Equal(new[] { "Cooling current", "Auto", "Manual" }, new[] { app.Ui(() => ((Label)typeof(CViewWos3K).GetField("labelTec", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view)).Text), Text(view, "textBox4Ctrl"), Text(view, "textBox5CurMod") });
                // A click on a page's tab does not change the page.
                app.Ui(() => Tabs(view).SelectedIndex = 0);
                // Selecting tab 0 directly is undone, and the page still follows the radio
                // selection (slot 6, the empty page).
                Assert.Equal("tabPageNull", app.Ui(() => Tabs(view).SelectedTab.Name));
            }
        }

        [Fact]
        public void SettingsWriteTheirValues()
        {
            using (StandIn("stubs/wos3k.conf"))
            {
                CViewWos3K view = ShowView();
                // Choose waits for the current reading, so the double-click below edits a page
                // that has already been loaded.
                Choose(view, 1, "textBox1EQ", "2dB");
                Enter(view, "textBox1EQ", "5");
                // The entered value "5" is written back unchanged.
                Assert.Equal("5", Get("4.1.11.1"));
                Choose(view, 4, "textBox4Ctrl", "Auto");
                // "-8.3" is stored as "-83" (see the first value asserted below), so this value is
                // sent multiplied by ten.
                Enter(view, "textBox4SwPower", "-8.3");
                // The mode boxes list "Manual" (writes 1) before "Auto" (writes 0).
                app.Ui(() => AppFixture.Find<ComboBox>(view, "comboBox4Mode").SelectedIndex = 0);
                app.Ui(() => AppFixture.Find<ComboBox>(view, "comboBox4Wave").SelectedIndex = 0);
                // The control mode set to Manual (index 0) writes 1, and wavelength index 0 writes
                // 0; the next wait shows the 1310nm option is listed first.
                Assert.Equal(new[] { "-83", "1", "0" }, new[] { Get("6.1.8.4"), Get("6.1.11.4"), Get("6.1.16.4") });
                Assert.True(AppFixture.WaitFor(() => Text(view, "textBox4Ctrl") == "Manual" && Text(view, "textBox4Wave") == "1310nm", Poll));
                Choose(view, 5, "textBox5CurMod", "Manual");
                // Index 1 is "Auto", which writes 0.
                app.Ui(() => AppFixture.Find<ComboBox>(view, "comboBox5Mode").SelectedIndex = 1);
                Assert.Equal("0", Get("7.1.11.5"));
                Choose(view, 3, "textBox3Laser", "Open");
                // The button toggles the laser: it is "Open" before the click, the agent then
                // holds 0, and the view shows "Close" after the next poll.
                app.Ui(() => AppFixture.Find<Button>(view, "buttonLaserSwitch").PerformClick());
                Assert.Equal("0", Get("3.1.11.3"));
                Assert.True(AppFixture.WaitFor(() => Text(view, "textBox3Laser") == "Close", Poll));
            }
        }

        [Fact]
        public void RefusesWrongInputNoRightAndARefusedSet()
        {
            using (StandIn("stubs/wos3k.conf"))
            {
                CViewWos3K view = ShowView();
                Choose(view, 5, "textBox5CurMod", "Manual");
                // With a third argument of true, Enter returns the message box text that appears
                // after the dialog's OK, so the refusal can be checked.
                Assert.StartsWith("Your input is wrong", Enter(view, "textBox5Chan", "2", true));
                Choose(view, 1, "textBox1EQ", "2dB");
                // 6 is refused and 5 is accepted (see SettingsWriteTheirValues), so 5 is the
                // largest EQ value the dialog lets through.
                Assert.StartsWith("Your input is wrong: EQ in excess", Enter(view, "textBox1EQ", "6", true));

                // Setting AuthSetDeviceParaApp to 0 removes the right to set device parameters;
                // the finally block restores it, so a failed assert cannot leave later tests
                // without that right.
                app.Ui(() => app.Main.AuthSetDeviceParaApp = 0);
                try
                {
                    // Without the right, no input dialog opens; MessageBoxOf returns the message
                    // shown instead.
                    Assert.Contains("no right", app.MessageBoxOf(() => DoubleClick(Box(view, "textBox1EQ"))));
                    Assert.Contains("no right", app.MessageBoxOf(() => AppFixture.Find<Button>(view, "button2").PerformClick()));
                }
                finally
                {
                    app.Ui(() => app.Main.AuthSetDeviceParaApp = 1);
                }
                // Nothing was written.
                Assert.Equal(new[] { "1", "2", "1" }, new[] { Get("7.1.12.5"), Get("4.1.11.1"), Get("4.1.14.1") });

                // The agent refuses a SET sent with its read-only community.
                SnmpVarBind[] eq = { new SnmpVarBind(new SnmpOID(Oid + "4.1.11.1"), new SnmpInt(3)) };
                // SetAgentVariables is called directly with the "public" community, so the refusal
                // comes from the agent and not from the view's own checks.
                Assert.Contains("refused", app.MessageBoxOf(() => view.SetAgentVariables(eq, System.Net.IPAddress.Parse(Addr), "public")));
            }
        }

        [Fact]
        public void TrapTableListsDestinationsAndDoubleClickChangesOne()
        {
            using (StandIn("stubs/wos3k.conf"))
            {
                CViewWos3K view = ShowView();
                CTableView table = AppFixture.Find<CTableView>(view, "cTableViewTrapAddrs");
                // Radio button 14 selects the page that holds the trap address table.
                app.Ui(() => Radio(view, 14).Checked = true);
                Assert.True(AppFixture.WaitFor(() => app.Ui(() => table.Items.Count) == 2, Poll));
                Assert.Equal(new[] { "1 127.0.0.1", "2 0.0.0.0" }, app.Ui(() => table.Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[1].Text).ToArray()));

                // The double-click opens a modal input dialog, so it is started with app.Begin,
                // answered with Answer and then finished with app.End.
                IAsyncResult started = app.Begin(() =>
                {
                    // The click is placed 5 and 3 pixels inside the address cell of the second
                    // row, so the table resolves that row and column.
                    Rectangle cell = table.Items[1].SubItems[1].Bounds;
                    // OnMouseDoubleClick is protected, so it is invoked by reflection with the
                    // position worked out above.
                    typeof(CTableView).GetMethod("OnMouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(table, new object[] { new MouseEventArgs(MouseButtons.Left, 2, cell.X + 5, cell.Y + 3, 0) });
                });
                Answer("10.9.8.7");
                app.End(started);
                // Row 2's destination address is now stored in the agent; the table shows it only
                // after the next poll.
                Assert.Equal("10.9.8.7", Get("2.1.2.2"));
                Assert.True(AppFixture.WaitFor(() => app.Ui(() => table.Items[1].SubItems[1].Text) == "10.9.8.7", Poll));
            }
        }

        [Fact]
        public void ThresholdDialogReadsAndWritesLimits()
        {
            using (StandIn("stubs/wos3k.conf"))
            {
                CViewWos3K view = ShowView();
                // Red means the master +5V reading of 5.6 is above its HI limit of 5.5.
                Assert.True(AppFixture.WaitFor(() => app.Ui(() => Box(view, "textBox0MP5V").BackColor) == Color.Red, Poll));
                string[] shown = null;
                // app.Dialog double-clicks the box and, once the alarm dialog opens, runs the
                // callback on it.
                app.Dialog<CDialogWos3kAlarm>(() => DoubleClick(Box(view, "textBox0MP5V")), d =>
                {
                    shown = new[] { "textBoxValue", "textBoxHI", "textBoxLO" }.Select(n => AppFixture.Find<TextBox>(d, n).Text).ToArray();
                    AppFixture.Find<TextBox>(d, "textBoxHI").Text = "6.0";
                    AppFixture.Find<Button>(d, "buttonSet").PerformClick();
                });
                Assert.Equal(new[] { "5.6", "5.5", "4.5" }, shown);
                // HI 6.0 is written as 60 and LO 4.5 as 45, so limits are sent multiplied by ten;
                // with HI at 6.0, 5.6 is in range and the box turns white.
                Assert.Equal(new[] { "60", "45" }, new[] { Get("1.1.14.12"), Get("1.1.15.12") });
                Assert.True(AppFixture.WaitFor(() => app.Ui(() => Box(view, "textBox0MP5V").BackColor) == Color.White, Poll));

                // A HI limit below the LO limit is refused and nothing is written.
                IAsyncResult started = app.Begin(() => DoubleClick(Box(view, "textBox0SP5V")));
                CDialogWos3kAlarm dialog = app.WaitForm<CDialogWos3kAlarm>();
                app.Ui(() => AppFixture.Find<TextBox>(dialog, "textBoxHI").Text = "4.0");
                // HI 4.0 is below the slave's LO limit, so Set shows an error instead of writing
                // anything.
                Assert.StartsWith("Your input is wrong", app.MessageBoxOf(() => AppFixture.Find<Button>(dialog, "buttonSet").PerformClick()));
                app.Ui(() => dialog.Close());
                app.End(started);
                // The slave's HI is still 55 (5.5).
                Assert.Equal("55", Get("1.1.14.13"));
            }
            // A counter past the signed 32-bit range still shows its value.
            VariableTagInfo channels = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverChannelNo"));
            // 3000000000 is above Int32.MaxValue (2147483647), yet the formatted text still shows
            // the full value.
            Assert.Equal("3000000000", channels.ToFmtdIntWithoutUnit(new SnmpVarBind(channels.FullSnmpOid, new SnmpCounter(3000000000))));
        }

        [Fact]
        public void StoppingTheStandInShowsDeviceDisconnected()
        {
            CViewWos3K view;
            using (StandIn("stubs/wos3k.conf"))
            {
                view = ShowView();
                Assert.True(AppFixture.WaitFor(() => app.Ui(() => Status(view)) == "Connected normal ...", Poll));
            }
            // Leaving the using block stops the agent; the view's next poll gets no answer, and
            // the status changes and turns red.
            Assert.True(AppFixture.WaitFor(() => app.Ui(() => Status(view)) == "Device disconnected !", Poll));
            Assert.Equal(Color.Red, app.Ui(() => view.Controls.OfType<StatusStrip>().Single().Items[0].ForeColor));
        }

        /// <summary>
        /// Starts the stand-in from the repository's root, where its conf finds its program.
        /// </summary>
        private static Snmpd StandIn(string conf)
        {
            // Disposing the returned Snmpd stops the agent, which is why every test wraps it in a
            // using block.
            return Snmpd.Start(conf, Addr);
        }

        /// <summary>
        /// Registers the stand-in as a WOS3000, waits until it is online and shows its view.
        /// </summary>
        private CViewWos3K ShowView()
        {
            CDeviceBase dev = app.Ui(() =>
            {
                // An existing device at this address is reused, so earlier tests do not leave a
                // duplicate behind, and Register is called only when needed.
                CDeviceBase d = CAppKernel.GetDevice(Addr) ?? new CDeviceBase(Addr, CDatabaseEngine.NetTypes.DeviceIP);
                d.HFCType = HFCTypes.Wos3000;
                if (!d.IsRegister)
                    d.Register();
                return d;
            });
            // The device must be online before its view is added.
            Assert.True(AppFixture.WaitFor(() => dev.IsOnline, Poll));
            return app.Ui(() =>
            {
                CAppKernel.ViewDevGroups.AddDeviceViewObject(dev);
                // Single throws unless exactly one WOS3000 view is present, which relies on
                // Dispose having cleared the area after the previous test.
                return CAppKernel.ViewDevGroups.Controls.OfType<CViewWos3K>().Single();
            });
        }

        /// <summary>
        /// Double-clicks a box and enters text in the input dialog it opens; for a refused entry,
        /// returns the message box shown then ("caption: text").
        /// </summary>
        private string Enter(CViewWos3K view, string box, string text, bool refused = false)
        {
            // The double-click blocks while its modal dialog is open, so it is started with Begin;
            // Answer fills in the dialog, and a refusal message box must be closed before End can
            // return.
            IAsyncResult started = app.Begin(() => DoubleClick(Box(view, box)));
            Answer(text);
            string message = refused ? app.CloseMessageBox() : null;
            app.End(started);
            return message;
        }

        private void Answer(string text)
        {
            // Waits for the input dialog opened by the double-click and then fills it in on the UI
            // thread.
            CDialogInputString dialog = app.WaitForm<CDialogInputString>();
            app.Ui(() =>
            {
                AppFixture.Find<TextBox>(dialog, "textBoxInput").Text = text;
                AppFixture.Find<Button>(dialog, "buttonOK").PerformClick();
            });
        }

        /// <summary>
        /// Chooses a slot's radio button and waits until the slot's page shows the reading.
        /// </summary>
        private void Choose(CViewWos3K view, int slot, string box, string text)
        {
            // A slot's radio button only makes sense once its module type is known, that is, no
            // longer NULL.
            Assert.True(AppFixture.WaitFor(() => view[slot] != CViewWos3K.SubDeviceTypes.NULL, Poll));
            app.Ui(() => Radio(view, slot).Checked = true);
            Assert.True(AppFixture.WaitFor(() => Text(view, box) == text, Poll), box);
        }

        private static void DoubleClick(Control box)
        {
            // OnDoubleClick is protected, so it is called by reflection to fire the control's
            // DoubleClick handlers as a real double-click would.
            typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(box, new object[] { EventArgs.Empty });
        }

        private static string Get(string column)
        {
            // -m "" loads no MIBs, so the numeric OID is used as given; -Oqv prints only the
            // value, and Trim removes the trailing newline.
            return Snmpd.Tool("snmpget", "-m \"\" -v1 -c public -Oqv " + Addr + " " + Oid + column).Trim();
        }

        private static IEnumerable<Control> All(Control parent)
        {
            // Returns every nested control, each one before its children, so radio buttons inside
            // group boxes are found too.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        private static RadioButton Radio(CViewWos3K view, int number)
        {
            // Radio buttons are matched by their int Tag, which holds the slot number; Single
            // throws if no button or more than one has that number.
            return All(view).OfType<RadioButton>().Single(r => (int)r.Tag == number);
        }

        private static TabControl Tabs(CViewWos3K view)
        {
            return AppFixture.Find<TabControl>(view, "tabControlSubDevs");
        }

        private static TextBox Box(CViewWos3K view, string name)
        {
            return AppFixture.Find<TextBox>(view, name);
        }

        private string Text(CViewWos3K view, string name)
        {
            // Controls.Find with true searches all nested controls, so boxes on tab pages are
            // found, and First takes the first match.
            return app.Ui(() => view.Controls.Find(name, true).First().Text);
        }

        private static string Status(CViewWos3K view)
        {
            // The first status-strip item holds the connection text.
            return view.Controls.OfType<StatusStrip>().Single().Items[0].Text;
        }
    }
}
