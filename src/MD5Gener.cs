using System;
using System.Security.Cryptography;

namespace FenroLia
{
    /// <summary>
    /// Incremental MD5: Update adds bytes, Final returns the 16-byte digest.
    /// </summary>
    class MD5Gener
    {
        private readonly MD5 _Md5 = MD5.Create();

        public void Update(ref byte[] input, int offset, uint count)
        {
            _Md5.TransformBlock(input, offset, (int)count, null, 0);
        }

        public byte[] Final()
        {
            _Md5.TransformFinalBlock(new byte[0], 0, 0);
            return _Md5.Hash;
        }
    }
}
