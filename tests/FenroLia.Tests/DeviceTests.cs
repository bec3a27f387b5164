/*
 * Tests device discovery, registration, polling and property editing against live SNMP agents.
 * Snmpd.Start runs an agent from a config file on a loopback address, and FourBindingAgent is an
 * in-process UDP responder that replies with only four bindings. Searches and polls finish in the
 * background, so tests wait with AppFixture.WaitFor before reading devices through
 * CAppKernel.GetDevice and the device tree. Forget removes a device from the kernel and the tree,
 * so each search finds it anew; finally blocks call it again so no registration outlives a test.
 * NetnsFactAttribute skips the one test that needs the namespace setup.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using adventnet.snmp.snmp2;
using Xunit;

namespace FenroLia.Tests
{
    /// <summary>
    /// A test that needs the network namespaces of DESIGN.md: the run inside namespace A with an
    /// oa.conf stand-in listening on udp:161 at 192.0.2.2 in namespace B (FENROLIA_NETNS=1).
    /// </summary>
    public sealed class NetnsFactAttribute : FactAttribute
    {
        /// <summary>
        /// Setting Skip in the constructor makes xUnit report the test as skipped whenever
        /// FENROLIA_NETNS isn't exactly "1".
        /// </summary>
        public NetnsFactAttribute()
        {
            if (Environment.GetEnvironmentVariable("FENROLIA_NETNS") != "1")
                Skip = "Runs only inside the test network namespace (FENROLIA_NETNS=1).";
        }
    }

    [Collection("App")]
    public class DeviceTests
    {
        private readonly AppFixture app;

        public DeviceTests(AppFixture app)
        {
            this.app = app;
            app.CloseStrayForms();
        }

        [Fact]
        public void HfcTypeComesFromSysObjectIdElseCommonDeviceOid()
        {
            // A known product OID as the first argument decides the type alone; the leading dot is
            // optional, as the DownstreamReceiver case shows.
            Assert.Equal(HFCTypes.OpticalTransmitter, CDeviceBase.GetHFCTypeByOid(".1.3.6.1.4.1.17409.1.6", null, null, null));
            Assert.Equal(HFCTypes.UpstreamReceiver, CDeviceBase.GetHFCTypeByOid(".1.3.6.1.4.1.17409.1.8.2", null, null, null));
            Assert.Equal(HFCTypes.DownstreamReceiver, CDeviceBase.GetHFCTypeByOid("1.3.6.1.4.1.17409.1.9", "", "", ""));
            // The first argument wins even when the second names the common group.
            Assert.Equal(HFCTypes.OpticalAmplifier, CDeviceBase.GetHFCTypeByOid(".1.3.6.1.4.1.17409.1.11", ".1.3.6.1.4.1.17409.1.10", "", ""));
            // The first OID isn't a product OID, so the other arguments decide; below, the same
            // first OID with empty others gives UnknowDev.
            Assert.Equal(HFCTypes.FiberNode, CDeviceBase.GetHFCTypeByOid(".1.3.6.1.4.1.8072.3.2.10", ".1.3.6.1.4.1.17409.1.10", "M", "D"));
            Assert.Equal(HFCTypes.OpticalSwitch, CDeviceBase.GetHFCTypeByOid(".1.3.6.1.4.1.17409.1.15", null, null, null));
            Assert.Equal(HFCTypes.Wos2000, CDeviceBase.GetHFCTypeByOid(".1.3.6.1.4.1.17409.8888.1", null, null, null));
            Assert.Equal(HFCTypes.Wos3000, CDeviceBase.GetHFCTypeByOid(".1.3.6.1.4.1.2000.1.3000.2", null, null, null));
            // Other agents, the common group itself and near misses are unknown.
            Assert.Equal(HFCTypes.UnknowDev, CDeviceBase.GetHFCTypeByOid(".1.3.6.1.4.1.8072.3.2.10", "", "", ""));
            Assert.Equal(HFCTypes.UnknowDev, CDeviceBase.GetHFCTypeByOid(".1.3.6.1.4.1.17409.1.3", null, null, null));
            // Matching is by whole dotted components: .1.110 doesn't match .1.11, and .3000.2 (one
            // component more) does match the Wos3000 group, while 30001 doesn't.
            Assert.Equal(HFCTypes.UnknowDev, CDeviceBase.GetHFCTypeByOid(".1.3.6.1.4.1.17409.1.110", null, null, null));
            Assert.Equal(HFCTypes.UnknowDev, CDeviceBase.GetHFCTypeByOid(".1.3.6.1.4.1.2000.1.30001", null, null, null));
            // A null first OID with "NULL" as the second gives UnknowDev without throwing.
            Assert.Equal(HFCTypes.UnknowDev, CDeviceBase.GetHFCTypeByOid(null, "NULL", null, null));
        }

        [Fact]
        public void AddressSearchListsAnsweringDevicesOnly()
        {
            string plain = Path.Combine(Path.GetTempPath(), "fenrolia-plain.conf");
            File.WriteAllText(plain, "rocommunity public\n");
            foreach (string addr in new[] { "127.0.0.1", "127.0.0.2", "127.0.0.3", "127.0.0.4", "127.0.0.5" })
                Forget(addr);
            using (Snmpd.Start("stubs/wos3k.conf", "127.0.0.2"))
            using (Snmpd.Start("stubs/oa.conf", "127.0.0.3"))
            using (Snmpd.Start(plain, "127.0.0.5"))
            {
                Search("127.0.0.1", "127.0.0.5");
                // Waits up to 30000 ms for both devices to appear under the unregistered group.
                Assert.True(AppFixture.WaitFor(() => Unregistered("127.0.0.2") && Unregistered("127.0.0.3"), 30000));
                // WaitFor watched only .2 and .3, so the extra second lets the search get through
                // the rest of the range before the absence checks.
                Thread.Sleep(1000);

                CDeviceBase wos = CAppKernel.GetDevice("127.0.0.2");
                CDeviceBase oa = CAppKernel.GetDevice("127.0.0.3");
                Assert.Equal(new object[] { HFCTypes.Wos3000, "WOS-0002", "WOS3000", "SN200002" }, new object[] { wos.HFCType, wos.ID, wos.MD, wos.SN });
                Assert.Equal(new object[] { HFCTypes.OpticalAmplifier, "OA-0003", "EDFA-1550-20", "SN300003", "OA03" }, new object[] { oa.HFCType, oa.ID, oa.MD, oa.SN, oa.DEVICEID });
                Assert.Equal(new[] { "Type: OpticalAmplifier", "ID: OA-0003", "Model: EDFA-1550-20", "Serial: SN300003" },
                    app.Ui(() => NodeOf(oa).Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray()));
                Assert.Null(CAppKernel.GetDevice("127.0.0.1"));
                Assert.Null(CAppKernel.GetDevice("127.0.0.4"));
                Assert.Null(CAppKernel.GetDevice("127.0.0.5"));
                // A search logs one AddressSearch row naming the range.
                Assert.Contains(CAppKernel.DatabaseEngine.OperLogTableGetAllRows(), r => r.OperLogType == CDatabaseEngine.OperLogTypes.AddressSearch
                    && r.OperLogContent == "Address search from 127.0.0.1 to 127.0.0.5");
            }
        }

        [Fact]
        public void AddressSearchRefusesBadInput()
        {
            // Taken first, so the final equality shows that refused input logs nothing.
            long logs = OperLogCount(CDatabaseEngine.OperLogTypes.AddressSearch);
            // Begin starts the click and returns at once, leaving the dialog open for the test to
            // drive; End waits for the click to finish once the dialog is closed.
            IAsyncResult started = app.Begin(() => FileMenu(0).PerformClick());
            CDialogSearchDev dialog = app.WaitForm<CDialogSearchDev>();
            // Refused inputs: a non-numeric octet, a start after the end, and an empty community;
            // each shows a box containing "Input error".
            Assert.Contains("Input error", SearchMessage(dialog, "127.0.0.x", "127.0.0.5", "public"));
            Assert.Contains("Input error", SearchMessage(dialog, "127.0.0.5", "127.0.0.1", "public"));
            Assert.Contains("Input error", SearchMessage(dialog, "127.0.0.1", "127.0.0.5", ""));
            app.Ui(() => dialog.Close());
            app.End(started);
            Assert.Equal(logs, OperLogCount(CDatabaseEngine.OperLogTypes.AddressSearch));
        }

        [Fact]
        public void RegisterNeedsRightStoresAndSurvivesRestartThenUnregister()
        {
            // The using covers the try, so Forget in finally runs while the agent is still up.
            using (Snmpd.Start("stubs/oa.conf", "127.0.0.3"))
            try
            {
                CDeviceBase oa = FoundOa();
                // With AuthRegDeviceApp at 0, the register item shows a "no right" box instead of
                // registering.
                app.Ui(() => { app.Main.AuthRegDeviceApp = 0; CAppKernel.ViewDevTree.SelectedNode = NodeOf(oa); });
                Assert.Contains("no right", app.MessageBoxOf(() => TreeMenu(0).PerformClick()));
                app.Ui(() => app.Main.AuthRegDeviceApp = 1);
                Assert.False(oa.IsRegister);

                // Context menu item 0 registers, item 1 unregisters.
                app.Ui(() => TreeMenu(0).PerformClick());
                Assert.True(oa.IsRegister);
                // Registering stores a DeviceIP row with the address, serial and type, and moves
                // the node to the registered group.
                Assert.Contains(StoredRows(), r => r.NetAddress == "127.0.0.3" && r.SN == "SN300003" && r.HFCType == HFCTypes.OpticalAmplifier);
                Assert.True(app.Ui(() => NodeOf(oa).Parent == CAppKernel.ViewDevTree.MainGroupRegister));

                // After a restart the device comes back from its stored row, under the registered
                // group.
                app.Restart();
                oa = CAppKernel.GetDevice("127.0.0.3");
                Assert.True(oa.IsRegister);
                Assert.Equal("Registered equipment\\127.0.0.3", app.Ui(() => oa.FullPath));
                // It turns online only after a poll has reached the agent.
                Assert.True(AppFixture.WaitFor(() => oa.IsOnline, 30000));

                long logs = OperLogCount(CDatabaseEngine.OperLogTypes.UnregisterDevice);
                // Unregistering deletes the stored row, moves the node back and logs exactly one
                // UnregisterDevice row.
                app.Ui(() => { CAppKernel.ViewDevTree.SelectedNode = NodeOf(oa); TreeMenu(1).PerformClick(); });
                Assert.False(oa.IsRegister);
                Assert.DoesNotContain(StoredRows(), r => r.NetAddress == "127.0.0.3");
                Assert.True(app.Ui(() => NodeOf(oa).Parent == CAppKernel.ViewDevTree.MainGroupUnregister));
                Assert.Equal(logs + 1, OperLogCount(CDatabaseEngine.OperLogTypes.UnregisterDevice));
            }
            finally
            {
                Forget("127.0.0.3");
            }
        }

        [Fact]
        public void PollTurnsStoppedDeviceOfflineAndBackOnline()
        {
            // Not in a using, because the agent is stopped and started again mid-test; finally
            // disposes whichever instance is current.
            Snmpd oaStandIn = Snmpd.Start("stubs/oa.conf", "127.0.0.3");
            try
            {
                CDeviceBase oa = FoundOa();
                app.Ui(() => oa.Register());
                Assert.True(AppFixture.WaitFor(() => oa.IsOnline, 30000));
                // Counted before the stop, so the later checks see only rows added by this test.
                int offline = TrapRows(CDatabaseEngine.TrapLogTypes.TestOffline);
                int online = TrapRows(CDatabaseEngine.TrapLogTypes.TestOnline);

                // With the agent gone the poll fails: the device turns offline, a TestOffline row
                // is stored, the node turns gray and the trap view shows an "offline" item.
                oaStandIn.Dispose();
                Assert.True(AppFixture.WaitFor(() => !oa.IsOnline, 30000));
                Assert.True(AppFixture.WaitFor(() => TrapRows(CDatabaseEngine.TrapLogTypes.TestOffline) > offline));
                Assert.Equal(System.Drawing.Color.Gray, app.Ui(() => NodeOf(oa).ForeColor));
                Assert.True(app.Ui(() => CAppKernel.ViewTrapLog.Items.Cast<ListViewItem>().Any(i => i.Text == "127.0.0.3" && i.SubItems[1].Text.Contains("offline"))));

                oaStandIn = Snmpd.Start("stubs/oa.conf", "127.0.0.3");
                Assert.True(AppFixture.WaitFor(() => oa.IsOnline, 30000));
                Assert.True(AppFixture.WaitFor(() => TrapRows(CDatabaseEngine.TrapLogTypes.TestOnline) > online));
                Assert.NotEqual(System.Drawing.Color.Gray, app.Ui(() => NodeOf(oa).ForeColor));
            }
            finally
            {
                Forget("127.0.0.3");
                oaStandIn.Dispose();
            }
        }

        [Fact]
        public void FourBindingReplyIsListedAndPolledBackOnline()
        {
            Forget("127.0.0.4");
            using (FourBindingAgent agent = new FourBindingAgent("127.0.0.4"))
            try
            {
                Search("127.0.0.4", "127.0.0.4");
                Assert.True(AppFixture.WaitFor(() => Unregistered("127.0.0.4"), 30000));
                CDeviceBase dev = CAppKernel.GetDevice("127.0.0.4");
                // Only the four bindings come back, so DEVICEID stays an empty string.
                Assert.Equal(new object[] { HFCTypes.OpticalAmplifier, "OA-0004", "SN400004", "" }, new object[] { dev.HFCType, dev.ID, dev.SN, dev.DEVICEID });

                app.Ui(() => dev.Register());
                // While Answering is false, requests are read and dropped, so polls time out.
                agent.Answering = false;
                Assert.True(AppFixture.WaitFor(() => !dev.IsOnline, 30000));
                agent.Answering = true;
                Assert.True(AppFixture.WaitFor(() => dev.IsOnline, 30000));
            }
            finally
            {
                Forget("127.0.0.4");
            }
        }

        /// <summary>
        /// An agent that answers each GET with only the first four objects asked for (type OID,
        /// ID, model, serial) of an optical amplifier, while Answering is set.
        /// </summary>
        private sealed class FourBindingAgent : IDisposable
        {
            private readonly UdpClient _Udp;
            /// <summary>
            /// Volatile because the test thread sets it while the Run thread reads it.
            /// </summary>
            public volatile bool Answering = true;

            public FourBindingAgent(string address)
            {
                // Binds UDP port 161 on the given address; UdpClient throws SocketException if the
                // port there is taken.
                _Udp = new UdpClient(new IPEndPoint(IPAddress.Parse(address), 161));
                // A background thread doesn't keep the test process alive.
                new Thread(Run) { IsBackground = true }.Start();
            }

            private void Run()
            {
                // Decode and Encode aren't public in the SNMP library, so they are called through
                // reflection.
                MethodInfo decode = typeof(SnmpPDU).GetMethod("Decode", BindingFlags.Static | BindingFlags.NonPublic);
                MethodInfo encode = typeof(SnmpPDU).GetMethod("Encode", BindingFlags.Instance | BindingFlags.NonPublic);
                try
                {
                    while (true)
                    {
                        IPEndPoint from = null;
                        // Blocks until a datagram arrives and fills from with its sender, where
                        // the reply goes.
                        byte[] data = _Udp.Receive(ref from);
                        if (!Answering)
                            continue;
                        SnmpPDU request = (SnmpPDU)decode.Invoke(null, new object[] { data });
                        // The reply copies the request id so the manager can pair it with its
                        // request.
                        SnmpPDU reply = new SnmpPDU { Command = SnmpAPI.GET_RSP_MSG, Reqid = request.Reqid };
                        SnmpVar[] values = { new SnmpOID(".1.3.6.1.4.1.17409.1.11"), new SnmpString("OA-0004"), new SnmpString("EDFA-1550-20"), new SnmpString("SN400004") };
                        // Each value is paired with the OID asked for at the same position, so the
                        // reply echoes the request's first four OIDs whatever they are.
                        for (int i = 0; i < 4; i++)
                            reply.VariableBindings.Add(new SnmpVarBind(request.VariableBindings[i].ObjectID, values[i]));
                        // Encodes with the request's community, so the reply carries the same one.
                        byte[] bytes = (byte[])encode.Invoke(reply, new object[] { request.Community });
                        _Udp.Send(bytes, bytes.Length, from);
                    }
                }
                catch (Exception)
                {
                    // The socket was closed.
                }
            }

            public void Dispose()
            {
                // Closing the socket makes the blocked Receive throw, which ends Run through its
                // catch.
                _Udp.Close();
            }
        }

        [Fact]
        public void SelectingShowsPropertiesAndStoresEditedDescription()
        {
            using (Snmpd.Start("stubs/oa.conf", "127.0.0.3"))
            try
            {
                CDeviceBase oa = FoundOa();
                app.Ui(() => oa.Register());
                // Selecting a child node of the device (Nodes[1]) still shows that device's
                // properties.
                app.Ui(() => CAppKernel.ViewDevTree.SelectedNode = NodeOf(oa).Nodes[1]);
                string[] shown = app.Ui(() => CAppKernel.ViewCommPrpty.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray());
                // The first ten values: address, net type, device type, ID, model, serial,
                // DEVICEID, the two community strings and the registration flag.
                Assert.Equal(new[] { "127.0.0.3", "DeviceIP", "OpticalAmplifier", "OA-0003", "EDFA-1550-20", "SN300003", "OA03", "public", "private", "Yes" }, shown.Take(10));

                app.Ui(() =>
                {
                    // Saving the remark stores it as the row's Name and sets the node text to
                    // "address remark".
                    AppFixture.Find<TextBox>(CAppKernel.ViewDevRemark, "textBoxRemark").Text = "Hub A amplifier";
                    AppFixture.Find<Button>(CAppKernel.ViewDevRemark, "buttonSave").PerformClick();
                });
                Assert.Equal("Hub A amplifier", StoredRows().Single(r => r.NetAddress == "127.0.0.3").Name);
                Assert.Equal("127.0.0.3 Hub A amplifier", app.Ui(() => NodeOf(oa).Text));
                // Selecting a group node leaves the property list empty.
                app.Ui(() => CAppKernel.ViewDevTree.SelectedNode = CAppKernel.ViewDevTree.MainGroupRegister);
                Assert.Equal(0, app.Ui(() => CAppKernel.ViewCommPrpty.Items.Count));
            }
            finally
            {
                Forget("127.0.0.3");
            }
        }

        [Fact]
        public void InputDialogOkKeepsTextAndCancelDoesNothing()
        {
            // FileMenu(1) opens the input dialog for a broadcast search; Cancel must log nothing.
            long logs = OperLogCount(CDatabaseEngine.OperLogTypes.BroadcastSearch);
            app.Dialog<CDialogInputString>(() => FileMenu(1).PerformClick(),
                d => AppFixture.Find<Button>(d, "buttonCancel").PerformClick());
            Assert.Equal(logs, OperLogCount(CDatabaseEngine.OperLogTypes.BroadcastSearch));

            // Built directly with a value seeded "public"; OK writes the edited text back into the
            // same object and sets IsValid.
            CDialogInputString.CInputStringValue value = new CDialogInputString.CInputStringValue("public");
            app.Dialog<CDialogInputString>(() => { using (CDialogInputString d = new CDialogInputString("c", "p", value)) d.ShowDialog(app.Main); },
                d =>
                {
                    Assert.Equal("public", AppFixture.Find<TextBox>(d, "textBoxInput").Text);
                    AppFixture.Find<TextBox>(d, "textBoxInput").Text = "private";
                    AppFixture.Find<Button>(d, "buttonOK").PerformClick();
                });
            Assert.True(value.IsValid);
            Assert.Equal("private", value.InputString);
        }

        [NetnsFact]
        public void BroadcastSearchListsTheStandInOfTheOtherNamespace()
        {
            Forget("192.0.2.2");
            long logs = OperLogCount(CDatabaseEngine.OperLogTypes.BroadcastSearch);
            app.Dialog<CDialogInputString>(() => FileMenu(1).PerformClick(),
                d => AppFixture.Find<Button>(d, "buttonOK").PerformClick());
            Assert.True(AppFixture.WaitFor(() => Unregistered("192.0.2.2"), 30000));
            Assert.Equal(HFCTypes.OpticalAmplifier, CAppKernel.GetDevice("192.0.2.2").HFCType);
            Assert.Equal(logs + 1, OperLogCount(CDatabaseEngine.OperLogTypes.BroadcastSearch));
        }

        private static ToolStripItem FileMenu(int index)
        {
            // Items[0] is the first top-level menu; its item 0 starts an address search and item 1
            // a broadcast search.
            return ((ToolStripMenuItem)CAppKernel.MenuMain.Items[0]).DropDownItems[index];
        }

        private static ToolStripItem TreeMenu(int index)
        {
            return CAppKernel.ViewDevTree.ContextMenuStrip.Items[index];
        }

        /// <summary>
        /// Looks two levels deep, group nodes then their direct children, and matches Tag by
        /// reference; returns null when the device has no node.
        /// </summary>
        private static TreeNode NodeOf(CDeviceBase dev)
        {
            foreach (TreeNode group in CAppKernel.ViewDevTree.Nodes)
                foreach (TreeNode node in group.Nodes)
                    if (node.Tag == dev)
                        return node;
            return null;
        }

        private bool Unregistered(string addr)
        {
            CDeviceBase dev = CAppKernel.GetDevice(addr);
            // The device lookup runs outside app.Ui, the tree checks inside it.
            return (dev != null) && app.Ui(() => NodeOf(dev) != null && NodeOf(dev).Parent == CAppKernel.ViewDevTree.MainGroupUnregister);
        }

        /// <summary>
        /// Drops a device left by an earlier test, so that a search finds it anew.
        /// </summary>
        private void Forget(string addr)
        {
            app.Ui(() =>
            {
                CDeviceBase dev = CAppKernel.GetDevice(addr);
                if (dev == null)
                    return;
                // Unregistering first deletes the stored row; then the node is hidden and the
                // kernel drops the device.
                if (dev.IsRegister)
                    dev.Unregister();
                dev.HideNode();
                CAppKernel.DelDevice(addr);
            });
        }

        private void Search(string start, string end)
        {
            // Fills the range with "public" and clicks search; returns once the dialog callback
            // has run, not when the search ends.
            app.Dialog<CDialogSearchDev>(() => FileMenu(0).PerformClick(), d =>
            {
                AppFixture.Find<TextBox>(d, "textBoxStartIP").Text = start;
                AppFixture.Find<TextBox>(d, "textBoxEndIP").Text = end;
                AppFixture.Find<TextBox>(d, "textBoxCommunity").Text = "public";
                AppFixture.Find<Button>(d, "buttonSearch").PerformClick();
            });
        }

        private string SearchMessage(CDialogSearchDev d, string start, string end, string community)
        {
            // Returns the text of the message box the action shows.
            return app.MessageBoxOf(() =>
            {
                AppFixture.Find<TextBox>(d, "textBoxStartIP").Text = start;
                AppFixture.Find<TextBox>(d, "textBoxEndIP").Text = end;
                AppFixture.Find<TextBox>(d, "textBoxCommunity").Text = community;
                AppFixture.Find<Button>(d, "buttonSearch").PerformClick();
            });
        }

        /// <summary>
        /// The optical amplifier stand-in on 127.0.0.3, found anew by an address search.
        /// </summary>
        private CDeviceBase FoundOa()
        {
            Forget("127.0.0.3");
            Search("127.0.0.3", "127.0.0.3");
            // Waits up to 30000 ms for the device to appear under the unregistered group.
            Assert.True(AppFixture.WaitFor(() => Unregistered("127.0.0.3"), 30000));
            return CAppKernel.GetDevice("127.0.0.3");
        }

        private static System.Collections.Generic.List<CDatabaseEngine.DeviceTableRow> StoredRows()
        {
            // Only rows of net type DeviceIP.
            return CAppKernel.DatabaseEngine.DeviceTableGetAllRows(CDatabaseEngine.NetTypes.DeviceIP);
        }

        private static long OperLogCount(CDatabaseEngine.OperLogTypes type)
        {
            return CAppKernel.DatabaseEngine.OperLogTableGetAllRows().Count(r => r.OperLogType == type);
        }

        private static int TrapRows(CDatabaseEngine.TrapLogTypes type)
        {
            return CAppKernel.DatabaseEngine.TrapLogTableGetAllRows().Count(r => r.TrapLogType == type && r.TrapDevAddress == "127.0.0.3");
        }
    }
}
