/*
 * Checks how the kernel turns incoming SNMPv1 traps into stored log rows and into rows of the
 * on-screen alarm list. WithDevice starts a stub agent, registers its address and waits until the
 * device is online. Logged then takes the highest stored log ID and sends one trap with Send. It
 * waits for a new row from that sender and checks the row's type, its text and the colours of its
 * list entry. NewRows leaves out the poll's online and offline rows. Trap strings follow the
 * snmptrap v1 argument order: enterprise OID, agent address, generic type, specific type, uptime,
 * then triples of OID, type letter and value.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Media;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace FenroLia.Tests
{
    /// <summary>
    /// Traps sent with snmptrap from a registered stand-in's address to the kernel's UDP 162.
    /// </summary>
    [Collection("App")]
    public class TrapTests
    {
        private const string Oa = "127.0.0.21";
        private const string Wos = "127.0.0.22";
        /// <summary>
        /// The enterprise OID picks the trap family; Wos2k and Wos3k both lead to the same WOS
        /// rows.
        /// </summary>
        private const string Hfc = ".1.3.6.1.4.1.17409.1";
        private const string Wos2k = ".1.3.6.1.4.1.17409.8888.1";
        private const string Wos3k = ".1.3.6.1.4.1.2000.1.3000";
        // commonPhysAddress and commonNELogicalID, as HFC traps carry them.
        private const string HfcIds = " .1.3.6.1.4.1.17409.1.3.2.1.1.1.0 x 001A2B3C4D5E .1.3.6.1.4.1.17409.1.3.1.1.0 s OA-0021";
        /// <summary>
        /// The text that the log places after an event's name for the two ids in HfcIds.
        /// </summary>
        private const string HfcHead = "，Physical Address:001A2B3C4D5E Logic ID:OA-0021";
        private readonly AppFixture app;

        public TrapTests(AppFixture app)
        {
            this.app = app;
            app.CloseStrayForms();
        }

        [Fact]
        public void GenericTrapsGiveGreenRows()
        {
            WithDevice("stubs/oa.conf", Oa, dev =>
            {
                // Indexed by generic type; slot 4 is null because type 4 is not sent here and is
                // among the ignored traps further down.
                string[] texts = { "Standard cold boot", "Standard warm boot", "Standard link cut", "Standard link succeed", null, "Standard target drop" };
                foreach (int generic in new[] { 0, 1, 2, 3, 5 })
                    Assert.Equal(Color.Green, Logged(Oa, Hfc + " " + Oa + " " + generic + " 0 0", CDatabaseEngine.TrapLogTypes.GenericTrap, texts[generic])[0]);
            });
        }

        [Fact]
        public void HfcTrapsNameAndScaleTheAlarmedParameter()
        {
            WithDevice("stubs/oa.conf", Oa, dev =>
            {
                // Specific type 0 is a cold boot and 2 a warm boot; both show orange text.
                Assert.Equal(Color.Orange, Logged(Oa, HfcTrap(0, ""), CDatabaseEngine.TrapLogTypes.HfcColdStart,
                    "HFC equipment cold boot,Physical Address:001A2B3C4D5E Logic ID:OA-0021")[0]);
                Assert.Equal(Color.Orange, Logged(Oa, HfcTrap(2, ""), CDatabaseEngine.TrapLogTypes.HfcWarmStart,
                    "HFC equipment warm boot" + HfcHead)[0]);
                // Specific type 8686 with 2 in the channel binding logs a switch to channel B.
                Assert.Equal(Color.Green, Logged(Oa, HfcTrap(8686, " .1.3.6.1.4.1.17409.1.15.1.0 i 2"), CDatabaseEngine.TrapLogTypes.HfcOptSwitch,
                    "channel optical switch to switch" + HfcHead + " Switch to channel:B")[0]);
                // alarmLogInformation: state HIHI (byte 4), then oaOutputOpticalPower.0 = 215 in BER.
                Assert.Equal(Color.Red, Logged(Oa, HfcTrap(1, Alarm("02", "0C2B06010401818801010B0200", "0200D7")), CDatabaseEngine.TrapLogTypes.HfcAlarmEventHiHi,
                    "HFC equipment parameter alarm" + HfcHead + " Alarm style:HIHI Parameter name:Optical amplifier output optical power.0 Parameter value:21.5dBm")[1]);
                // LO on oaIdent.99.0, in no parameter row: the MIB label and the raw value.
                Assert.Equal(Color.Yellow, Logged(Oa, HfcTrap(1, Alarm("04", "0C2B06010401818801010B6300", "0107")), CDatabaseEngine.TrapLogTypes.HfcAlarmEventLo,
                    "HFC equipment parameter alarm" + HfcHead + " Alarm style:LO Parameter name:oaIdent.99.0 Parameter value:7")[1]);
            });
        }

        [Fact]
        public void WosTrapsLogRestartModulesAndWos3kAlarms()
        {
            WithDevice("stubs/wos3k.conf", Wos, dev =>
            {
                // The device's path in the tree, which ends the texts for units going on and off
                // line.
                string path = app.Ui(() => dev.FullPath);
                // Both enterprises must give the same three rows.
                foreach (string enterprise in new[] { Wos2k, Wos3k })
                {
                    // Specific type 1 is a restart; the version value 215 is shown as 2.15.
                    Assert.Equal(Color.Orange, Logged(Wos, WosTrap(enterprise, 1, " .1.3.6.1.4.1.2000.1.3000.1.1.1.5.11 x 001A2B3C4D5E .1.3.6.1.4.1.2000.1.3000.1.1.1.8.11 i 215"),
                        CDatabaseEngine.TrapLogTypes.WosTrapRestart, "WOS opitical platform reboot，Physical Address:001A2B3C4D5E Sofeware version:2.15")[0]);
                    // Specific types 2 and 3, with 1 or 0 in the state binding, log a unit going
                    // on line or off line.
                    Assert.Equal(Color.Green, Logged(Wos, WosTrap(enterprise, 2, " .1.3.6.1.4.1.2000.1.3000.9.4.3 i 1"),
                        CDatabaseEngine.TrapLogTypes.WosTrapDeviceUp, "Detected on-line equipment，a subset equipment of" + path)[0]);
                    Assert.Equal(Color.Red, Logged(Wos, WosTrap(enterprise, 3, " .1.3.6.1.4.1.2000.1.3000.9.4.3 i 0"),
                        CDatabaseEngine.TrapLogTypes.WosTrapDeviceDown, "Detected offline equipment，a subset equipment of" + path)[0]);
                }
                // The payload's length tells raised (24 to 28 bytes) from cleared (29 or more).
                Assert.Equal(Color.Red, Logged(Wos, Wos3kAlarm(4, new string('r', 24)), CDatabaseEngine.TrapLogTypes.WosTrapDeviceEvent,
                    "WOS3000 optical platform alarm,Number3slot'sOptical Receiver   Alarm occurred")[1]);
                // The cleared form of the same alarm gets a light green back colour.
                Assert.Equal(Color.LightGreen, Logged(Wos, Wos3kAlarm(4, new string('c', 29)), CDatabaseEngine.TrapLogTypes.WosTrapDeviceNormal,
                    "WOS3000 optical platform alarm,Number3slot'sOptical Receiver   Alarm returned to normal")[1]);
            });
        }

        [Fact]
        public void UnregisteredUnknownAndUnhandledTrapsAreIgnored()
        {
            // This address has a tree node but is not registered, so its traps must be dropped.
            const string unregistered = "127.0.0.26";
            app.Ui(() =>
            {
                // Reuses the node if an earlier run left one behind.
                if (CAppKernel.GetDevice(unregistered) == null)
                    new CDeviceBase(unregistered, CDatabaseEngine.NetTypes.DeviceIP).ShowNode();
            });
            WithDevice("stubs/oa.conf", Oa, dev =>
            {
                int last = LastId();
                // No device exists at all for 127.0.0.25.
                Send("127.0.0.25", Hfc + " 127.0.0.25 0 0 0");
                Send(unregistered, Hfc + " " + unregistered + " 0 0 0");
                // Generic type 4 from the registered stub.
                Send(Oa, Hfc + " " + Oa + " 4 0 0");
                // An enterprise the kernel does not know.
                Send(Oa, ".1.3.6.1.4.1.9999 " + Oa + " 6 1 0");
                // An alarm binding shorter than any full alarm entry used above.
                Send(Oa, HfcTrap(1, " .1.3.6.1.4.1.17409.1.2.3.1.2.1 x 0000000102"));
                // Sub-unit type 6, with a payload of a length that would count as raised.
                Send(Oa, Wos3kAlarm(6, new string('r', 24)));
                // A 23-byte payload, one byte short of the raised range.
                Send(Oa, Wos3kAlarm(4, new string('r', 23)));
                // The traps are handled in order: once this one is logged, the others were dropped.
                Logged(Oa, Hfc + " " + Oa + " 5 0 0", CDatabaseEngine.TrapLogTypes.GenericTrap, "Standard target drop");
                // Across all three senders, only the closing generic trap added a row.
                Assert.Single(NewRows(last, "127.0.0.25", unregistered, Oa));
            });
        }

        [Fact]
        public void VoiceAlarmOffPlaysNoSound()
        {
            string alarm = HfcTrap(1, Alarm("03", "0C2B06010401818801010B0200", "0200D7"));
            string text = "HFC equipment parameter alarm" + HfcHead + " Alarm style:HI Parameter name:Optical amplifier output optical power.0 Parameter value:21.5dBm";
            WithDevice("stubs/oa.conf", Oa, dev =>
            {
                // Voice alarm off first; the player swapped in here must never load its sound.
                SoundPlayer off = VoiceAlarm(false);
                Logged(Oa, alarm, CDatabaseEngine.TrapLogTypes.HfcAlarmEventHi, text);
                // Traps are handled in order: once this one is logged, the alarm's sound call is over.
                Logged(Oa, Hfc + " " + Oa + " 0 0 0", CDatabaseEngine.TrapLogTypes.GenericTrap, "Standard cold boot");
                // Switched back on with a second fresh player, so each state has its own player to
                // check.
                SoundPlayer on = VoiceAlarm(true);
                Logged(Oa, alarm, CDatabaseEngine.TrapLogTypes.HfcAlarmEventHi, text);
                // A played sound has loaded its file.
                Assert.True(AppFixture.WaitFor(() => on.IsLoadCompleted, 20000));
                Assert.False(off.IsLoadCompleted);
            });
        }

        /// <summary>
        /// Switches Voice Alarm from the Setting menu and gives the alarm sound a fresh player.
        /// </summary>
        private SoundPlayer VoiceAlarm(bool on)
        {
            FieldInfo field = typeof(CAppKernel).GetField("SoundPlayer3", BindingFlags.Static | BindingFlags.NonPublic);
            // The new player takes the old one's sound location, so it plays the same file but
            // starts unloaded, which lets IsLoadCompleted show whether it was played.
            SoundPlayer player = new SoundPlayer(((SoundPlayer)field.GetValue(null)).SoundLocation);
            field.SetValue(null, player);
            // Each click toggles the setting, so callers alternate false and true; the kernel
            // flag, the menu check and the toolbar button must all follow.
            app.Ui(() => CAppKernel.MenuMain.subMenuAlarmSound.PerformClick());
            Assert.Equal(new[] { on, on, on }, app.Ui(() => new[] { CAppKernel.AlarmSoundEn,
                CAppKernel.MenuMain.subMenuAlarmSound.Checked, CAppKernel.ToolBarMain.toolButtonAlarmSound.Checked }));
            return player;
        }

        /// <summary>
        /// Runs the body with the stand-in on that address registered and online; unregisters it after.
        /// </summary>
        private void WithDevice(string conf, string addr, Action<CDeviceBase> body)
        {
            using (Snmpd.Start(conf, addr))
            {
                CDeviceBase dev = app.Ui(() =>
                {
                    CDeviceBase d = CAppKernel.GetDevice(addr) ?? new CDeviceBase(addr, CDatabaseEngine.NetTypes.DeviceIP);
                    // Registers only when needed, so a device that is already registered is
                    // reused.
                    if (!d.IsRegister)
                        d.Register();
                    return d;
                });
                try
                {
                    // Waits for the kernel's poll to mark the device online.
                    Assert.True(AppFixture.WaitFor(() => dev.IsOnline));
                    // Lets the online row, posted to the UI thread, land first.
                    app.Ui(() => { });
                    body(dev);
                }
                finally
                {
                    // Unregistered on the UI thread even when the body fails, so the address is
                    // clean for the next test.
                    app.Ui(() => dev.Unregister());
                }
            }
        }

        private static string HfcTrap(int specific, string varbinds)
        {
            // Generic type 6 is the enterprise-specific case; the trap comes from the Oa address
            // with uptime 0, the two id bindings first and the extra bindings after them.
            return Hfc + " " + Oa + " 6 " + specific + " 0" + HfcIds + varbinds;
        }

        /// <summary>
        /// alarmLogInformation with the alarm state, then the OID (06 len ...) and INTEGER (02 len ...).
        /// </summary>
        private static string Alarm(string state, string oid, string value)
        {
            // The state and the OID bytes are spliced into one hex-typed binding; callers pass the
            // OID and the value each with its own length byte in front.
            return " .1.3.6.1.4.1.17409.1.2.3.1.2.1 x 00000001" + state + "0006" + oid + "02" + value;
        }

        private static string WosTrap(string enterprise, int specific, string varbinds)
        {
            // A v1 trap from the Wos address under the given enterprise, generic type 6, uptime 0.
            return enterprise + " " + Wos + " 6 " + specific + " 0" + varbinds;
        }

        /// <summary>
        /// A WOS3000 alarm from slot 3 of that sub-unit type.
        /// </summary>
        private static string Wos3kAlarm(int type, string payload)
        {
            string o = " " + Wos3k + ".9.";
            // Specific type 4 with four bindings under Wos3k.9: 1 is 0, 2 is the slot, 3 the
            // sub-unit type and 4 the string payload.
            return Wos3k + " " + Wos + " 6 4 0" + o + "1 i 0" + o + "2 i 3" + o + "3 i " + type + o + "4 s " + payload;
        }

        private static void Send(string from, string trap)
        {
            Snmpd.Tool("snmptrap", "--clientaddr=" + from + " -v1 -c public 127.0.0.1:162 " + trap);
        }

        private static int LastId()
        {
            // 0 when the log is empty, so every row counts as new.
            return CAppKernel.DatabaseEngine.TrapLogTableGetAllRows().Select(r => r.TrapLogID).DefaultIfEmpty(0).Max();
        }

        /// <summary>
        /// Sends the trap and checks its one new stored row and its row in the alarm records, with
        /// nothing older above it (the poll's online and offline rows may come in between); returns
        /// that row's text and background colours.
        /// </summary>
        private Color[] Logged(string addr, string trap, CDatabaseEngine.TrapLogTypes type, string text)
        {
            // Taken before sending, so only rows from this trap qualify.
            int last = LastId();
            Send(addr, trap);
            Assert.True(AppFixture.WaitFor(() => NewRows(last, addr).Length > 0));
            // Exactly one new row from this sender, with the given type and text.
            Assert.Equal(new object[] { type, text }, NewRows(last, addr).Select(r => new object[] { r.TrapLogType, r.TrapLogContent }).Single());
            return app.Ui(() =>
            {
                ListViewItem[] items = CAppKernel.ViewTrapLog.Items.Cast<ListViewItem>().ToArray();
                // Finds the list entry by sender address and text.
                int index = Array.FindIndex(items, i => i.Text == addr && i.SubItems[1].Text == text);
                // The entry must lie within the top rows, as many as rows stored after last, so no
                // row older than this trap sits above it.
                Assert.InRange(index, 0, CAppKernel.DatabaseEngine.TrapLogTableGetAllRows().Count(r => r.TrapLogID > last) - 1);
                // Text colour first, back colour second; callers index into this array.
                return new[] { items[index].ForeColor, items[index].BackColor };
            });
        }

        /// <summary>
        /// The rows stored after that ID for traps from these senders.
        /// </summary>
        private static CDatabaseEngine.TrapLogTableRow[] NewRows(int last, params string[] senders)
        {
            // Rows above last from the given senders only, leaving out the poll's TestOnline and
            // TestOffline rows.
            return CAppKernel.DatabaseEngine.TrapLogTableGetAllRows().Where(r => r.TrapLogID > last && senders.Contains(r.TrapDevAddress)
                && r.TrapLogType != CDatabaseEngine.TrapLogTypes.TestOnline && r.TrapLogType != CDatabaseEngine.TrapLogTypes.TestOffline).ToArray();
        }
    }
}
