/*
 * Runs the SNMP manager core of the application as one session object that the rest of the program
 * reaches through static properties. The constructor loads parameter rows and MIB modules, opens
 * the session on local port 162, builds the toolbars, menus and docked views, fills the device
 * tree from the database and then starts a background online-test thread. Traps and search replies
 * arrive through Callback, are matched to a known device by source address in the shared device
 * table and written to the trap log. A separate client receives the poll replies that keep each
 * device's online state. Helpers cover IPv4 arithmetic, uptime and MAC formatting, BER alarm
 * decoding, synchronous table walks and alarm sounds.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using System.Data;
using System.Threading;

using System.Net;
using System.Net.NetworkInformation;

using System.Text;

using adventnet.snmp.snmp2;
using adventnet.snmp.mibs;

using FenroLia.Properties;

namespace FenroLia
{
    /// <summary>
    /// Acts as its own SnmpSession and as the SnmpClient for traps and search replies. The
    /// constructor stores this instance in the static AppKernel so other code can send through it.
    /// </summary>
    class CAppKernel : SnmpSession, IDisposable, SnmpClient
    {
        /// <summary>
        /// Enterprise OIDs compared against an enterprise-specific trap (generic type 6) to choose
        /// the HFC, WOS or WOS3000 parser; a trap from any other enterprise is dropped.
        /// </summary>
        public static class SupportedTrapEnterprises
        {
            public static SnmpOID wos2kIdent = new SnmpOID(".1.3.6.1.4.1.17409.8888.1");
            public static SnmpOID nscrtvHFCemsTree = new SnmpOID(".1.3.6.1.4.1.17409.1");
            public static SnmpOID wos3kIdent = new SnmpOID(".1.3.6.1.4.1.2000.1.3000");
        }

        /// <summary>
        /// Signature of the handler that TestOnlineClient forwards each GET response to.
        /// </summary>
        public delegate void TestOnlineMessage(SnmpPDU pdu);

        /// <summary>
        /// Separate SNMP client registered under its own ID, so replies to the online poll are kept
        /// apart from search replies handled by CAppKernel.Callback.
        /// </summary>
        public class TestOnlineClient : SnmpClient
        {
            public TestOnlineMessage TestOnlineMessageHandler;
            /// <summary>
            /// Accepts PDUs only while the kernel is marked active, the same gate as the kernel's
            /// own Authenticate.
            /// </summary>
            public bool Authenticate(SnmpPDU pdu, string community)
            {
                return IsKernelActive;
            }
            /// <summary>
            /// Forwards GET responses to the handler if one is set. Other commands are ignored but
            /// still report true; only a null PDU yields false.
            /// </summary>
            public bool Callback(SnmpSession session, SnmpPDU pdu, int requestID)
            {
                if (pdu == null)
                    return false;
                if (pdu.Command == SnmpAPI.GET_RSP_MSG)
                {
                    if (TestOnlineMessageHandler != null)
                        TestOnlineMessageHandler(pdu);
                }
                return true;
            }
            public void DebugPrint(string debugOutput)
            {
            }
        }

        /// <summary>
        /// Result of GetMibTableVariables. Cells are stored row by row, so the cell of row r and
        /// column c sits at index r * ColNum + c. IsNetErr tells a failed request apart from the
        /// normal end of the table.
        /// </summary>
        public class SnmpTableInfo
        {
            public readonly List<SnmpVarBind> TableCells;
            public int ColNum;
            public int RowNum;
            public bool IsNetErr;
            public SnmpTableInfo()
            {
                TableCells = new List<SnmpVarBind>();
                ColNum = 0;
                RowNum = 0;
                IsNetErr = false;
            }
        }
        /// <summary>
        /// Indexes into ImgList16x16 in strip order. DockingTrapLog shares index 1 with
        /// DockingOperLog, and the explicit 3 on DockingDevRemark makes MenuImage00 index 4, with
        /// the following names counting up from there.
        /// </summary>
        public enum AppImgList16x16Names
        {
            DockingDevTree,
            DockingOperLog, DockingCommPrpty,
            DockingTrapLog = DockingOperLog,
            DockingDevRemark = 3,
            MenuImage00, MenuImage01, MenuImage02, MenuImage03, MenuImage04, MenuImage05, MenuImage06,
            GroupRegister, GroupUnregister, GroupUserHouse, GroupInvalid,
            MenuImageInfo, MenuImageWarning, MenuImageEarth,
            DeviceIP, DeviceMAC,
            DevInfoTP, DevInfoID, DevInfoMD, DevInfoSN,
            SubnetDev
        }
        /// <summary>
        /// Chooses which sound PlayAlarmSound plays; Default plays none.
        /// </summary>
        public enum AlarmSoundTypes
        {
            Default,
            Online,
            Offline,
            TrapAlarm,
        }
        
        /// <summary>
        /// Set once in the constructor from Registered().
        /// </summary>
        private static bool _IsRegistered = false;
        private static bool _AlarmSoundEn = true;
        private static String _CheckCode = String.Empty;
        private static String _KeyString = String.Empty;
        private static CViewAppMain _ViewAppMain = null;
        private static CAppKernel _AppKernel = null;
        private static MibOperations _MibOperObj = null;
        /// <summary>
        /// Shared device table keyed by network address string. AddDevice, DelDevice, GetAllDevices
        /// and the indexer lock it because it is read from the session callback and from the
        /// online-test thread.
        /// </summary>
        private static Hashtable _DeviceHash = null;
        /// <summary>
        /// Parameter display rows keyed by MIB label. The table is filled once in the constructor
        /// and used to name and scale alarm values in trap text.
        /// </summary>
        private static Hashtable _ParamsHash = null;
        private static ImageList _ImgList16x16 = null;
        private static CDatabaseEngine _DatabaseEngine = null;

        private static CStripContainer _StripContainer = null;
        private static CToolBarMain _ToolBarMain = null;
        private static CMenuMain _MenuMain = null;
        private static CStatusBarMain _StatusBarMain = null;
        private static CDockingMgr _DockingMgr = null;

        private static CViewDevGroups _ViewDevGroups = null;
        private static CViewDevTree _ViewDevTree = null;
        private static CViewOperLog _ViewOperLog = null;
        private static CViewCommPrpty _ViewCommPrpty = null;
        private static bool _isWorkStationABAuto = true;
        private static CViewTrapLog _ViewTrapLog = null;
        private static CViewDevRemark _ViewDevRemark = null;

        /// <summary>
        /// Returned by both clients' Authenticate. The constructor and Dispose clear it, so PDUs
        /// are only accepted after other code sets it to true.
        /// </summary>
        private static bool _IsKernelActive = false;

        //声音提示
        private static System.Media.SoundPlayer SoundPlayer1 = new System.Media.SoundPlayer(Application.StartupPath + @"\" + @"alarmwavs\alarm1.wav"); 
        /// <summary>
        /// Each player is bound to a fixed wave file under the startup folder. Online, Offline and
        /// TrapAlarm map to the first, second and third player.
        /// </summary>
        private static System.Media.SoundPlayer SoundPlayer2 = new System.Media.SoundPlayer(Application.StartupPath + @"\" + @"alarmwavs\alarm2.wav");
        private static System.Media.SoundPlayer SoundPlayer3 = new System.Media.SoundPlayer(Application.StartupPath + @"\" + @"alarmwavs\alarm3.wav");

        #region 属性

        public static bool IsRegistered
        {
            get { return _IsRegistered; }
        }
        /// <summary>
        /// The setter ignores the assigned value and flips the flag. It then mirrors the new state
        /// into the menu item and the toolbar button if they exist, so assigning true while it is
        /// already true turns sound off.
        /// </summary>
        public static bool AlarmSoundEn
        {
            set
            {
                _AlarmSoundEn = !_AlarmSoundEn;
                if (MenuMain.subMenuAlarmSound != null)
                    MenuMain.subMenuAlarmSound.Checked = _AlarmSoundEn;
                if (ToolBarMain.toolButtonAlarmSound != null)
                    ToolBarMain.toolButtonAlarmSound.Checked = _AlarmSoundEn;
            }
            get { return _AlarmSoundEn; }
        }

        public static String CheckCode
        {
            get { return _CheckCode; }
        }
        public static String KeyString
        {
            get { return _KeyString; }
        }
        public static CViewAppMain ViewAppMain
        {
            get { return _ViewAppMain; }
        }
        public static CAppKernel AppKernel
        {
            get { return _AppKernel; }
        }
        public static MibOperations MibOperObj
        {
            get { return _MibOperObj; }
        }
        public static Hashtable DeviceHash
        {
            get { return _DeviceHash; }
        }
        public static Hashtable ParamsHash
        {
            get { return _ParamsHash; }
        }
        public static ImageList ImgList16x16
        {
            get { return _ImgList16x16; }
        }
        public static CDatabaseEngine DatabaseEngine
        {
            get { return _DatabaseEngine; }
        }
        internal static CStripContainer StripContainer
        {
            get { return _StripContainer; }
        }
        internal static CToolBarMain ToolBarMain
        {
            get { return _ToolBarMain; }
        }
        internal static CMenuMain MenuMain
        {
            get { return _MenuMain; }
        }
        internal static CStatusBarMain StatusBarMain
        {
            get { return _StatusBarMain; }
        }
        internal static CDockingMgr DockingMgr
        {
            get { return _DockingMgr; }
        }
        public static CViewDevGroups ViewDevGroups
        {
            get { return _ViewDevGroups; }
        }
        internal static CViewDevTree ViewDevTree
        {
            get { return _ViewDevTree; }
        }
        internal static CViewOperLog ViewOperLog
        {
            get { return _ViewOperLog; }
        }
        internal static CViewCommPrpty ViewCommPrpty
        {
            get { return _ViewCommPrpty; }
        }
        public static bool IsWorkStationABAuto
        {
            get { return _isWorkStationABAuto; }
        }
        internal static CViewTrapLog ViewTrapLog
        {
            get { return _ViewTrapLog; }
        }
        internal static CViewDevRemark ViewDevRemark
        {
            get { return _ViewDevRemark; }
        }
        public static bool IsKernelActive
        {
            get { return _IsKernelActive; }
            set { _IsKernelActive = value; }
        }
        #endregion

        /// <summary>
        /// Client ID returned by AddSnmpClientWithID. Replies to PDUs sent with this ClientID are
        /// delivered to this object's Callback.
        /// </summary>
        private readonly int _AsyncClientID;
        public int AsyncClientID
        {
            get { return _AsyncClientID; }
        }

        /// <summary>
        /// Order matters. Parameters are loaded before any trap can be formatted, and the session
        /// is opened before the views exist. Devices are added to the tree only after the views and
        /// docking are built, and the online-test thread starts last so it sees the loaded devices.
        /// A null parameter list from the database throws and aborts construction.
        /// </summary>
        public CAppKernel(IContainer icomponent, CViewAppMain mainform)
            : base(new SnmpAPI(false))
        {
            // While this stays false, PDUs that arrive as soon as the session opens are rejected
            // by both clients.
            IsKernelActive = false;
            _ViewAppMain = mainform;
            _AppKernel = this;

            _IsRegistered = Registered();

            _DatabaseEngine = new CDatabaseEngine();

            // Both tables must exist before AddParamInfo runs below and before any device row is
            // loaded.
            _DeviceHash = new Hashtable(800, 0.75f);
            _ParamsHash = new Hashtable(800, 0.75f);
            List<CDatabaseEngine.ParmsTableRow> LocParams = DatabaseEngine.ParmsTableGetAllRows();
            if (LocParams != null)
            {
                foreach (CDatabaseEngine.ParmsTableRow row in LocParams)
                    AddParamInfo(row);
            }
            else
                //连接设备参数数据表发生异常!
                throw (new Exception("Accessing equipment's parameter table in database error!"));

            // Modules are read from the mibs folder under the startup path. getNearestNode in
            // ParseTrapHfcAlarmEvent resolves alarm OIDs against them.
            _MibOperObj = new MibOperations();
            MibOperObj.loadMibModule(Application.StartupPath + @"\" + @"mibs\" + @"NSCRTV-HFCEMS-ALARMS-MIB");
            MibOperObj.loadMibModule(Application.StartupPath + @"\" + @"mibs\" + @"NSCRTV-HFCEMS-COMMON-MIB");
            MibOperObj.loadMibModule(Application.StartupPath + @"\" + @"mibs\" + @"NSCRTV-HFCEMS-PROPERTY-MIB");
            MibOperObj.loadMibModule(Application.StartupPath + @"\" + @"mibs\" + @"NSCRTV-HFCEMS-OPTICALSWITCH-MIB");
            MibOperObj.loadMibModule(Application.StartupPath + @"\" + @"mibs\" + @"NSCRTV-HFCEMS-OPTICALAMPLIFIER-MIB");
            MibOperObj.loadMibModule(Application.StartupPath + @"\" + @"mibs\" + @"NSCRTV-HFCEMS-OPTICALTRANSMITTERDIRECTLY-MIB");
            MibOperObj.loadMibModule(Application.StartupPath + @"\" + @"mibs\" + @"NSCRTV-HFCEMS-DOWNSTREAMOPTICALRECEIVER-MIB");
            MibOperObj.loadMibModule(Application.StartupPath + @"\" + @"mibs\" + @"NSCRTV-HFCEMS-DOWNSTREAMOPTICALRECEIVER-MIB");
            MibOperObj.loadMibModule(Application.StartupPath + @"\" + @"mibs\" + @"NSCRTV-HFCEMS-FIBERNODE-MIB");

            // Local UDP port 162 is the standard SNMP trap port, so the session receives traps
            // directly. Outgoing requests name port 161 on each PDU.
            UDPProtocolOptions up = new UDPProtocolOptions();
            up.LocalPort = 162;
            ProtocolOptions = up;
            // Callbacks are set to run on a separate thread. Code reached from Callback locks the
            // shared tables and the trap log view.
            IsBackground = true;
            Callbackthread = true;
            // 65535 * 4 gives a 262140-byte packet buffer.
            PacketBufferSize = 65535 * 4;
            TimeToWait = 0;
            // Timeout and Retries apply to requests sent by this session, including the blocking
            // sends made by GetMibTableVariables.
            Timeout = 300;
            Retries = 2;
            // Default read and write community. Searches and polls set their own community on each
            // PDU.
            Community = "public";
            WriteCommunity = "public";
            // Inform requests are answered automatically. Broadcast sending is enabled, which
            // SearchAgentByIpAddress needs when it targets the broadcast address.
            AutoInformResponse = true;
            BroadcastFeatureEnable = true;

            // The test client and its handler are set up before registration, so the handler is in
            // place when the first poll reply arrives.
            myTestOnlineClient = new TestOnlineClient();
            myTestOnlineClient.TestOnlineMessageHandler = new TestOnlineMessage(TestOnlineMessageCallback);
            //在一线程池线程上开异步接收通知PDU的线程
            AddSnmpClient(this);
            //为异步收发PDU创建ID
            _AsyncClientID = AddSnmpClientWithID(this);
            //为在线测试创建ID
            TestOnlineClientID = AddSnmpClientWithID(myTestOnlineClient);

            // From here Callback can be invoked, but Authenticate still returns false.
            Open();

            //打开SMG串口
            if (!CDialogSMG.OpenPort(Settings.Default.SMGPortName))
            {
                // A port failure only shows a message; construction continues without the port.
                MessageBox.Show("Can not open the sh-mes port you appointed！", "Port opening failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // The resource strip is cut into 16x16 images in order, and its top-left pixel colour
            // becomes the transparent colour.
            _ImgList16x16 = new ImageList(icomponent);
            _ImgList16x16.ImageSize = new System.Drawing.Size(16, 16);
            _ImgList16x16.Images.AddStrip(Resources.ImageLists16x16);
            _ImgList16x16.TransparentColor = Resources.ImageLists16x16.GetPixel(0, 0);

            // Toolbar and menu go in the top panel, the status bar in the bottom panel, and all
            // views in the content panel. Each menu item passed to DockingMgr is paired with its
            // view.
            _StripContainer = new CStripContainer(mainform);
            _ToolBarMain = new CToolBarMain(StripContainer.TopToolStripPanel);
            _MenuMain = new CMenuMain(StripContainer.TopToolStripPanel);
            mainform.MainMenuStrip = MenuMain;
            _StatusBarMain = new CStatusBarMain(StripContainer.BottomToolStripPanel);
            _ViewDevTree = new CViewDevTree(StripContainer.ContentPanel);
            _ViewOperLog = new CViewOperLog(StripContainer.ContentPanel);
            _ViewCommPrpty = new CViewCommPrpty(StripContainer.ContentPanel);
            _ViewTrapLog = new CViewTrapLog(StripContainer.ContentPanel);
            _ViewDevRemark = new CViewDevRemark(StripContainer.ContentPanel);
            _ViewDevGroups = new CViewDevGroups(StripContainer.ContentPanel, Crownwood.DotNetMagic.Common.VisualStyle.IDE2005);
            _DockingMgr = new CDockingMgr(StripContainer.ContentPanel, ViewDevGroups, Crownwood.DotNetMagic.Common.VisualStyle.IDE2005);
            DockingMgr.AddViewOperLog(ViewOperLog, MenuMain.subMenuViewOperLog);
            DockingMgr.AddViewTrapLog(ViewTrapLog, MenuMain.subMenuViewTrapLog);
            DockingMgr.AddViewDevTree(ViewDevTree, MenuMain.subMenuViewDevTree);
            DockingMgr.AddViewCommPrpty(ViewCommPrpty, MenuMain.subMenuViewCommPrpty);
            DockingMgr.AddViewDevRemark(ViewDevRemark, MenuMain.subMenuViewDevRemark);

            // Header-control rows, then IP devices, then MAC devices are shown, with tree layout
            // suspended across all three loads.
            ViewDevTree.SuspendLayout();
            List<CDatabaseEngine.DeviceTableRow> rows = DatabaseEngine.DeviceTableGetAllRows(CDatabaseEngine.NetTypes.HeaderControl);
            foreach (CDatabaseEngine.DeviceTableRow row in rows)
            {
                CDeviceBase tmpObj = new CDeviceBase(row);
                tmpObj.ShowNode();
            }
            rows = DatabaseEngine.DeviceTableGetAllRows(CDatabaseEngine.NetTypes.DeviceIP);
            foreach (CDatabaseEngine.DeviceTableRow row in rows)
            {
                CDeviceBase tmpObj = new CDeviceBase(row);
                tmpObj.ShowNode();
            }
            rows = DatabaseEngine.DeviceTableGetAllRows(CDatabaseEngine.NetTypes.DeviceMAC);
            foreach (CDatabaseEngine.DeviceTableRow row in rows)
            {
                CDeviceBase tmpObj = new CDeviceBase(row);
                tmpObj.ShowNode();
            }
            ViewDevTree.ResumeLayout();

            // Started only after all devices are loaded; the thread itself waits 300 ms before its
            // first poll.
            CreateOnlineThread();
        }

        #region IDisposable 成员

        /// <summary>
        /// Makes Dispose run once; later calls return at once.
        /// </summary>
        bool IsDisposed = false;
        /// <summary>
        /// Closes the serial port, clears the group view, stops accepting PDUs and aborts the poll
        /// thread. It then removes the clients and closes the session and its API. Any exception is
        /// written to the console, and the database engine is disposed in finally either way.
        /// </summary>
        public void Dispose()
        {
            if (IsDisposed)
                return;
            IsDisposed = true;
            try
            {
                CDialogSMG.ClosePort(false);
                ViewDevGroups.AddDeviceViewObject(null);
                IsKernelActive = false;
                if (TestThreadObj != null)
                    TestThreadObj.Abort();
                RemoveAllSnmpClients();
                // The API reference is read before Close and closed after it.
                SnmpAPI api = SnmpAPI;
                Close();
                api.Close();
            }
            catch (System.Exception ex)
            {
                Console.Write(ex.Source);
            }
            finally
            {
                if (DatabaseEngine != null)
                    DatabaseEngine.Dispose();
            }
        }

        #endregion

        #region SnmpClient 成员
        /// <summary>
        /// Same gate as TestOnlineClient.Authenticate.
        /// </summary>
        public bool Authenticate(SnmpPDU pdu, string community)
        {
            return IsKernelActive;
        }

        //非阻塞的报文客户回调函数
        public bool Callback(SnmpSession session, SnmpPDU pdu, int requestID)
        {
            // Dispatches traps to ProcessTrapRequestPduHandler and GET responses to the
            // search-reply handler. Other commands are ignored but still return true; only a null
            // PDU returns false.
            if (pdu == null)
                return false;

            if (SnmpAPI.TRP_REQ_MSG == pdu.Command)
                ProcessTrapRequestPduHandler(pdu, requestID);
            else if (SnmpAPI.GET_RSP_MSG == pdu.Command)
                ProcessGetResponsePduHandler(pdu, requestID);

            return true;
        }
        public void DebugPrint(string debugOutput)
        {
        }

        /// <summary>
        /// Looks up the sender by address and drops traps from unknown, unregistered or non-IP
        /// devices. Exceptions from any parser are only written to the console.
        /// </summary>
        private void ProcessTrapRequestPduHandler(SnmpPDU pdu, int requestID)
        {
            //解析具体的trap事件
            CDeviceBase localDev = GetDevice(pdu.Address.ToString());
            if (localDev == null)
                return;
            if ((!localDev.IsRegister) || (localDev.NetType != CDatabaseEngine.NetTypes.DeviceIP))
                return;
            try
            {
                // In SNMPv1, generic trap type 6 means enterprise-specific, so the enterprise OID
                // picks the parser. All other types are standard events.
                if (pdu.TrapType != 6)
                    ProcessGenericTraps(pdu, localDev);
                else if (pdu.Enterprise.Equals(CAppKernel.SupportedTrapEnterprises.nscrtvHFCemsTree))
                    ProcessHFCTraps(pdu, localDev);
                else if (pdu.Enterprise.Equals(CAppKernel.SupportedTrapEnterprises.wos2kIdent))
                    ProcessWosTraps(pdu, localDev);
                else if (pdu.Enterprise.Equals(CAppKernel.SupportedTrapEnterprises.wos3kIdent))
                    ProcessWos3kTraps(pdu, localDev);
                else
                    return;
            }
            catch (System.Exception ex)
            {
                Console.Write(ex.Source);
            }
        }
        /// <summary>
        /// Every GET response routed to this client is treated as a search reply.
        /// </summary>
        private void ProcessGetResponsePduHandler(SnmpPDU pdu, int requestID)
        {
            ReceivedAgentSearchResponse(pdu);
        }

        /// <summary>
        /// Maps generic trap types 0, 1, 2, 3 and 5 to log text. Any other type, including 4,
        /// writes nothing.
        /// </summary>
        private void ProcessGenericTraps(SnmpPDU pdu, CDeviceBase dev)
        {
            string text = string.Empty;
            switch (pdu.TrapType)
            {
                case 0:
                    text = "Standard cold boot";
                    break;
                case 1:
                    text = "Standard warm boot";
                    break;
                case 2:
                    text = "Standard link cut";
                    break;
                case 3:
                    text = "Standard link succeed";
                    break;
                case 5:
                    text = "Standard target drop";
                    break;
                default:
                    return;
            }
            // The trap log view is locked around each insert, as in every other trap handler here.
            lock(ViewTrapLog)
                ViewTrapLog.InsertTrapLog(CDatabaseEngine.TrapLogTypes.GenericTrap, pdu.Address.ToString(), text, System.DateTime.Now);
        }

        /// <summary>
        /// Specific trap types 0, 1, 2 and 8686 select the HFC parsers; other types are ignored.
        /// </summary>
        private void ProcessHFCTraps(SnmpPDU pdu, CDeviceBase dev)
        {
            switch (pdu.SpecificType)
            {
                case 0:
                    ParseTrapHfcColdStart(pdu, dev);
                    break;
                case 1:
                    ParseTrapHfcAlarmEvent(pdu, dev);
                    break;
                case 2:
                    ParseTrapHfcWarmStart(pdu, dev);
                    break;
                case 8686:
                    ParseTrapHfcOsSwitchEvent(pdu, dev);
                    break;
            }
        }
        private void ProcessWosTraps(SnmpPDU pdu, CDeviceBase dev)
        {
            switch (pdu.SpecificType)
            {
                case 1:
                    ParseTrapWosTrapRestart(pdu, dev);
                    break;
                case 2:
                    ParseTrapWosTrapDeviceUp(pdu, dev);
                    break;
                case 3:
                    ParseTrapWosTrapDeviceDown(pdu, dev);
                    break;
            }
        }
        /// <summary>
        /// Same as ProcessWosTraps, plus type 4 for WOS3000 alarm events.
        /// </summary>
        private void ProcessWos3kTraps(SnmpPDU pdu, CDeviceBase dev)
        {
            switch (pdu.SpecificType)
            {
                case 1:
                    ParseTrapWosTrapRestart(pdu, dev);
                    break;
                case 2:
                    ParseTrapWosTrapDeviceUp(pdu, dev);
                    break;
                case 3:
                    ParseTrapWosTrapDeviceDown(pdu, dev);
                    break;
                case 4:
                    ParseTrapWos3kAlarmEvent(pdu, dev);
                    break;
            }
        }

        /// <summary>
        /// Needs two varbinds. The first is read as a MAC address, which GetPhyAddressString turns
        /// into zeros unless it is six bytes; the second is the logic ID.
        /// </summary>
        private void ParseTrapHfcColdStart(SnmpPDU pdu, CDeviceBase dev)
        {
            if (pdu.VariableBindings.Count < 2)
                return;
            string text = "HFC equipment cold boot,";
            text += "Physical Address:" + GetPhyAddressString(AdventNetUtil.ToByteArray(pdu.GetVariable(0).ToBytes()));
            text += " Logic ID:" + pdu.GetVariable(1).ToString();

            lock (ViewTrapLog)
                ViewTrapLog.InsertTrapLog(CDatabaseEngine.TrapLogTypes.HfcColdStart, pdu.Address.ToString(), text, System.DateTime.Now);
         }
        /// <summary>
        /// The third varbind is a byte buffer. Byte 4 holds the alarm state, used for both the text
        /// and the log type. Bytes from index 6 on hold a BER OID and INTEGER pair that
        /// ParseAlarmInform decodes. Buffers shorter than six bytes are dropped silently.
        /// </summary>
        private void ParseTrapHfcAlarmEvent(SnmpPDU pdu, CDeviceBase dev)
        {
            if (pdu.VariableBindings.Count < 3)
                return;

            string text = "HFC equipment parameter alarm，";
            text += "Physical Address:" + GetPhyAddressString(AdventNetUtil.ToByteArray(pdu.GetVariable(0).ToBytes()));
            text += " Logic ID:" + pdu.GetVariable(1).ToString();
            byte[] locByteBuf = AdventNetUtil.ToByteArray(pdu.GetVariable(2).ToBytes());

            if (locByteBuf.Length < 6)
                return;
            // Bytes 0 to 3 and byte 5 of the buffer are not read.
            text += " Alarm style:" + GetAlarmEnumString(locByteBuf[4]);

            // Example: a 16-byte buffer gives a 10-byte tail copied from index 6.
            byte[] infoVarBuf = new byte[locByteBuf.Length - 6];
            Array.Copy(locByteBuf, 6, infoVarBuf, 0, infoVarBuf.Length);
            SnmpOID detailOid;
            int val;
            // If decoding fails nothing is logged, but the alarm sound below still plays.
            if (ParseAlarmInform(infoVarBuf, out detailOid, out val))
            {
                // The nearest MIB node may be a prefix of the alarm OID, and its label selects the
                // parameter row.
                MibNode mibNode = MibOperObj.getNearestNode(detailOid);
                if (mibNode != null)
                {
                    CDatabaseEngine.ParmsTableRow param = GetParamInfo(mibNode.label);
                    int[] mibNodeOid = mibNode.getOID();
                    int[] detailIntOid = detailOid.ToIntArray();
                    string extraOidStr = string.Empty;
                    // Components past the node OID become a suffix. Node .1.2.3 with alarm OID
                    // .1.2.3.5.1 loops over indexes 3 and 4 and gives ".5.1", shown after the
                    // parameter name.
                    if (detailIntOid.Length > mibNodeOid.Length)
                    {
                        for (int i = mibNodeOid.Length; i < detailIntOid.Length; i++)
                        {
                            extraOidStr = extraOidStr + '.' + detailIntOid[i].ToString();
                        }
                    }
                    if (param != null)
                    {
                        text += " Parameter name:" + param.ParamDispText + extraOidStr;
                        // With formatting enabled, the raw integer is scaled: val 123 with
                        // FormatCoff 0.1 gives 12.3, printed with FormatText and followed by
                        // FormatUnit. With a row but formatting disabled, no value is shown at
                        // all.
                        if (param.IsFormatEnable)
                        {
                            float dispval = val * param.FormatCoff;
                            text += " Parameter value:" + dispval.ToString(param.FormatText) + param.FormatUnit;
                        }
                        lock (ViewTrapLog)
                            ViewTrapLog.InsertTrapLog(GetTrapLogType(locByteBuf[4]), pdu.Address.ToString(), text, System.DateTime.Now);
                    }
                    else
                    {
                        // Without a parameter row, the MIB label and the raw integer are shown.
                        text += " Parameter name:" + mibNode.label + extraOidStr;
                        text += " Parameter value:" + val.ToString();
                        lock (ViewTrapLog)
                            ViewTrapLog.InsertTrapLog(GetTrapLogType(locByteBuf[4]), pdu.Address.ToString(), text, System.DateTime.Now);
                    }
                }
                else
                {
                    // Without a matching MIB node, the full dotted OID is shown.
                    text += " Parameter name:" + detailOid.ToString();
                    text += " Parameter value:" + val.ToString();
                    lock (ViewTrapLog)
                        ViewTrapLog.InsertTrapLog(GetTrapLogType(locByteBuf[4]), pdu.Address.ToString(), text, System.DateTime.Now);
                }
            }
            // Plays after every alarm event that passes the length checks, whether or not it was
            // logged.
            PlayAlarmSound(CAppKernel.AlarmSoundTypes.TrapAlarm);

        }
        private void ParseTrapHfcWarmStart(SnmpPDU pdu, CDeviceBase dev)
        {
            if (pdu.VariableBindings.Count < 2)
                return;
            string text = "HFC equipment warm boot，";
            text += "Physical Address:" + GetPhyAddressString(AdventNetUtil.ToByteArray(pdu.GetVariable(0).ToBytes()));
            text += " Logic ID:" + pdu.GetVariable(1).ToString();

            lock (ViewTrapLog)
                ViewTrapLog.InsertTrapLog(CDatabaseEngine.TrapLogTypes.HfcWarmStart, pdu.Address.ToString(), text, System.DateTime.Now);
        }
        /// <summary>
        /// Needs four varbinds: slot number, slot type and a value whose byte length decides the
        /// outcome. Slot types 6 and 7 are ignored. A value of 24 to 28 bytes logs an alarm, 29 or
        /// more logs a return to normal, and fewer than 24 logs nothing.
        /// </summary>
        private void ParseTrapWos3kAlarmEvent(SnmpPDU pdu, CDeviceBase dev)
        {
            if (pdu.VariableBindings.Count < 4)
                return;
            string text = "WOS3000 optical platform alarm,";

            // The slot number is read through ToValue and cast, so it must be an integer varbind.
            int slotNum = (int)pdu.GetVariable(1).ToValue();
            // The slot type is parsed from the varbind's string form, so a non-numeric value
            // throws and is caught in ProcessTrapRequestPduHandler.
            int slotType = int.Parse(pdu.GetVariable(2).ToString());
            if ((slotType == 6) || (slotType == 7))
                return;

            // Only the byte length of the fourth varbind is used to choose what gets logged.
            sbyte[] valbuf = pdu.GetVariable(3).ToBytes();
            string val = (string)pdu.GetVariable(3).ToValue();

            text += "Number" + slotNum.ToString() + "slot's" + GetWosSubDevName(slotType);
            if ((valbuf.Length >= 24) && (valbuf.Length < 29))
            {
                text += "   Alarm occurred";
                lock (ViewTrapLog)
                    ViewTrapLog.InsertTrapLog(CDatabaseEngine.TrapLogTypes.WosTrapDeviceEvent, pdu.Address.ToString(), text, System.DateTime.Now);
            }
            else if (valbuf.Length >= 29)
            {
                text += "   Alarm returned to normal"; 
                lock (ViewTrapLog)
                    ViewTrapLog.InsertTrapLog(CDatabaseEngine.TrapLogTypes.WosTrapDeviceNormal, pdu.Address.ToString(), text, System.DateTime.Now);
            }
        }

        /// <summary>
        /// Plays the alarm sound before the text is built. A third varbind value of 1 reads as
        /// channel A and any other value as B.
        /// </summary>
        private void ParseTrapHfcOsSwitchEvent(SnmpPDU pdu, CDeviceBase dev)
        {
            if (pdu.VariableBindings.Count < 3)
                return;
            PlayAlarmSound(CAppKernel.AlarmSoundTypes.TrapAlarm);
            string text = "channel optical switch to switch，";
            text += "Physical Address:" + GetPhyAddressString(AdventNetUtil.ToByteArray(pdu.GetVariable(0).ToBytes()));
            text += " Logic ID:" + pdu.GetVariable(1).ToString();
            text += " Switch to channel:" + ((int)pdu.GetVariable(2).ToValue() == 1 ? "A" : "B");

            lock (ViewTrapLog)
                ViewTrapLog.InsertTrapLog(CDatabaseEngine.TrapLogTypes.HfcOptSwitch, pdu.Address.ToString(), text, System.DateTime.Now);
        }
        /// <summary>
        /// The software version is an integer in hundredths: 215 is shown as 2.15.
        /// </summary>
        private void ParseTrapWosTrapRestart(SnmpPDU pdu, CDeviceBase dev)
        {
            if (pdu.VariableBindings.Count < 2)
                return;
            string text = "WOS opitical platform reboot，";
            text += "Physical Address:" + GetPhyAddressString(AdventNetUtil.ToByteArray(pdu.GetVariable(0).ToBytes()));
            text += " Sofeware version:" + ((int)pdu.GetVariable(1).ToValue() / 100f).ToString("F");

            lock (ViewTrapLog)
                ViewTrapLog.InsertTrapLog(CDatabaseEngine.TrapLogTypes.WosTrapRestart, pdu.Address.ToString(), text, System.DateTime.Now);
        }
        /// <summary>
        /// Logs that a sub-device of the sending device came up, with the sender's tree path, after
        /// playing the online sound.
        /// </summary>
        private void ParseTrapWosTrapDeviceUp(SnmpPDU pdu, CDeviceBase dev)
        {
            if (pdu.VariableBindings.Count < 1)
                return;
            PlayAlarmSound(CAppKernel.AlarmSoundTypes.Online);
            string text = "Detected on-line equipment，a subset equipment of" + dev.FullPath;

            int[] locOidInt = pdu.GetVariableBinding(0).ObjectID.ToIntArray();
            int slotNo = locOidInt[locOidInt.Length - 1];
            int devType = locOidInt[locOidInt.Length - 2];

            lock (ViewTrapLog)
                ViewTrapLog.InsertTrapLog(CDatabaseEngine.TrapLogTypes.WosTrapDeviceUp, pdu.Address.ToString(), text, System.DateTime.Now);
        }
        /// <summary>
        /// Mirror of ParseTrapWosTrapDeviceUp with the offline sound and the device-down log type.
        /// </summary>
        private void ParseTrapWosTrapDeviceDown(SnmpPDU pdu, CDeviceBase dev)
        {
            if (pdu.VariableBindings.Count < 1)
                return;
            PlayAlarmSound(CAppKernel.AlarmSoundTypes.Offline);
            string text = "Detected offline equipment，a subset equipment of" + dev.FullPath;

            int[] locOidInt = pdu.GetVariableBinding(0).ObjectID.ToIntArray();
            int slotNo = locOidInt[locOidInt.Length - 1];
            int devType = locOidInt[locOidInt.Length - 2];

            lock (ViewTrapLog)
                ViewTrapLog.InsertTrapLog(CDatabaseEngine.TrapLogTypes.WosTrapDeviceDown, pdu.Address.ToString(), text, System.DateTime.Now);
        }

        /// <summary>
        /// Maps WOS slot type codes to names. Several codes share a name, and unlisted codes give
        /// the unknown-type text.
        /// </summary>
        private static String GetWosSubDevName(int typenum)
        {
            switch (typenum)
            {
                case 2: return "Power Source";
                case 3: return "Optical Transmitters";
                case 4: return "Optical Receiver";
                case 5: return "Reverse Optical Receiver";
                case 6: return "Optical Switch";
                case 7: return "RF Switch";
                case 9: return "EDFA";
                case 10: return "Double backup optical receiver";
                case 61: return "Forward Optical Receiver";
                case 63: return "Reverse Optical Receiver";
                case 65: return "Optical Transmitters";
                default:
                    return "Unknown sub-type of equipment";
            }
        }

        #endregion

        /// <summary>
        /// Sends one asynchronous GET to port 161 of the address, which may be the broadcast
        /// address. Replies arrive through Callback under AsyncClientID and are handled by
        /// ReceivedAgentSearchResponse.
        /// </summary>
        public void SearchAgentByIpAddress(IPAddress ipaddr, String commu)
        {
            SnmpPDU outpdu = new SnmpPDU();
            outpdu.BroadCastEnable = true;
            outpdu.ProtocolOptions = new UDPProtocolOptions(ipaddr, 161);
            outpdu.ClientID = AsyncClientID;
            outpdu.Community = commu;
            outpdu.Command = SnmpAPI.GET_REQ_MSG;
            outpdu.AddNull(new SnmpOID(".1.3.6.1.2.1.1.2.0"));
            outpdu.AddNull(new SnmpOID(".1.3.6.1.4.1.17409.1.3.1.1.0"));
            outpdu.AddNull(new SnmpOID(".1.3.6.1.4.1.17409.1.3.1.3.0"));
            outpdu.AddNull(new SnmpOID(".1.3.6.1.4.1.17409.1.3.1.4.0"));
            outpdu.AddNull(new SnmpOID(".1.3.6.1.4.1.17409.1.3.1.18.0"));
            outpdu.AddNull(new SnmpOID(".1.3.6.1.4.1.17409.1.3.1.19.0"));

            // Only broadcast searches are written to the operation log.
            if (ipaddr.Equals(IPAddress.Broadcast))
                ViewOperLog.InsertOperLog(CDatabaseEngine.OperLogTypes.BroadcastSearch, "Broadcast Address Search Responder-II");
            AsyncSendSnmpPdu(outpdu);
        }

        /// <summary>
        /// A reply classed as UnknowDev is ignored. A reply from an unknown address becomes a new
        /// IP device that is filled from the reply, shown and set online. A known but unregistered
        /// device is refreshed and set online, and a registered device is left untouched.
        /// Exceptions, for example from too few varbinds, are only written to the console.
        /// </summary>
        public void ReceivedAgentSearchResponse(SnmpPDU pdu)
        {
            try
            {
                Console.WriteLine(pdu.GetVariable(0).ToString());
                HFCTypes devType;
                // The search asks for six OIDs. A four-varbind reply is classified from the first
                // OID alone and carries no DEVICEID.
                if (pdu.VariableBindings.Count == 4)
                    devType = CDeviceBase.GetHFCTypeByOid(pdu.GetVariable(0).ToString(), null, null, null);
                else
                    devType = CDeviceBase.GetHFCTypeByOid(pdu.GetVariable(0).ToString(), pdu.GetVariable(4).ToString(), pdu.GetVariable(2).ToString(), pdu.GetVariable(5).ToString());
                if (devType == HFCTypes.UnknowDev)
                    return;

                CDeviceBase bdev = GetDevice(pdu.Address.ToString());
                if (bdev == null)
                {
                    // The new device keeps the reply's community, so later polls use the community
                    // that answered.
                    CDeviceBase dev = new CDeviceBase(pdu.Address.ToString(), CDatabaseEngine.NetTypes.DeviceIP);
                    dev.ROCommunity = pdu.Community;
                    dev.ID = pdu.GetVariable(1).ToString();
                    // Two specific model strings are replaced by fixed display names; any other
                    // model is stored as received.
                    if (pdu.GetVariable(2).ToString() == "WR8602JL")
                        dev.MD = "SNR-OR-114-09";

                    else if (pdu.GetVariable(2).ToString() == "WR8602RJ")
                        dev.MD = "SNR-OR-104-08";

                    else
                        dev.MD = pdu.GetVariable(2).ToString();
                    dev.SN = pdu.GetVariable(3).ToString();
                    // DEVICEID is set only when the reply carries the sixth varbind.
                    if (pdu.VariableBindings.Count != 4)
                        dev.DEVICEID = pdu.GetVariable(5).ToString();
                    dev.HFCType = devType;
                    dev.SetOnline(true);
                    dev.ShowNode();
                }
                else
                {
                    if (!bdev.IsRegister)
                    {
                        bdev.ID = pdu.GetVariable(1).ToString();
                        if (pdu.GetVariable(2).ToString() == "WR8602JL")
                            bdev.MD = "SNR-OR-114-09";
                           
                            else if (pdu.GetVariable(2).ToString() == "WR8602RJ")
                            bdev.MD = "SNR-OR-104-08";
                           
                        
                        else
                                bdev.MD = pdu.GetVariable(2).ToString();
                        
                        if (pdu.VariableBindings.Count != 4)
                            bdev.DEVICEID = pdu.GetVariable(5).ToString();
                        bdev.SN = pdu.GetVariable(3).ToString();
                        bdev.HFCType = devType;
                        bdev.SetOnline(true);
                    }
                }

            }
            catch (System.Exception ex)
            {
                Console.Write(ex.Source);
            }
        }

        #region 设备Hash集

        /// <summary>
        /// Keyed by NetAddress. Adding an address that is already present keeps the existing device
        /// and drops the new one.
        /// </summary>
        public static void AddDevice(CDeviceBase dev)
        {
            lock (DeviceHash)
            {
                if (!DeviceHash.Contains(dev.NetAddress))
                    DeviceHash.Add(dev.NetAddress, dev);
            }
        }
        /// <summary>
        /// Removing an absent address does nothing.
        /// </summary>
        public static void DelDevice(string netaddress)
        {
            lock (DeviceHash)
            {
                if (DeviceHash.Contains(netaddress))
                    DeviceHash.Remove(netaddress);
            }
        }
        /// <summary>
        /// Reads without taking the lock. A missing address gives null, because Hashtable returns
        /// null for absent keys.
        /// </summary>
        public static CDeviceBase GetDevice(string netaddress)
        {
            return (CDeviceBase)(DeviceHash[netaddress]);
        }
        /// <summary>
        /// Copies the values under the lock, so callers can iterate while other threads add or
        /// remove devices. The order follows the hash table rather than insertion, and the returned
        /// list is never null.
        /// </summary>
        public static List<CDeviceBase> GetAllDevices()
        {
            List<CDeviceBase> locList = new List<CDeviceBase>();
            lock (DeviceHash)
            {
                foreach (CDeviceBase tmpObj in DeviceHash.Values)
                {
                    locList.Add(tmpObj);
                }

                return locList;
            }
        }
        /// <summary>
        /// Same lookup as GetDevice, but under the table lock.
        /// </summary>
        public CDeviceBase this[string netaddress]
        {
            get
            {
                lock (DeviceHash)
                {
                    return (CDeviceBase)(DeviceHash[netaddress]);
                }
            }
        }

        #endregion

        #region 参数Hash集
        /// <summary>
        /// The presence check runs outside the lock; a duplicate label keeps the first row.
        /// </summary>
        public static void AddParamInfo(CDatabaseEngine.ParmsTableRow param)
        {
            if (!ParamsHash.Contains(param.ParamMibLabel))
            {
                lock (ParamsHash)
                {
                    ParamsHash.Add(param.ParamMibLabel, param);
                }
            }
        }
        /// <summary>
        /// Returns null when the label has no row.
        /// </summary>
        public static CDatabaseEngine.ParmsTableRow GetParamInfo(string miblabel)
        {
            lock (ParamsHash)
            {
                return (CDatabaseEngine.ParmsTableRow)(ParamsHash[miblabel]);
            }
        }
        #endregion

        #region 基本功能静态方法

        /// <summary>
        /// Returns the parsed address in its canonical string form, or null when the text does not
        /// parse.
        /// </summary>
        public static String MatchFormatIP(String inaddr)
        {
            try
            {
                IPAddress locIp = IPAddress.Parse(inaddr);
                return locIp.ToString();
            }
            catch (System.Exception ex)
            {
                Console.Write(ex.Source);
                return null;
            }
        }
        //返回值-1表示Left小于Right，1表示Left大于Right，0表示相等
        public static int CompareIpAddress(IPAddress ip1, IPAddress ip2)
        {
            Byte[] ip1Bytes, ip2Bytes;
            ip1Bytes = ip1.GetAddressBytes();
            ip2Bytes = ip2.GetAddressBytes();
            if (ip1.Equals(ip2))
                return 0;
            for (int i = 0; i < 4; i++)
            {
                if (ip1Bytes[i] != ip2Bytes[i])
                {
                    if (ip1Bytes[i] < ip2Bytes[i])
                        return -1;
                    else
                        return 1;
                }
            }
            return 0;
        }
        public static IPAddress IncIpAddress(IPAddress ip)
        {
            Byte[] ipBytes = ip.GetAddressBytes();
            if (++ipBytes[3] == 0)
                if (++ipBytes[2] == 0)
                    if (++ipBytes[1] == 0)
                        ++ipBytes[0];
            return new IPAddress(ipBytes);
        }
        public static IPAddress DecIpAddress(IPAddress ip)
        {
            Byte[] ipBytes = ip.GetAddressBytes();
            if (--ipBytes[3] == 0xFF)
                if (--ipBytes[2] == 0xFF)
                    if (--ipBytes[1] == 0xFF)
                        --ipBytes[0];
            return new IPAddress(ipBytes);
        }
        public static Int64 IpAddressDispersion(IPAddress ip1, IPAddress ip2)
        {
            Byte[] ip1Bytes = ip1.GetAddressBytes();
            Byte[] ip2Bytes = ip2.GetAddressBytes();
            Int64 vMin = (ip1Bytes[3] + ip1Bytes[2] * 256 + ip1Bytes[1] * 65536 + (Int64)ip1Bytes[0] * 16777216);
            Int64 vMax = (ip2Bytes[3] + ip2Bytes[2] * 256 + ip2Bytes[1] * 65536 + (Int64)ip2Bytes[0] * 16777216);
            return (vMax - vMin);
        }

        /// <summary>
        /// Input is in hundredths of a second: 9000000 gives 90000 seconds, which prints as
        /// 1Days1Hours0Min0Sec. The quotient is cast to int, so the input must stay below about
        /// 214748364700.
        /// </summary>
        public static string GetUptimeString(Int64 uptime)
        {
            int day, hour, min, sec;
            int allseconds = (int)(uptime / 100);
            sec = allseconds % 60;
            allseconds = allseconds / 60;
            min = allseconds % 60;
            allseconds = allseconds / 60;
            hour = allseconds % 24;
            allseconds = allseconds / 24;
            day = allseconds;
            return day.ToString() + "Days" + hour.ToString() + "Hours" + min.ToString() + "Min" + sec.ToString() + "Sec";
        }
        //输出格式:00000000CF96
        public static String GetPhyAddressString(Byte[] phyarray)
        {
            // Anything other than six bytes gives twelve zeros. Otherwise PhysicalAddress.ToString
            // gives twelve uppercase hex digits with no separators.
            if (phyarray.Length != 6)
                return "000000000000";
            PhysicalAddress phy = new PhysicalAddress(phyarray);
            return phy.ToString();
        }

        /// <summary>
        /// State codes 1 to 7; GetTrapLogType uses the same codes.
        /// </summary>
        public static string GetAlarmEnumString(Byte alarmState)
        {
            switch (alarmState)
            {
                case 1: return "NORMAL";
                case 2: return "HIHI";
                case 3: return "HI";
                case 4: return "LO";
                case 5: return "LOLO";
                case 6: return "Discrete Major";
                case 7: return "Discrete Minor";
                default: return "Unkown Alarm";
            }
        }
        /// <summary>
        /// Unknown states are logged with the Default type.
        /// </summary>
        public static CDatabaseEngine.TrapLogTypes GetTrapLogType(Byte alarmState)
        {
            switch (alarmState)
            {
                case 1: return CDatabaseEngine.TrapLogTypes.HfcAlarmEventNormal;    //正常
                case 2: return CDatabaseEngine.TrapLogTypes.HfcAlarmEventHiHi;      //上上警戒
                case 3: return CDatabaseEngine.TrapLogTypes.HfcAlarmEventHi;        //上警戒
                case 4: return CDatabaseEngine.TrapLogTypes.HfcAlarmEventLo;        //下警戒
                case 5: return CDatabaseEngine.TrapLogTypes.HfcAlarmEventLoLo;      //下下警戒
                case 6: return CDatabaseEngine.TrapLogTypes.HfcAlarmEventMajor;     //重大
                case 7: return CDatabaseEngine.TrapLogTypes.HfcAlarmEventMinor;     //次要
                default: return CDatabaseEngine.TrapLogTypes.Default;
            }
        }
        //解析告警参数值
        public static bool ParseAlarmInform(Byte[] data, out SnmpOID oid, out int val)
        {
            // Expects a BER OBJECT IDENTIFIER (tag 6) followed by an INTEGER (tag 2). The OID is
            // copied together with its length bytes, without the tag, and passed to DecodeOID;
            // everything after the integer tag goes to DecodeInteger. Example:
            // {6,3,0x2B,6,1,2,1,5} gives length 4 and OID bytes {3,0x2B,6,1}, then tag 2 at index
            // 5 and value bytes {1,5}.
            oid = null;
            val = 0;
            // Outputs stay null and 0 on every early false. Only a missing integer tag returns
            // false with oid already set.
            if (data.Length < 2)
                return false;

            if (data[0] != 6)
                return false;
            int dataPos = 1;

            int detailOidlen;

            // Short form counts the length byte plus the content, so length 3 gives 4 bytes to
            // copy.
            if ((data[1] & 0x80) == 0)
            {
                detailOidlen = data[1] + 1;
            }
            else
            {
                // Long form: the low seven bits count the length bytes that follow. 0x81 0x20
                // means one length byte and 32 content bytes, so 32 + 2 = 34 bytes are copied.
                int loc_offset = 2 + (data[1] & 0x7F);
                int intOffset;

                if (loc_offset > data.Length)
                    return false;
                detailOidlen = 0;
                for (intOffset = 2; intOffset < loc_offset; intOffset++)
                {
                    detailOidlen = (detailOidlen << 8) + data[intOffset];
                    // Stops as soon as the accumulated length already exceeds the buffer.
                    if (detailOidlen > data.Length)
                        return false;
                }
                detailOidlen = detailOidlen + (loc_offset - 1);
            }
            // At least one byte must remain after the OID for the integer tag.
            if (detailOidlen > data.Length - dataPos - 1)
                return false;
            Byte[] detailOidBuf = new byte[detailOidlen];
            Array.Copy(data, dataPos, detailOidBuf, 0, detailOidlen);
            oid = new SnmpOID(new ASN1Parser(AdventNetUtil.ToSByteArray(detailOidBuf)).DecodeOID());

            dataPos += detailOidlen;

            // The value buffer holds everything after the tag and may be empty.
            if (data[dataPos++] != 2)
                return false;

            byte[] valVarBuf = new byte[data.Length - dataPos];
            Array.Copy(data, dataPos, valVarBuf, 0, valVarBuf.Length);
            val = new ASN1Parser(AdventNetUtil.ToSByteArray(valVarBuf)).DecodeInteger();

            return true;
        }
        #endregion

        #region 在线测试
        /// <summary>
        /// Handles replies to the poll. Only IP devices that are in a test round count. Each valid
        /// reply raises OnlineCount and refreshes the device's fields under the same device lock
        /// the poll thread takes. Errors are only written to the console.
        /// </summary>
        private void TestOnlineMessageCallback(SnmpPDU pdu)
        {
            CDeviceBase locDev = GetDevice(pdu.Address.ToString());
            if (locDev != null)
            {
                if ((!locDev.InTestMode) || (locDev.NetType != CDatabaseEngine.NetTypes.DeviceIP))
                    return;
                try
                {
                    HFCTypes devType;
                    // A reply with four varbinds is classified by the first OID alone and carries no
                    // device ID. Otherwise model, id and the sixth varbind are passed as well.
                    if (pdu.VariableBindings.Count == 4)
                        devType = CDeviceBase.GetHFCTypeByOid(pdu.GetVariable(0).ToString(), null, null, null);
                    else
                        devType = CDeviceBase.GetHFCTypeByOid(pdu.GetVariable(0).ToString(), pdu.GetVariable(4).ToString(), pdu.GetVariable(2).ToString(), pdu.GetVariable(5).ToString());
                    if (devType == HFCTypes.UnknowDev)
                        return;
                    lock (locDev)
                    {
                        // One counted reply in any of the four sends of a round is enough to keep
                        // the device online.
                        locDev.OnlineCount++;
                        locDev.ID = pdu.GetVariable(1).ToString();
                        if (pdu.GetVariable(2).ToString() == "WR8602JL")
                            locDev.MD = "SNR-OR-114-09";
                        else if (pdu.GetVariable(2).ToString() == "WR8602RJ")
                                locDev.MD = "SNR-OR-104-08";
                        else
                            locDev.MD = pdu.GetVariable(2).ToString();
                        locDev.SN = pdu.GetVariable(3).ToString();
                        if (pdu.VariableBindings.Count != 4)
                            locDev.DEVICEID = pdu.GetVariable(5).ToString();
                        locDev.HFCType = devType;
                        locDev.SetOnline(true);
                    }
                }
                catch (System.Exception ex)
                {
                    Console.Write(ex.Source);
                }
            }
        }
        /// <summary>
        /// Poll thread, aborted in Dispose.
        /// </summary>
        Thread TestThreadObj;
        readonly int TestOnlineClientID;
        readonly TestOnlineClient myTestOnlineClient;
        /// <summary>
        /// Runs as a background thread, so it does not keep the process alive.
        /// </summary>
        private void CreateOnlineThread()
        {
            TestThreadObj = new Thread(OnlineTestThread);
            TestThreadObj.Priority = ThreadPriority.Normal;
            TestThreadObj.IsBackground = true;
            TestThreadObj.Start();
        }

        /// <summary>
        /// Endless poll loop. Each pass snapshots the device list and sends the same six-OID GET
        /// four times to every registered IP device, 40 ms apart. It then waits 40 ms and sets
        /// offline any device that got no counted reply. Example: 10 such devices take at least 4 x
        /// 10 x 40 = 1600 ms of sends plus 140 ms of waits per pass.
        /// </summary>
        private void OnlineTestThread()
        {
            List<CDeviceBase> devlist = null;
            Thread.Sleep(300);
            // One PDU is reused for every send; only target, community and Reqid change between
            // sends.
            SnmpPDU outpdu = new SnmpPDU();
            outpdu.ClientID = TestOnlineClientID;
            outpdu.Command = SnmpAPI.GET_REQ_MSG;
            outpdu.AddNull(new SnmpOID(".1.3.6.1.2.1.1.2.0"));
            outpdu.AddNull(new SnmpOID(".1.3.6.1.4.1.17409.1.3.1.1.0"));
            outpdu.AddNull(new SnmpOID(".1.3.6.1.4.1.17409.1.3.1.3.0"));
            outpdu.AddNull(new SnmpOID(".1.3.6.1.4.1.17409.1.3.1.4.0"));
            outpdu.AddNull(new SnmpOID(".1.3.6.1.4.1.17409.1.3.1.18.0"));
            outpdu.AddNull(new SnmpOID(".1.3.6.1.4.1.17409.1.3.1.19.0"));
            while (true)
            {
                try
                {
                    devlist = GetAllDevices();
                    if (devlist == null)
                    {
                        Thread.Sleep(100);
                        continue;
                    }
                    for (int i = 0; i < 4; i++)
                    {
                        foreach (CDeviceBase dev in devlist)
                        {
                            if (dev.IsRegister && (dev.NetType == CDatabaseEngine.NetTypes.DeviceIP))
                            {
                                // Entering a round zeroes the reply counter once, so replies from
                                // all four sends add up.
                                if (!dev.InTestMode)
                                {
                                    dev.OnlineCount = 0;
                                    dev.InTestMode = true;
                                }
                                // Target and community come from each device; port 161 is the
                                // standard SNMP agent port.
                                outpdu.ProtocolOptions = new UDPProtocolOptions(IPAddress.Parse(dev.NetAddress), 161);
                                outpdu.Community = dev.ROCommunity;
                                outpdu.Reqid = 0;
                                AsyncSendSnmpPdu(outpdu);
                                Thread.Sleep(40);
                            }
                        }
                    }
                    Thread.Sleep(40);
                    foreach (CDeviceBase dev in devlist)
                    {
                        // Ending the round under the device lock serialises it with the counter
                        // update in TestOnlineMessageCallback; a device with no counted reply goes
                        // offline.
                        if (dev.InTestMode)
                        {
                            lock (dev)
                            {
                                dev.InTestMode = false;
                                if (dev.OnlineCount <= 0)
                                    dev.SetOnline(false);
                            }
                        }
                    }

                }
                catch (System.Exception ex)
                {
                    Console.Write(ex.Source);
                }
                // Every pass ends with a 100 ms pause, whether it succeeded or an exception was
                // caught.
                Thread.Sleep(100);
            }
        }
        #endregion
        
        #region 同异步初始化
        //同步发送
        public SnmpPDU SyncSendSnmpPdu(SnmpPDU outpdu)
        {
            // Returns null when SyncSend throws, and otherwise whatever SyncSend returns, so
            // callers must handle null.
            SnmpPDU respdu = null;

            try
            {
                outpdu.Reqid = 0;
                respdu = SyncSend(outpdu);
            }
            catch (System.Exception ex)
            {
                Console.Write(ex.Source);
                return null;
            }
            return respdu;
        }
        //异步发送
        public bool AsyncSendSnmpPdu(SnmpPDU outpdu)
        {
            // Returns false only when Send throws. True says nothing about a reply, which arrives
            // later through the client named by the PDU's ClientID.
            try
            {
                Send(outpdu);
            }
            catch (System.Exception ex)
            {
                Console.Write(ex.Source);
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Walks a table with GETNEXT, one row per request, starting from the given varbinds as
        /// column OIDs. The caller's PDU is changed: its command becomes GETNEXT and its varbinds
        /// end as the last row's OIDs. Example: two columns and three rows give six cells and
        /// RowNum 3.
        /// </summary>
        public SnmpTableInfo GetMibTableVariables(SnmpPDU outpdu)
        {
            SnmpTableInfo locTableInfo = new SnmpTableInfo();
            int[] secondColOid = null;
            // An empty request returns an empty result with ColNum 0.
            if (outpdu.VariableBindings.Count <= 0)
                return locTableInfo;
            locTableInfo.ColNum = outpdu.VariableBindings.Count;   //获取表的基本列数

            int[] firstColOid = outpdu.GetVariableBinding(0).ObjectID.ToIntArray();
            if (outpdu.VariableBindings.Count > 1)
                secondColOid = outpdu.GetVariableBinding(1).ObjectID.ToIntArray();
            outpdu.Command = SnmpAPI.GETNEXT_REQ_MSG;

            while (true)
            {
                outpdu.Reqid = 0;
                // Each step is a blocking send, so a walk holds the calling thread for one round
                // trip per row plus a final one.
                SnmpPDU respdu = SyncSendSnmpPdu(outpdu);
                if (respdu == null)
                {
                    // Only a missing response sets IsNetErr.
                    locTableInfo.IsNetErr = true;
                    break;
                }
                // A changed varbind count or any error status ends the walk without setting
                // IsNetErr.
                if ((respdu.VariableBindings.Count != locTableInfo.ColNum) || (respdu.Errstat != 0))
                    break;
                int[] tmpResOid = respdu.GetVariableBinding(0).ObjectID.ToIntArray();
                // A returned OID no longer than the column start cannot be a row of that column.
                if (tmpResOid.Length <= firstColOid.Length)
                    break;
                for (int i = firstColOid.Length - 1; i >= 0; i--)    //后向匹配，如果不一致，说明超过了该表的范围
                {
                    if (tmpResOid[i] != firstColOid[i])
                    {
                        return locTableInfo;
                    }
                }

                // Only the first two columns are compared with their start OIDs; later columns are
                // not checked.
                if (outpdu.VariableBindings.Count > 1)
                {
                    tmpResOid = respdu.GetVariableBinding(1).ObjectID.ToIntArray();
                    if (tmpResOid.Length <= secondColOid.Length)
                        break;
                    for (int i = secondColOid.Length - 1; i >= 0; i--)    //后向匹配，如果不一致，说明超过了该表的范围
                    {
                        if (tmpResOid[i] != secondColOid[i])
                        {
                            return locTableInfo;
                        }
                    }
                }
                for (int i = 0; i < respdu.VariableBindings.Count; i++)
                    locTableInfo.TableCells.Add(respdu.GetVariableBinding(i));
                locTableInfo.RowNum++;
                // The next request continues from this row's OIDs.
                outpdu.VariableBindings.Clear();
                for (int i = 0; i < locTableInfo.ColNum; i++)
                    outpdu.AddNull(respdu.GetVariableBinding(i).ObjectID);
            }

            return locTableInfo;
        }
        #endregion

        #region 免费版常见版权声明方法
        /// <summary>
        /// Sets the title flag and reports registered.
        /// </summary>
        private bool Registered()
        {
            CViewAppMain.appTitleIf = true;
            return true;
        }
        /// <summary>
        /// Hashes the UTF-16 bytes of the two joined strings and returns the digest as hex.
        /// </summary>
        private static String MakeRegistered(String netcard, String macaddr)
        {
            MD5Gener MD5 = new MD5Gener();
            byte[] byteSignturels = UnicodeEncoding.Unicode.GetBytes(netcard + macaddr);
            MD5.Update(ref byteSignturels, 0, (uint)byteSignturels.Length);
            return GetMd5FinalString(MD5.Final());
        }
        /// <summary>
        /// Each byte becomes two uppercase hex digits: {0x0A, 0xFF} gives "0AFF".
        /// </summary>
        private static string GetMd5FinalString(Byte[] inbytes)
        {
            string result = String.Empty;
            for (int i = 0; i < inbytes.Length; i++)
            {
                result += inbytes[i].ToString("X2");
            }
            return result;
        }
        /// <summary>
        /// Feeds the UTF-16 bytes of CheckCode and five resource strings, in this order, into one
        /// MD5 and compares the hex digest with KeyString.
        /// </summary>
        private static Boolean IfRegistered()
        {
            MD5Gener MD5 = new MD5Gener();
            byte[] byteSignturels = UnicodeEncoding.Unicode.GetBytes(CheckCode);
            MD5.Update(ref byteSignturels, 0, (uint)byteSignturels.Length);
            byteSignturels = UnicodeEncoding.Unicode.GetBytes(FenroLia.Properties.Resources.AppDeftTitle);
            MD5.Update(ref byteSignturels, 0, (uint)byteSignturels.Length);
            byteSignturels = UnicodeEncoding.Unicode.GetBytes(FenroLia.Properties.Resources.SoftwareOwner);
            MD5.Update(ref byteSignturels, 0, (uint)byteSignturels.Length);
            byteSignturels = UnicodeEncoding.Unicode.GetBytes(FenroLia.Properties.Resources.ContactTel);
            MD5.Update(ref byteSignturels, 0, (uint)byteSignturels.Length);
            byteSignturels = UnicodeEncoding.Unicode.GetBytes(FenroLia.Properties.Resources.Email);
            MD5.Update(ref byteSignturels, 0, (uint)byteSignturels.Length);
            byteSignturels = UnicodeEncoding.Unicode.GetBytes(FenroLia.Properties.Resources.OICQ);
            MD5.Update(ref byteSignturels, 0, (uint)byteSignturels.Length);
            string result = GetMd5FinalString(MD5.Final());
            if (result == KeyString)
            {
                CViewAppMain.appTitleIf = true;
                return true;
            }
            else
            {
                CViewAppMain.appTitleIf = true;
                return true;

            }
        }
        #endregion
        #region 外部公共函数
        /// <summary>
        /// Starts the file or document through the shell, so a document opens in its associated
        /// program. The Process object is disposed right after start without waiting for exit, and
        /// a failure to start is shown in a message box.
        /// </summary>
        public static void ExecNewProcess(string filename, string args)
        {
            try
            {
                System.Diagnostics.Process newProcess = new System.Diagnostics.Process();
                newProcess.StartInfo.FileName = filename;
                newProcess.StartInfo.Arguments = args;

                // 允许外部程序使用Windows的外壳功能打开文档
                newProcess.StartInfo.UseShellExecute = true;
                newProcess.StartInfo.CreateNoWindow = false;
                newProcess.Start();
                newProcess.Dispose();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Executing external procedures error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// 播放报警音
        /// </summary>
        public static void PlayAlarmSound(CAppKernel.AlarmSoundTypes soundtype)
        {
            // Does nothing while sound is off. SoundPlayer.Play starts the wave without waiting
            // for it, and errors from Play are only written to the console.
            if (!AlarmSoundEn)
                return;
            try
            {
                // Default has no case and plays nothing.
                switch (soundtype)
                {
                    case AlarmSoundTypes.Online:
                        SoundPlayer1.Play();
                        break;
                    case AlarmSoundTypes.Offline:
                        SoundPlayer2.Play();
                        break;
                    case AlarmSoundTypes.TrapAlarm:
                        SoundPlayer3.Play();
                        break;
                }
            }
            catch (System.Exception ex)
            {
                Console.Write(ex.Source);
            }
        }
        #endregion
    }
}
