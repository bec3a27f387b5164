/*
 * Reads BER data from a byte array with one forward-moving position: ReadTag takes a byte,
 * ReadLength handles short and long length forms, ReadBytes copies contents, and Read checks the
 * tag first; truncated or oversized input throws FormatException. ToSigned, ToUnsigned and ToOid
 * turn contents into numbers or OID arcs, and Tlv builds an element.
 */
using System;
using System.Collections.Generic;

namespace adventnet.snmp.snmp2
{
    /// <summary>
    /// BER reader. DecodeOID and DecodeInteger read a length and that many content bytes from
    /// the current position (the tag already consumed by the caller).
    /// </summary>
    public class ASN1Parser
    {
        private readonly byte[] _Data;
        private int _Pos;

        public ASN1Parser(sbyte[] data)
            : this(AdventNetUtil.ToByteArray(data))
        {
        }

        internal ASN1Parser(byte[] data)
        {
            _Data = data;
            _Pos = 0;
        }

        public int[] DecodeOID()
        {
            return ToOid(ReadBytes(ReadLength()));
        }

        public int DecodeInteger()
        {
            return (int)ToSigned(ReadBytes(ReadLength()));
        }

        internal bool AtEnd
        {
            get { return _Pos >= _Data.Length; }
        }

        internal byte ReadTag()
        {
            if (_Pos >= _Data.Length)
                throw new FormatException("BER data ends before a tag");
            return _Data[_Pos++];
        }

        internal int ReadLength()
        {
            int first = ReadTag();
            if ((first & 0x80) == 0)
                return first;
            int len = 0;
            for (int n = first & 0x7F; n > 0; n--)
            {
                len = (len << 8) | ReadTag();
                if (len > _Data.Length)
                    throw new FormatException("BER length too large");
            }
            return len;
        }

        internal byte[] ReadBytes(int count)
        {
            if (count < 0 || _Pos + count > _Data.Length)
                throw new FormatException("BER contents run past the data");
            byte[] res = new byte[count];
            Array.Copy(_Data, _Pos, res, 0, count);
            _Pos += count;
            return res;
        }

        /// <summary>
        /// Reads one element whose tag must be the given one and returns its contents.
        /// </summary>
        internal byte[] Read(byte tag)
        {
            byte got = ReadTag();
            if (got != tag)
                throw new FormatException("BER tag " + got + " where " + tag + " was expected");
            return ReadBytes(ReadLength());
        }

        internal static long ToSigned(byte[] data)
        {
            long v = (data.Length > 0 && (data[0] & 0x80) != 0) ? -1 : 0;
            foreach (byte b in data)
                v = (v << 8) | b;
            return v;
        }

        internal static long ToUnsigned(byte[] data)
        {
            long v = 0;
            foreach (byte b in data)
                v = (v << 8) | b;
            return v;
        }

        internal static int[] ToOid(byte[] data)
        {
            List<int> arcs = new List<int>();
            long v = 0;
            foreach (byte b in data)
            {
                v = (v << 7) | (uint)(b & 0x7F);
                if ((b & 0x80) != 0)
                    continue;
                if (arcs.Count == 0)
                {
                    int first = v < 80 ? (int)(v / 40) : 2;
                    arcs.Add(first);
                    arcs.Add((int)(v - first * 40));
                }
                else
                    arcs.Add((int)v);
                v = 0;
            }
            return arcs.ToArray();
        }

        internal static byte[] Tlv(byte tag, byte[] contents)
        {
            List<byte> res = new List<byte>();
            res.Add(tag);
            int len = contents.Length;
            if (len < 0x80)
                res.Add((byte)len);
            else
            {
                List<byte> lb = new List<byte>();
                for (; len > 0; len >>= 8)
                    lb.Insert(0, (byte)len);
                res.Add((byte)(0x80 | lb.Count));
                res.AddRange(lb);
            }
            res.AddRange(contents);
            return res.ToArray();
        }
    }
}
