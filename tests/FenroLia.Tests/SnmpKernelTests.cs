/*
 * Exercises the kernel's synchronous SNMP send, its column walk, its alarm-payload parser and its
 * trap handling against a local SNMP agent. Snmpd.Start runs that agent on a loopback address for
 * the length of each using block. Pdu builds a request with a command, a community and UDP port
 * 161, and Get fills such a request with null bindings for the OIDs to read. The trap test
 * registers a device on the UI thread through the shared AppFixture. It then switches the kernel's
 * active flag off around a first send, and its finally blocks always restore the flag and remove
 * the device. Tests in the "App" collection share one running application and run one after
 * another.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Threading;
using adventnet.snmp.snmp2;
using adventnet.snmp.mibs;
using Xunit;

namespace FenroLia.Tests
{
    /// <summary>
    /// The kernel's SNMP calls against the stubs/wos3k.conf and stubs/oa.conf stand-ins, its trap
    /// path, and the alarm payload named through the MIB modules.
    /// </summary>
    [Collection("App")]
    public class SnmpKernelTests
    {
        private const string Addr = "127.0.0.12";
        /// <summary>
        /// Column prefix in the WOS3000 table: tests append a column number and a row index, so Wos
        /// + "6.11" is column 6, row 11, and the walk on Wos + "1" yields rows 11 to 13.
        /// </summary>
        private const string Wos = ".1.3.6.1.4.1.2000.1.3000.1.1.1.";
        private readonly AppFixture app;

        public SnmpKernelTests(AppFixture app)
        {
            this.app = app;
            // Closes forms that an earlier test in the shared application left open, before this
            // test opens its own.
            app.CloseStrayForms();
        }

        [Fact]
        public void SyncSendGetsAndSetsValuesAndGivesNullForASilentAddress()
        {
            using (Snmpd.Start("stubs/wos3k.conf", Addr))
            {
                // Three OIDs in one GET; the reply keeps their order, which the asserts below rely
                // on by position.
                SnmpPDU res = CAppKernel.AppKernel.SyncSendSnmpPdu(Get(Addr, ".1.3.6.1.2.1.1.2.0", ".1.3.6.1.4.1.17409.1.3.1.1.0", Wos + "6.11"));
                Assert.Equal(IPAddress.Parse(Addr), res.Address);
                Assert.Equal(new[] { ".1.3.6.1.4.1.2000.1.3000", "WOS-0002", "253" }, res.VariableBindings.Select(b => b.Variable.ToString()));
                // Type tags per binding, in the same order as the values: 6, 4 and 2 are the BER
                // tags for OBJECT IDENTIFIER, OCTET STRING and INTEGER.
                Assert.Equal(new byte[] { 6, 4, 2 }, res.VariableBindings.Select(b => b.Variable.GetType()));
                Assert.Equal(253, res.GetVariable(2).ToValue());

                // SET goes out with the write community, while Get always uses public.
                SnmpPDU set = Pdu(SnmpAPI.SET_REQ_MSG, Addr, "private");
                set.VariableBindings.Add(new SnmpVarBind(new SnmpOID(Wos + "12.12"), new SnmpInt(-1234)));
                // Errstat 0 means the agent accepted the set; the GET that follows reads the same
                // cell back to show the negative value was stored.
                Assert.Equal(0, CAppKernel.AppKernel.SyncSendSnmpPdu(set).Errstat);
                Assert.Equal(-1234, CAppKernel.AppKernel.SyncSendSnmpPdu(Get(Addr, Wos + "12.12")).GetVariable(0).ToValue());
            }
            // Timeout 300 ms, sent again twice: null after about 900 ms.
            Stopwatch watch = Stopwatch.StartNew();
            // With no agent, the kernel returns null instead of throwing.
            Assert.Null(CAppKernel.AppKernel.SyncSendSnmpPdu(Get("127.0.0.13", ".1.3.6.1.2.1.1.2.0")));
            // 850 leaves a margin under three 300 ms waits, and 3000 allows for a slow machine.
            Assert.InRange(watch.ElapsedMilliseconds, 850, 3000);
        }

        [Fact]
        public void GetMibTableVariablesWalksAColumnToItsEnd()
        {
            using (Snmpd.Start("stubs/wos3k.conf", Addr))
            {
                // Only this one binding, the column root, starts the walk.
                SnmpPDU pdu = Pdu(SnmpAPI.GET_REQ_MSG, Addr, "public");
                pdu.AddNull(new SnmpOID(Wos + "1"));
                CAppKernel.SnmpTableInfo table = CAppKernel.AppKernel.GetMibTableVariables(pdu);
                Assert.False(table.IsNetErr);
                // Three rows by one column: the walk stops where the next OID leaves column 1.
                Assert.Equal(new[] { 3, 1 }, new[] { table.RowNum, table.ColNum });
                Assert.Equal(new[] { Wos + "1.11", Wos + "1.12", Wos + "1.13" }, table.TableCells.Select(c => c.ObjectID.ToString()));
                // Values come back boxed as int, which is why the expected array is object[].
                Assert.Equal(new object[] { 11, 12, 13 }, table.TableCells.Select(c => c.Variable.ToValue()));
            }
        }

        [Fact]
        public void ParseAlarmInformDecodesThePayloadAndTheMibNamesItsParameter()
        {
            // Kept outside the loop so that the OID from the last successful parse is still there
            // for the MIB lookup below.
            SnmpOID oid = null;
            int val;
            // oaInputOpticalPower.0 = -250, with the OID's length in short and in long form.
            foreach (string hex in new[] { "060C2B06010401818801010B03000202FF06", "06810C2B06010401818801010B03000202FF06" })
            {
                // Both encodings must decode to the same OID and value.
                Assert.True(CAppKernel.ParseAlarmInform(Hex(hex), out oid, out val));
                Assert.Equal(".1.3.6.1.4.1.17409.1.11.3.0", oid.ToString());
                Assert.Equal(-250, val);
            }
            // The parsed OID ends in .0, but the node found has no .0 in its own OID:
            // getNearestNode returns the deepest named node on the path.
            MibNode node = CAppKernel.MibOperObj.getNearestNode(oid);
            Assert.Equal("oaInputOpticalPower", node.label);
            Assert.Equal(new[] { 1, 3, 6, 1, 4, 1, 17409, 1, 11, 3 }, node.getOID());
            // Deepest node on the path: a column of a table, a module root, a parent across modules.
            Assert.Equal("otdLaserTemp", CAppKernel.MibOperObj.getNearestNode(new SnmpOID(".1.3.6.1.4.1.17409.1.6.3.1.8.2")).label);
            Assert.Equal("dorIdent", CAppKernel.MibOperObj.getNearestNode(new SnmpOID(".1.3.6.1.4.1.17409.1.9.4.1.0")).label);
            Assert.Equal("commonPhysAddress", CAppKernel.MibOperObj.getNearestNode(new SnmpOID(".1.3.6.1.4.1.17409.1.3.2.1.1.1.0")).label);
            // Not an OID first, an OID longer than the data, no INTEGER after it.
            Assert.False(CAppKernel.ParseAlarmInform(Hex("0201FF"), out oid, out val));
            Assert.False(CAppKernel.ParseAlarmInform(Hex("060C2B0601"), out oid, out val));
            // Each malformed payload gives false, not an exception.
            Assert.False(CAppKernel.ParseAlarmInform(Hex("06022B060401FF"), out oid, out val));
        }

        [Fact]
        public void TrapsReachCallbackOnlyWhileTheKernelAuthenticatesThem()
        {
            using (Snmpd.Start("stubs/oa.conf", Addr))
            {
                // Creates and registers the device on the UI thread, reusing one the kernel
                // already has for this address.
                CDeviceBase dev = app.Ui(() =>
                {
                    CDeviceBase d = CAppKernel.GetDevice(Addr) ?? new CDeviceBase(Addr, CDatabaseEngine.NetTypes.DeviceIP);
                    d.HFCType = HFCTypes.OpticalAmplifier;
                    d.Register();
                    return d;
                });
                try
                {
                    // HFC alarm event: state HI, then oaPumpBIAS.1 = 300 (a column with its index).
                    string trap = "--clientaddr=" + Addr + " -v1 -c public 127.0.0.1:162 .1.3.6.1.4.1.17409.1 " + Addr + " 6 1 0"
                        + " .1.3.6.1.4.1.17409.1.3.2.1.1.1.0 x 001122334455 .1.3.6.1.4.1.17409.1.3.1.1.0 s OA-12"
                        + " .1.3.6.1.4.1.17409.1.2.3.1.2.1 x 000000010300060E2B06010401818801010B040102010202012C";
                    // The expected text takes the parameter's display name from the kernel's
                    // parameter table, then appends the column index .1 and the value with its
                    // unit.
                    string text = "Physical Address:001122334455 Logic ID:OA-12 Alarm style:HI Parameter name:"
                        + CAppKernel.GetParamInfo("oaPumpBIAS").ParamDispText + ".1 Parameter value:300mA";
                    // Counts only matching rows, so rows left by older runs are ignored and the
                    // checks below compare by difference.
                    Func<int> rows = () => CAppKernel.DatabaseEngine.TrapLogTableGetAllRows().Count(r =>
                        r.TrapDevAddress == Addr && r.TrapLogType == CDatabaseEngine.TrapLogTypes.HfcAlarmEventHi && r.TrapLogContent.EndsWith(text));
                    int before = rows();
                    // While the kernel is inactive the trap must leave no row; finally restores
                    // the flag even if the send fails, so later tests do not run against an
                    // inactive kernel.
                    CAppKernel.IsKernelActive = false;
                    try
                    {
                        Snmpd.Tool("snmptrap", trap);
                        // Fixed wait, because nothing signals that a trap was dropped.
                        Thread.Sleep(1000);
                    }
                    finally
                    {
                        CAppKernel.IsKernelActive = true;
                    }
                    Assert.Equal(before, rows());
                    Snmpd.Tool("snmptrap", trap);
                    // Once the kernel is active again, the same trap gives exactly one new row.
                    Assert.True(AppFixture.WaitFor(() => rows() == before + 1));
                }
                finally
                {
                    // Removes the device from the UI and from the kernel, so the address is free
                    // for other tests.
                    app.Ui(() =>
                    {
                        dev.Unregister();
                        dev.HideNode();
                        CAppKernel.DelDevice(Addr);
                    });
                }
            }
        }

        /// <summary>
        /// The agent port is fixed at 161; the caller chooses the command and the community.
        /// </summary>
        private static SnmpPDU Pdu(byte command, string addr, string community)
        {
            SnmpPDU pdu = new SnmpPDU();
            pdu.Command = command;
            pdu.Community = community;
            pdu.ProtocolOptions = new UDPProtocolOptions(IPAddress.Parse(addr), 161);
            return pdu;
        }

        private static SnmpPDU Get(string addr, params string[] oids)
        {
            // Null values mark each binding as a read request.
            SnmpPDU pdu = Pdu(SnmpAPI.GET_REQ_MSG, addr, "public");
            foreach (string oid in oids)
                pdu.AddNull(new SnmpOID(oid));
            return pdu;
        }

        /// <summary>
        /// Two hex characters make one byte; hex.Length / 2 drops an odd trailing character.
        /// </summary>
        private static byte[] Hex(string hex)
        {
            return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
        }
    }
}
