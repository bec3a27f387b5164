/*
 * Represents one managed device and keeps its tree node in step with its fields. A device is built
 * either from a stored row or from a search reply; it creates its node with four info children and
 * adds itself to CAppKernel's device table, while placing the node is left to ShowNode. Setters of
 * shown fields refresh the node and the property view through UpdateNode, but none of them writes
 * the database. Register, Unregister and UpdateDatabase do that, each adding an operation record
 * on success. Tree work from any thread goes through RunOnTree, which queues it on the device
 * tree's UI thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Crownwood.DotNetMagic.Controls;

namespace FenroLia
{
    /// <summary>
    /// A managed device: a stored (registered) row or a search reply (unregistered). Each device
    /// enters CAppKernel's device table and owns one node in the device tree; its type, ID, model
    /// and serial show as child nodes below it, and a MAC device's node sits under its head
    /// controller's node.
    /// </summary>
    public class CDeviceBase : IDeviceBase, IOnlineTest
    {
        /// <summary>
        /// The address identifies the device. It is the node's first text, the DeviceTable key and
        /// the value that other devices' HeadAddress refers to, so it is fixed for the object's
        /// life.
        /// </summary>
        private readonly string _NetAddress;
        private readonly CDatabaseEngine.NetTypes _NetType;
        private bool _IsRegister;
        /// <summary>
        /// These defaults hold for a search reply; the stored-row constructor overwrites every one
        /// of them.
        /// </summary>
        private HFCTypes _HFCType = HFCTypes.UnknowDev;
        private int _UserGroupID = 0;
        private string _HeadAddress = string.Empty;
        private string _Name = string.Empty;
        private string _ID = string.Empty;
        private string _MD = string.Empty;
        private string _SN = string.Empty;
        private string _DEVICEID = string.Empty;
        /// <summary>
        /// The communities default to these two strings only for search replies; a stored row's
        /// null community becomes an empty string instead.
        /// </summary>
        private string _ROCommunity = "public";
        private string _RWCommunity = "private";

        /// <summary>
        /// Online-test state. This class only stores InTestMode and OnlineCount, and IsOnline
        /// changes only through SetOnline.
        /// </summary>
        private bool _InTestMode = false;
        private int _OnlineCount = 0;
        private bool _IsOnline = false;

        /// <summary>
        /// The device node and its four info children are built once in CreateNodes. When the
        /// device changes group they are moved, never rebuilt.
        /// </summary>
        private Node _DevNode;
        private Node _InfoTP;
        private Node _InfoID;
        private Node _InfoMD;
        private Node _InfoSN;

        /// <summary>
        /// A registered device from its stored row.
        /// </summary>
        public CDeviceBase(CDatabaseEngine.DeviceTableRow row)
        {
            _NetAddress = row.NetAddress;
            _NetType = row.NetType;
            _IsRegister = true;
            _HFCType = row.HFCType;
            _UserGroupID = row.UserGroupID;
            // Null text fields become empty strings, so ShowNodeInfo and the name length check
            // never see null.
            _HeadAddress = row.HeadAddress ?? string.Empty;
            _Name = row.Name ?? string.Empty;
            _ID = row.ID ?? string.Empty;
            _MD = row.MD ?? string.Empty;
            _SN = row.SN ?? string.Empty;
            _DEVICEID = row.DEVICEID ?? string.Empty;
            _ROCommunity = row.ROCommunity ?? string.Empty;
            _RWCommunity = row.RWCommunity ?? string.Empty;

            // Builds the nodes before the device enters the kernel's table. Neither constructor
            // calls ShowNode, so the node stays outside the tree until it is placed.
            CreateNodes();
            CAppKernel.AddDevice(this);
        }

        /// <summary>
        /// An unregistered device that answered a search.
        /// </summary>
        public CDeviceBase(string netaddress, CDatabaseEngine.NetTypes nettype)
        {
            _NetAddress = netaddress;
            _NetType = nettype;
            _IsRegister = false;

            CreateNodes();
            CAppKernel.AddDevice(this);
        }

        #region IDeviceBase 成员

        public string NetAddress
        {
            get { return _NetAddress; }
        }
        public bool IsRegister
        {
            get { return _IsRegister; }
        }
        public CDatabaseEngine.NetTypes NetType
        {
            get { return _NetType; }
        }
        public HFCTypes HFCType
        {
            get { return _HFCType; }
            set
            {
                // Setters of shown fields return early on an equal value, so repeating an
                // assignment queues no UI refresh.
                if (_HFCType == value)
                    return;
                _HFCType = value;
                UpdateNode();
            }
        }
        public int UserGroupID
        {
            get { return _UserGroupID; }
            set { _UserGroupID = value; }
        }
        public string HeadAddress
        {
            get { return _HeadAddress; }
            // Changing HeadAddress touches neither the node nor the database; a registered MAC
            // device moves under its new head only at the next ShowNode.
            set { _HeadAddress = value; }
        }
        public string Name
        {
            get { return _Name; }
            set
            {
                if (_Name == value)
                    return;
                _Name = value;
                UpdateNode();
            }
        }
        public string ID
        {
            get { return _ID; }
            set
            {
                if (_ID == value)
                    return;
                _ID = value;
                UpdateNode();
            }
        }
        public string MD
        {
            get { return _MD; }
            set
            {
                if (_MD == value)
                    return;
                _MD = value;
                UpdateNode();
            }
        }
        public string SN
        {
            get { return _SN; }
            set
            {
                if (_SN == value)
                    return;
                _SN = value;
                UpdateNode();
            }
        }
        public string DEVICEID
        {
            get { return _DEVICEID; }
            set
            {
                if (_DEVICEID == value)
                    return;
                _DEVICEID = value;
                UpdateNode();
            }
        }
        public string ROCommunity
        {
            get { return _ROCommunity; }
            set { _ROCommunity = value; }
        }
        public string RWCommunity
        {
            get { return _RWCommunity; }
            set { _RWCommunity = value; }
        }

        public NodeCollection SubDevs
        {
            // Children of the device node: the four info nodes come first, then any sub-device
            // nodes added by AddSubDev.
            get { return _DevNode.Nodes; }
        }

        /// <summary>
        /// Tree path of the device's node, e.g. "Registered equipment\127.0.0.2".
        /// </summary>
        public string FullPath
        {
            get
            {
                // A node outside any tree has no path, so the plain address is returned.
                if (_DevNode.TreeView == null)
                    return NetAddress;
                return _DevNode.FullPath;
            }
        }

        /// <summary>
        /// Stores the device's row and moves its node to the registered group.
        /// </summary>
        public bool Register()
        {
            if (IsRegister)
                return false;
            // The row is stored before the flag changes, so a failed insert leaves the device
            // unregistered, its node where it was, and no operation record.
            if (!CAppKernel.DatabaseEngine.DeviceTableInsertRow(GetTableRow()))
                return false;
            _IsRegister = true;
            ShowNode();
            CAppKernel.ViewOperLog.InsertOperLog(CDatabaseEngine.OperLogTypes.RegisterDevice,
                "Register equipment " + NetAddress);
            return true;
        }

        /// <summary>
        /// Deletes the device's row and moves its node to the unregistered group.
        /// </summary>
        public bool Unregister()
        {
            if (!IsRegister)
                return false;
            // Execute counts changed rows, so when no stored row has this address the delete
            // returns false and the device stays registered.
            if (!CAppKernel.DatabaseEngine.DeviceTableDeleteRow(NetAddress))
                return false;
            _IsRegister = false;
            ShowNode();
            CAppKernel.ViewOperLog.InsertOperLog(CDatabaseEngine.OperLogTypes.UnregisterDevice,
                "Unregister equipment " + NetAddress);
            return true;
        }

        /// <summary>
        /// Stores the fields of a registered device; an unregistered one has no row.
        /// </summary>
        public bool UpdateDatabase()
        {
            if (!IsRegister)
                return false;
            // A false result, including an update that matched no row, skips the operation record.
            if (!CAppKernel.DatabaseEngine.DeviceTableUpdateRow(GetTableRow()))
                return false;
            CAppKernel.ViewOperLog.InsertOperLog(CDatabaseEngine.OperLogTypes.ModifyDevice,
                "Modify equipment " + NetAddress);
            return true;
        }

        public void AddSubDev(CDeviceBase subdev)
        {
            // Runs on the UI thread. The sub-device's node is first detached from its current
            // parent, so calling this again only moves the node and never adds it twice.
            RunOnTree(delegate
            {
                if (subdev._DevNode.Parent != null)
                    subdev._DevNode.Remove();
                SubDevs.Add(subdev._DevNode);
            });
        }

        /// <summary>
        /// Puts the node in its place: a registered MAC device under its head controller, other
        /// registered devices in the registered group, the rest in the unregistered group.
        /// </summary>
        public void ShowNode()
        {
            if (IsRegister && (NetType == CDatabaseEngine.NetTypes.DeviceMAC))
            {
                // The head is looked up by address at call time. If it is not in the table yet, or
                // the address names this device itself, the node goes to the registered group
                // instead.
                CDeviceBase head = CAppKernel.GetDevice(HeadAddress);
                if ((head != null) && (head != this))
                {
                    head.AddSubDev(this);
                    return;
                }
            }
            RunOnTree(delegate
            {
                // IsRegister is read again inside the delegate because BeginInvoke may run it
                // later, after another Register or Unregister.
                Node group = IsRegister ? CAppKernel.ViewDevTree.MainGroupRegister : CAppKernel.ViewDevTree.MainGroupUnregister;
                // The node is already in the right group, so there is nothing to move.
                if (_DevNode.Parent == group)
                    return;
                if (_DevNode.Parent != null)
                    _DevNode.Remove();
                group.Nodes.Add(_DevNode);
            });
        }

        public void HideNode()
        {
            // Only detaches the node on the UI thread; it does not touch the kernel's table or the
            // database.
            RunOnTree(delegate
            {
                if (_DevNode.Parent != null)
                    _DevNode.Remove();
            });
        }

        #endregion

        #region IOnlineTest 成员

        public bool InTestMode
        {
            get { return _InTestMode; }
            set { _InTestMode = value; }
        }
        public int OnlineCount
        {
            get { return _OnlineCount; }
            set { _OnlineCount = value; }
        }
        public bool IsOnline
        {
            get { return _IsOnline; }
        }

        /// <summary>
        /// Shows the state on the node. A registered device whose state changes gets an online or
        /// offline row in the alarm records and its sound.
        /// </summary>
        public void SetOnline(bool isonline)
        {
            // Only a change does anything, so repeated test results with the same state add no
            // alarm rows.
            if (_IsOnline == isonline)
                return;
            _IsOnline = isonline;
            // The node's colour changes for every device, but alarm rows and sounds are only for
            // registered ones.
            UpdateNode();
            if (!IsRegister)
                return;
            // The time is taken here rather than in the delegate, so the record carries the moment
            // of the change even when the UI thread runs it later.
            DateTime now = DateTime.Now;
            RunOnTree(delegate
            {
                // Locks ViewTrapLog so that this insert does not interleave with other code that
                // locks the same view.
                lock (CAppKernel.ViewTrapLog)
                {
                    if (isonline)
                        CAppKernel.ViewTrapLog.InsertTrapLog(CDatabaseEngine.TrapLogTypes.TestOnline, NetAddress,
                            "Equipment online: " + FullPath, now);
                    else
                        CAppKernel.ViewTrapLog.InsertTrapLog(CDatabaseEngine.TrapLogTypes.TestOffline, NetAddress,
                            "Equipment offline: " + FullPath, now);
                }
                CAppKernel.PlayAlarmSound(isonline ? CAppKernel.AlarmSoundTypes.Online : CAppKernel.AlarmSoundTypes.Offline);
            });
        }

        #endregion

        /// <summary>
        /// Names the HFC type from sysObjectID, else from commonDeviceOID: an OID under
        /// .1.3.6.1.4.1.17409.1.N (6 transmitter, 8 upstream receiver, 9 downstream receiver,
        /// 10 fiber node, 11 optical amplifier, 15 optical switch), or under a WOS enterprise.
        /// </summary>
        public static HFCTypes GetHFCTypeByOid(string sysObjectID, string commonDeviceOID, string model, string deviceId)
        {
            // sysObjectID wins. commonDeviceOID is consulted only when the first one gives
            // UnknowDev, for example when it is null, empty or under another enterprise.
            HFCTypes type = GetHFCTypeByOid(sysObjectID);
            if (type == HFCTypes.UnknowDev)
                type = GetHFCTypeByOid(commonDeviceOID);
            return type;
        }

        private static HFCTypes GetHFCTypeByOid(string oid)
        {
            if (string.IsNullOrEmpty(oid))
                return HFCTypes.UnknowDev;
            // Normalizes to one leading and one trailing dot: "1.3.6.1.4.1.17409.1.10" becomes
            // ".1.3.6.1.4.1.17409.1.10.". The prefixes end in a dot so they match whole arcs
            // (".17409.10." does not start with ".17409.1."). The added trailing dot lets an OID
            // that ends right after its number still match, and leaves a dot for the Substring
            // below.
            oid = "." + oid.Trim().TrimStart('.') + ".";
            if (oid.StartsWith(".1.3.6.1.4.1.17409.8888.1."))
                return HFCTypes.Wos2000;
            if (oid.StartsWith(".1.3.6.1.4.1.2000.1.3000."))
                return HFCTypes.Wos3000;
            if (!oid.StartsWith(".1.3.6.1.4.1.17409.1."))
                return HFCTypes.UnknowDev;
            // Example: ".1.3.6.1.4.1.17409.1.11.2." leaves ident as "11.2.". The text before its
            // first dot is "11", and the switch returns OpticalAmplifier.
            string ident = oid.Substring(".1.3.6.1.4.1.17409.1.".Length);
            switch (ident.Substring(0, ident.IndexOf('.')))
            {
                case "6": return HFCTypes.OpticalTransmitter;
                case "8": return HFCTypes.UpstreamReceiver;
                case "9": return HFCTypes.DownstreamReceiver;
                case "10": return HFCTypes.FiberNode;
                case "11": return HFCTypes.OpticalAmplifier;
                case "15": return HFCTypes.OpticalSwitch;
                default: return HFCTypes.UnknowDev;
            }
        }

        /// <summary>
        /// A snapshot of the current fields in DeviceTable's shape, used both for the insert in
        /// Register and for the update in UpdateDatabase.
        /// </summary>
        private CDatabaseEngine.DeviceTableRow GetTableRow()
        {
            CDatabaseEngine.DeviceTableRow row = new CDatabaseEngine.DeviceTableRow();
            row.NetAddress = NetAddress;
            row.NetType = NetType;
            row.HFCType = HFCType;
            row.HeadAddress = HeadAddress;
            row.UserGroupID = UserGroupID;
            row.Name = Name;
            row.ID = ID;
            row.MD = MD;
            row.SN = SN;
            row.DEVICEID = DEVICEID;
            row.ROCommunity = ROCommunity;
            row.RWCommunity = RWCommunity;
            return row;
        }

        private void CreateNodes()
        {
            _DevNode = new Node(NetAddress);
            _DevNode.Tag = this;
            // The icon follows NetType: DeviceIP by default, DeviceMAC for MAC devices and
            // SubnetDev for head controllers.
            int image = (int)CAppKernel.AppImgList16x16Names.DeviceIP;
            if (NetType == CDatabaseEngine.NetTypes.DeviceMAC)
                image = (int)CAppKernel.AppImgList16x16Names.DeviceMAC;
            else if (NetType == CDatabaseEngine.NetTypes.HeaderControl)
                image = (int)CAppKernel.AppImgList16x16Names.SubnetDev;
            _DevNode.ImageIndex = _DevNode.SelectedImageIndex = image;

            // The info nodes are added in this order, so they are always the first four children
            // of the device node.
            _InfoTP = CreateInfoNode(CAppKernel.AppImgList16x16Names.DevInfoTP);
            _InfoID = CreateInfoNode(CAppKernel.AppImgList16x16Names.DevInfoID);
            _InfoMD = CreateInfoNode(CAppKernel.AppImgList16x16Names.DevInfoMD);
            _InfoSN = CreateInfoNode(CAppKernel.AppImgList16x16Names.DevInfoSN);
            // Called directly instead of through UpdateNode, so a device still being built queues
            // no property-view refresh.
            ShowNodeInfo();
        }

        private Node CreateInfoNode(CAppKernel.AppImgList16x16Names image)
        {
            Node info = new Node(string.Empty);
            // Every node's Tag points back to the device, so a selected info node leads to the
            // same device as its parent.
            info.Tag = this;
            info.ImageIndex = info.SelectedImageIndex = (int)image;
            _DevNode.Nodes.Add(info);
            return info;
        }

        private void UpdateNode()
        {
            // The node texts and the property view are both refreshed on the UI thread, whichever
            // thread changed the field.
            RunOnTree(delegate
            {
                ShowNodeInfo();
                CAppKernel.ViewCommPrpty.UpdateDevice(this);
            });
        }

        private void ShowNodeInfo()
        {
            // The text is the address, followed by a space and the name when the name is not
            // empty; an offline device is drawn gray.
            _DevNode.Text = (Name.Length > 0) ? NetAddress + " " + Name : NetAddress;
            _DevNode.ForeColor = IsOnline ? SystemColors.WindowText : Color.Gray;
            _InfoTP.Text = "Type: " + HFCType.ToString();
            _InfoID.Text = "ID: " + ID;
            _InfoMD.Text = "Model: " + MD;
            _InfoSN.Text = "Serial: " + SN;
        }

        /// <summary>
        /// Runs a tree change on the UI thread: the searches and the online poll call in from
        /// SNMP threads.
        /// </summary>
        private static void RunOnTree(MethodInvoker method)
        {
            CViewDevTree tree = CAppKernel.ViewDevTree;
            // BeginInvoke only queues the delegate, so a caller off the UI thread returns before
            // the change is made; on the UI thread the delegate runs at once.
            if (tree.InvokeRequired)
                tree.BeginInvoke(method);
            else
                method();
        }
    }
}
