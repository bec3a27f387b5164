/*
 * Sends SNMP PDUs over one UDP socket and hands replies and traps to registered clients; every
 * other received command, an inform included, is dropped without an answer. The library answers
 * informs when AutoInformResponse is set, but this stub never reads AutoInformResponse, TimeToWait
 * or BroadcastFeatureEnable.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace adventnet.snmp.snmp2
{
    public interface SnmpClient
    {
        bool Authenticate(SnmpPDU pdu, string community);
        bool Callback(SnmpSession session, SnmpPDU pdu, int requestID);
        void DebugPrint(string debugOutput);
    }

    /// <summary>
    /// One UDP socket on ProtocolOptions.LocalPort and a receive thread. A reply goes to the
    /// SyncSend waiting for its request ID, else to the client whose ID the request's ClientID
    /// carried (clients added with AddSnmpClient when it carried none). Traps go to the clients
    /// added with AddSnmpClient. A client gets a PDU only when its Authenticate accepts it.
    /// </summary>
    public class SnmpSession
    {
        // Request IDs remembered for routing replies; a broadcast request keeps its entry so
        // that every answer finds its client.
        private const int MaxRouted = 4096;

        private static int _LastReqid = new Random().Next(1, 1 << 20);

        private readonly SnmpAPI _SnmpAPI;
        private readonly List<SnmpClient> _Clients = new List<SnmpClient>();
        private readonly Dictionary<int, SnmpClient> _IdClients = new Dictionary<int, SnmpClient>();
        private readonly Dictionary<int, int> _Routes = new Dictionary<int, int>();
        private readonly Queue<int> _RouteOrder = new Queue<int>();
        private readonly Dictionary<int, SnmpPDU> _Waiting = new Dictionary<int, SnmpPDU>();
        private readonly Queue<SnmpPDU> _Callbacks = new Queue<SnmpPDU>();
        private int _NextClientID = 0;
        private Socket _Socket;
        private Thread _RecvThread, _CallbackThread;
        private volatile bool _Opened;

        public UDPProtocolOptions ProtocolOptions { get; set; }
        public bool IsBackground { get; set; }
        public bool Callbackthread { get; set; }
        public int PacketBufferSize { get; set; }
        public int TimeToWait { get; set; }
        public int Timeout { get; set; }
        public int Retries { get; set; }
        public string Community { get; set; }
        public string WriteCommunity { get; set; }
        public bool AutoInformResponse { get; set; }
        public bool BroadcastFeatureEnable { get; set; }

        public SnmpAPI SnmpAPI
        {
            get { return _SnmpAPI; }
        }

        public SnmpSession(SnmpAPI api)
        {
            _SnmpAPI = api;
            ProtocolOptions = new UDPProtocolOptions();
            PacketBufferSize = 65535;
            Timeout = 5000;
            Retries = 0;
            Community = "public";
            WriteCommunity = "public";
        }

        public void AddSnmpClient(SnmpClient client)
        {
            lock (_Clients)
                _Clients.Add(client);
        }

        public int AddSnmpClientWithID(SnmpClient client)
        {
            lock (_Clients)
            {
                _IdClients[++_NextClientID] = client;
                return _NextClientID;
            }
        }

        public void RemoveAllSnmpClients()
        {
            lock (_Clients)
            {
                _Clients.Clear();
                _IdClients.Clear();
            }
        }

        public void Open()
        {
            _Socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            _Socket.Bind(new IPEndPoint(IPAddress.Any, ProtocolOptions.LocalPort));
            // The receive thread wakes this often to see whether Close was called.
            _Socket.ReceiveTimeout = 200;
            _Opened = true;
            _RecvThread = new Thread(ReceiveLoop);
            _RecvThread.IsBackground = IsBackground;
            _RecvThread.Start();
            if (Callbackthread)
            {
                _CallbackThread = new Thread(CallbackLoop);
                _CallbackThread.IsBackground = IsBackground;
                _CallbackThread.Start();
            }
        }

        public void Close()
        {
            if (!_Opened)
                return;
            _Opened = false;
            lock (_Callbacks)
                Monitor.PulseAll(_Callbacks);
            // Bounded waits: a client callback may be waiting for the thread that closes.
            if (_RecvThread != Thread.CurrentThread)
                _RecvThread.Join(1000);
            if (_CallbackThread != null && _CallbackThread != Thread.CurrentThread)
                _CallbackThread.Join(1000);
            _Socket.Close();
        }

        /// <summary>
        /// Sends and waits Timeout ms for the reply, sending again up to Retries times. Returns
        /// the reply, or null when none came.
        /// </summary>
        public SnmpPDU SyncSend(SnmpPDU pdu)
        {
            int reqid = Prepare(pdu);
            lock (_Waiting)
            {
                _Waiting[reqid] = null;
                try
                {
                    for (int i = 0; i <= Retries; i++)
                    {
                        Transmit(pdu);
                        DateTime end = DateTime.UtcNow.AddMilliseconds(Timeout);
                        while (_Waiting[reqid] == null)
                        {
                            int left = (int)(end - DateTime.UtcNow).TotalMilliseconds;
                            if (left <= 0)
                                break;
                            Monitor.Wait(_Waiting, left);
                        }
                        if (_Waiting[reqid] != null)
                            return _Waiting[reqid];
                    }
                    return null;
                }
                finally
                {
                    _Waiting.Remove(reqid);
                }
            }
        }

        /// <summary>
        /// Sends without waiting; the reply reaches a client through Callback. Returns the
        /// request ID.
        /// </summary>
        public int Send(SnmpPDU pdu)
        {
            int reqid = Prepare(pdu);
            lock (_Routes)
            {
                if (!_Routes.ContainsKey(reqid))
                    _RouteOrder.Enqueue(reqid);
                _Routes[reqid] = pdu.ClientID;
                while (_RouteOrder.Count > MaxRouted)
                    _Routes.Remove(_RouteOrder.Dequeue());
            }
            Transmit(pdu);
            return reqid;
        }

        private int Prepare(SnmpPDU pdu)
        {
            if (!_Opened)
                throw new InvalidOperationException("The SNMP session is not open");
            if (pdu.ProtocolOptions == null || pdu.ProtocolOptions.RemoteHost == null)
                throw new ArgumentException("The PDU names no remote host");
            // Request ID 0 asks for a new one.
            if (pdu.Reqid == 0)
                pdu.Reqid = Interlocked.Increment(ref _LastReqid) & 0x7FFFFFFF;
            return pdu.Reqid;
        }

        private void Transmit(SnmpPDU pdu)
        {
            string community = pdu.Community;
            if (community == null)
                community = pdu.Command == SnmpAPI.SET_REQ_MSG ? WriteCommunity : Community;
            byte[] data = pdu.Encode(community);
            lock (_Socket)
            {
                _Socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, pdu.BroadCastEnable);
                _Socket.SendTo(data, new IPEndPoint(pdu.ProtocolOptions.RemoteHost, pdu.ProtocolOptions.RemotePort));
            }
        }

        private void ReceiveLoop()
        {
            byte[] buf = new byte[PacketBufferSize];
            while (_Opened)
            {
                EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                SnmpPDU pdu;
                try
                {
                    int n = _Socket.ReceiveFrom(buf, ref from);
                    byte[] data = new byte[n];
                    Array.Copy(buf, data, n);
                    pdu = SnmpPDU.Decode(data);
                }
                catch (Exception)
                {
                    // A timeout, a socket error or a message that is not SNMPv1.
                    continue;
                }
                IPEndPoint sender = (IPEndPoint)from;
                pdu.Address = sender.Address;
                pdu.ProtocolOptions = new UDPProtocolOptions(sender.Address, sender.Port);
                if (pdu.Command == SnmpAPI.GET_RSP_MSG)
                {
                    lock (_Waiting)
                    {
                        if (_Waiting.ContainsKey(pdu.Reqid))
                        {
                            if (_Waiting[pdu.Reqid] == null)
                                _Waiting[pdu.Reqid] = pdu;
                            Monitor.PulseAll(_Waiting);
                            continue;
                        }
                    }
                    lock (_Routes)
                    {
                        // A reply to no request of ours, or to a SyncSend that gave up.
                        if (!_Routes.ContainsKey(pdu.Reqid))
                            continue;
                        pdu.ClientID = _Routes[pdu.Reqid];
                    }
                }
                else if (pdu.Command != SnmpAPI.TRP_REQ_MSG)
                    continue;
                if (Callbackthread)
                {
                    lock (_Callbacks)
                    {
                        _Callbacks.Enqueue(pdu);
                        Monitor.Pulse(_Callbacks);
                    }
                }
                else
                    Dispatch(pdu);
            }
        }

        private void CallbackLoop()
        {
            while (true)
            {
                SnmpPDU pdu;
                lock (_Callbacks)
                {
                    while (_Opened && _Callbacks.Count == 0)
                        Monitor.Wait(_Callbacks);
                    if (!_Opened)
                        return;
                    pdu = _Callbacks.Dequeue();
                }
                Dispatch(pdu);
            }
        }

        private void Dispatch(SnmpPDU pdu)
        {
            List<SnmpClient> targets = new List<SnmpClient>();
            lock (_Clients)
            {
                if (pdu.Command == SnmpAPI.GET_RSP_MSG && pdu.ClientID != 0)
                {
                    if (_IdClients.ContainsKey(pdu.ClientID))
                        targets.Add(_IdClients[pdu.ClientID]);
                }
                else
                    targets.AddRange(_Clients);
            }
            foreach (SnmpClient client in targets)
            {
                try
                {
                    // The PDU's own community is passed as the community argument, so a client
                    // that compares the two accepts every PDU; the library passes the session's
                    // community here instead.
                    if (client.Authenticate(pdu, pdu.Community))
                        client.Callback(this, pdu, pdu.Reqid);
                }
                catch (Exception ex)
                {
                    client.DebugPrint(ex.ToString());
                }
            }
        }
    }
}
