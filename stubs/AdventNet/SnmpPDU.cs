/*
 * Encodes and decodes SNMPv1 messages in BER. The version is always written as 0 and never read
 * back, and the error index is written as 0 and dropped on decoding. A trap's agent address and
 * time stamp are skipped, so only part of what the library's SnmpPDU carries is kept.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace adventnet.snmp.snmp2
{
    public class SnmpAPI
    {
        public const byte GET_REQ_MSG = 0xA0;
        public const byte GETNEXT_REQ_MSG = 0xA1;
        public const byte GET_RSP_MSG = 0xA2;
        public const byte SET_REQ_MSG = 0xA3;
        public const byte TRP_REQ_MSG = 0xA4;

        public SnmpAPI(bool start)
        {
        }

        public void Close()
        {
        }
    }

    /// <summary>
    /// UDP endpoints: LocalPort for a session (0 = any free port), the remote host and port for
    /// a PDU.
    /// </summary>
    public class UDPProtocolOptions
    {
        public int LocalPort;
        internal readonly IPAddress RemoteHost;
        internal readonly int RemotePort;

        public UDPProtocolOptions()
        {
        }

        public UDPProtocolOptions(IPAddress remotehost, int remoteport)
        {
            RemoteHost = remotehost;
            RemotePort = remoteport;
        }
    }

    public static class AdventNetUtil
    {
        public static byte[] ToByteArray(sbyte[] data)
        {
            return (byte[])(Array)data.Clone();
        }

        public static sbyte[] ToSByteArray(byte[] data)
        {
            return (sbyte[])(Array)data.Clone();
        }
    }

    public class SnmpVarBind
    {
        public SnmpOID ObjectID;
        public SnmpVar Variable;

        public SnmpVarBind(SnmpOID oid, SnmpVar variable)
        {
            ObjectID = oid;
            Variable = variable;
        }
    }

    /// <summary>
    /// An SNMPv1 message: GET, GETNEXT, SET, their response, or a trap. Address is the sender of
    /// a received PDU; ProtocolOptions the target of one to send.
    /// </summary>
    public class SnmpPDU
    {
        public byte Command;
        public string Community;
        public UDPProtocolOptions ProtocolOptions;
        public int ClientID;
        public int Reqid;
        public bool BroadCastEnable;
        public readonly List<SnmpVarBind> VariableBindings = new List<SnmpVarBind>();
        public IPAddress Address;
        public SnmpOID Enterprise;
        public int TrapType;
        public int SpecificType;
        public int Errstat;

        public void AddNull(SnmpOID oid)
        {
            VariableBindings.Add(new SnmpVarBind(oid, new SnmpNull()));
        }

        public SnmpVar GetVariable(int index)
        {
            return VariableBindings[index].Variable;
        }

        public SnmpVarBind GetVariableBinding(int index)
        {
            return VariableBindings[index];
        }

        /// <summary>
        /// A trap PDU is written in the same layout as a request, with no enterprise, agent
        /// address, trap type or time stamp, unlike the library, which encodes the SNMPv1 trap
        /// fields.
        /// </summary>
        internal byte[] Encode(string community)
        {
            List<byte> binds = new List<byte>();
            foreach (SnmpVarBind vb in VariableBindings)
                binds.AddRange(ASN1Parser.Tlv(0x30, Join(Tlv(vb.ObjectID), Tlv(vb.Variable))));
            byte[] pdu = Join(Tlv(new SnmpInt(Reqid)), Tlv(new SnmpInt(Errstat)), Tlv(new SnmpInt(0)),
                ASN1Parser.Tlv(0x30, binds.ToArray()));
            return ASN1Parser.Tlv(0x30, Join(Tlv(new SnmpInt(0)), Tlv(new SnmpString(community)),
                ASN1Parser.Tlv(Command, pdu)));
        }

        internal static SnmpPDU Decode(byte[] data)
        {
            ASN1Parser msg = new ASN1Parser(new ASN1Parser(data).Read(0x30));
            msg.Read(0x02);
            SnmpPDU res = new SnmpPDU();
            res.Community = Encoding.UTF8.GetString(msg.Read(0x04));
            res.Command = msg.ReadTag();
            ASN1Parser pdu = new ASN1Parser(msg.ReadBytes(msg.ReadLength()));
            if (res.Command == SnmpAPI.TRP_REQ_MSG)
            {
                res.Enterprise = new SnmpOID(ASN1Parser.ToOid(pdu.Read(0x06)));
                pdu.Read(0x40);
                res.TrapType = (int)ASN1Parser.ToSigned(pdu.Read(0x02));
                res.SpecificType = (int)ASN1Parser.ToSigned(pdu.Read(0x02));
                pdu.Read(0x43);
            }
            else
            {
                res.Reqid = (int)ASN1Parser.ToSigned(pdu.Read(0x02));
                res.Errstat = (int)ASN1Parser.ToSigned(pdu.Read(0x02));
                pdu.Read(0x02);
            }
            ASN1Parser binds = new ASN1Parser(pdu.Read(0x30));
            while (!binds.AtEnd)
            {
                ASN1Parser vb = new ASN1Parser(binds.Read(0x30));
                SnmpOID oid = new SnmpOID(ASN1Parser.ToOid(vb.Read(0x06)));
                byte tag = vb.ReadTag();
                res.VariableBindings.Add(new SnmpVarBind(oid, SnmpVar.Create(tag, vb.ReadBytes(vb.ReadLength()))));
            }
            return res;
        }

        private static byte[] Tlv(SnmpVar v)
        {
            return ASN1Parser.Tlv(v.GetType(), v.Contents());
        }

        private static byte[] Join(params byte[][] parts)
        {
            List<byte> res = new List<byte>();
            foreach (byte[] p in parts)
                res.AddRange(p);
            return res.ToArray();
        }
    }
}
