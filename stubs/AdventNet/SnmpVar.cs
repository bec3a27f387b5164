/*
 * Holds typed varbind values and their BER contents for the SNMPv1 kinds only. Create turns any
 * other tag, Counter64 or Opaque included, into an SnmpString that keeps that tag, where the
 * library has its own classes such as SnmpCounter64.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace adventnet.snmp.snmp2
{
    /// <summary>
    /// A value of a varbind. GetType() hides object.GetType and gives the BER tag (2 INTEGER,
    /// 4 OCTET STRING, 5 NULL, 6 OID, 0x40 IpAddress, 0x41 Counter, 0x42 Gauge, 0x43 TimeTicks).
    /// ToString gives the plain value text; ToBytes the BER contents.
    /// </summary>
    public abstract class SnmpVar
    {
        private readonly byte _Tag;

        protected SnmpVar(byte tag)
        {
            _Tag = tag;
        }

        public new byte GetType()
        {
            return _Tag;
        }

        public abstract object ToValue();

        internal abstract byte[] Contents();

        /// <summary>
        /// The shortest two's complement contents of an integer kind's value.
        /// </summary>
        internal static byte[] EncodeInteger(long value)
        {
            byte[] all = BitConverter.GetBytes(value);
            Array.Reverse(all);
            int skip = 0;
            // Drops leading bytes that only repeat the sign of the next one.
            while (skip < 7 && ((all[skip] == 0 && all[skip + 1] < 0x80) || (all[skip] == 0xFF && all[skip + 1] >= 0x80)))
                skip++;
            byte[] res = new byte[8 - skip];
            Array.Copy(all, skip, res, 0, res.Length);
            return res;
        }

        public sbyte[] ToBytes()
        {
            return AdventNetUtil.ToSByteArray(Contents());
        }

        internal static SnmpVar Create(byte tag, byte[] data)
        {
            switch (tag)
            {
                case 0x02: return new SnmpInt((int)ASN1Parser.ToSigned(data));
                case 0x05: return new SnmpNull();
                case 0x06: return new SnmpOID(ASN1Parser.ToOid(data));
                case 0x40: return new SnmpIpAddress(AdventNetUtil.ToSByteArray(data));
                case 0x41: return new SnmpCounter(ASN1Parser.ToUnsigned(data));
                case 0x42: return new SnmpGauge(ASN1Parser.ToUnsigned(data));
                case 0x43: return new SnmpTimeticks(ASN1Parser.ToUnsigned(data));
                default: return new SnmpString(tag, data);
            }
        }
    }

    public class SnmpInt : SnmpNumber
    {
        public SnmpInt(int value)
            : base(0x02, value)
        {
        }

        public override object ToValue()
        {
            return (int)Value;
        }
    }

    /// <summary>
    /// OCTET STRING (and any kind not known here, keeping its tag): ToString is the text.
    /// </summary>
    public class SnmpString : SnmpVar
    {
        private readonly byte[] _Data;

        public SnmpString(string value)
            : base(0x04)
        {
            _Data = Encoding.UTF8.GetBytes(value);
        }

        internal SnmpString(byte tag, byte[] data)
            : base(tag)
        {
            _Data = data;
        }

        public override object ToValue()
        {
            return ToString();
        }

        public override string ToString()
        {
            return Encoding.UTF8.GetString(_Data);
        }

        internal override byte[] Contents()
        {
            return _Data;
        }
    }

    public class SnmpNull : SnmpVar
    {
        public SnmpNull()
            : base(0x05)
        {
        }

        public override object ToValue()
        {
            return null;
        }

        public override string ToString()
        {
            return string.Empty;
        }

        internal override byte[] Contents()
        {
            return new byte[0];
        }
    }

    public class SnmpOID : SnmpVar
    {
        private readonly int[] _Arcs;

        public SnmpOID(string oid)
            : base(0x06)
        {
            string[] parts = oid.Trim().TrimStart('.').Split('.');
            _Arcs = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++)
                _Arcs[i] = int.Parse(parts[i]);
        }

        public SnmpOID(int[] oid)
            : base(0x06)
        {
            _Arcs = (int[])oid.Clone();
        }

        public int[] ToIntArray()
        {
            return (int[])_Arcs.Clone();
        }

        public override object ToValue()
        {
            return ToIntArray();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (int arc in _Arcs)
                sb.Append('.').Append(arc);
            return sb.ToString();
        }

        public override bool Equals(object obj)
        {
            SnmpOID other = obj as SnmpOID;
            if (other == null || other._Arcs.Length != _Arcs.Length)
                return false;
            for (int i = 0; i < _Arcs.Length; i++)
                if (other._Arcs[i] != _Arcs[i])
                    return false;
            return true;
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        internal override byte[] Contents()
        {
            List<byte> res = new List<byte>();
            res.AddRange(Base128(_Arcs.Length > 1 ? _Arcs[0] * 40 + _Arcs[1] : _Arcs[0] * 40));
            for (int i = 2; i < _Arcs.Length; i++)
                res.AddRange(Base128(_Arcs[i]));
            return res.ToArray();
        }

        private static List<byte> Base128(int arc)
        {
            uint v = (uint)arc;
            List<byte> res = new List<byte>();
            res.Add((byte)(v & 0x7F));
            while ((v >>= 7) != 0)
                res.Insert(0, (byte)(0x80 | (v & 0x7F)));
            return res;
        }
    }

    public class SnmpIpAddress : SnmpVar
    {
        private readonly byte[] _Addr;

        public SnmpIpAddress(sbyte[] addr)
            : base(0x40)
        {
            _Addr = AdventNetUtil.ToByteArray(addr);
        }

        public override object ToValue()
        {
            return ToString();
        }

        public override string ToString()
        {
            return _Addr.Length == 4 ? new IPAddress(_Addr).ToString() : string.Empty;
        }

        internal override byte[] Contents()
        {
            return _Addr;
        }
    }

    /// <summary>
    /// The integer kinds: INTEGER (SnmpInt) and the unsigned 32-bit kinds, whose ToValue gives a long.
    /// </summary>
    public abstract class SnmpNumber : SnmpVar
    {
        protected readonly long Value;

        protected SnmpNumber(byte tag, long value)
            : base(tag)
        {
            Value = value;
        }

        public override object ToValue()
        {
            return Value;
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        internal override byte[] Contents()
        {
            return EncodeInteger(Value);
        }
    }

    public class SnmpCounter : SnmpNumber
    {
        public SnmpCounter(long value) : base(0x41, value) { }
    }

    public class SnmpGauge : SnmpNumber
    {
        public SnmpGauge(long value) : base(0x42, value) { }
    }

    public class SnmpTimeticks : SnmpNumber
    {
        public SnmpTimeticks(long value) : base(0x43, value) { }
    }
}
