using System;

// The login's crypto: 8-byte keys, DH over p = 2^64-59 with g = 5, the 64-bit HMAC made of one MD5
// round, and DES (ECB) with 0x80 padding for the messages after login.
namespace Crypto.CryptoHelper
{
    public static class DES
    {
        private static System.Security.Cryptography.DES Create(byte[] key)
        {
            System.Security.Cryptography.DES des = System.Security.Cryptography.DES.Create();
            des.Key = key;
            return des;
        }

        public static byte[] Encode(byte[] key, byte[] data)
        {
            byte[] buffer = new byte[(data.Length / 8 + 1) * 8];
            data.CopyTo(buffer, 0);
            buffer[data.Length] = 0x80;
            using (System.Security.Cryptography.DES des = Create(key))
            {
                return des.EncryptEcb(buffer, System.Security.Cryptography.PaddingMode.None);
            }
        }

        public static byte[] Decode(byte[] key, byte[] data)
        {
            if (data.Length == 0 || data.Length % 8 != 0)
            {
                throw new ArgumentException("Invalid des crypt text length");
            }
            byte[] buffer;
            using (System.Security.Cryptography.DES des = Create(key))
            {
                buffer = des.DecryptEcb(data, System.Security.Cryptography.PaddingMode.None);
            }
            int end = buffer.Length - 1;
            while (end >= buffer.Length - 8 && buffer[end] == 0)
            {
                end--;
            }
            if (end < buffer.Length - 8 || buffer[end] != 0x80)
            {
                throw new ArgumentException("Invalid des crypt text");
            }
            byte[] result = new byte[end];
            Array.Copy(buffer, result, end);
            return result;
        }
    }

    public static class DH
    {
        private const ulong P = 0xffffffffffffffc5UL;
        private const ulong G = 5;

        private static ulong PowModP(ulong a, ulong b)
        {
            UInt128 result = 1;
            UInt128 x = a % P;
            while (b > 0)
            {
                if ((b & 1) != 0)
                {
                    result = result * x % P;
                }
                x = x * x % P;
                b >>= 1;
            }
            return (ulong)result;
        }

        public static byte[] RandomKey()
        {
            return System.Security.Cryptography.RandomNumberGenerator.GetBytes(8);
        }

        public static byte[] DHExchange(byte[] key)
        {
            return BitConverter.GetBytes(PowModP(G, BitConverter.ToUInt64(key, 0)));
        }

        public static byte[] DHSecret(byte[] remote, byte[] key)
        {
            return BitConverter.GetBytes(PowModP(BitConverter.ToUInt64(remote, 0), BitConverter.ToUInt64(key, 0)));
        }
    }

    public static class HMAC
    {
        private static readonly int[] R = {
            7, 12, 17, 22, 7, 12, 17, 22, 7, 12, 17, 22, 7, 12, 17, 22,
            5, 9, 14, 20, 5, 9, 14, 20, 5, 9, 14, 20, 5, 9, 14, 20,
            4, 11, 16, 23, 4, 11, 16, 23, 4, 11, 16, 23, 4, 11, 16, 23,
            6, 10, 15, 21, 6, 10, 15, 21, 6, 10, 15, 21, 6, 10, 15, 21 };

        private static readonly uint[] K = MakeK();

        private static uint[] MakeK()
        {
            uint[] k = new uint[64];
            for (int i = 0; i < 64; i++)
            {
                k[i] = (uint)(long)Math.Floor(Math.Abs(Math.Sin(i + 1)) * 4294967296.0);
            }
            return k;
        }

        // One MD5 round over the 16 words, without the final addition of the start values.
        private static uint[] DigestMd5(uint[] w)
        {
            uint a = 0x67452301u, b = 0xefcdab89u, c = 0x98badcfeu, d = 0x10325476u;
            for (int i = 0; i < 64; i++)
            {
                uint f;
                int g;
                if (i < 16) { f = (b & c) | (~b & d); g = i; }
                else if (i < 32) { f = (d & b) | (~d & c); g = (5 * i + 1) % 16; }
                else if (i < 48) { f = b ^ c ^ d; g = (3 * i + 5) % 16; }
                else { f = c ^ (b | ~d); g = (7 * i) % 16; }
                uint temp = d;
                d = c;
                c = b;
                uint sum = a + f + K[i] + w[g];
                b = b + ((sum << R[i]) | (sum >> (32 - R[i])));
                a = temp;
            }
            return new uint[] { a, b, c, d };
        }

        public static byte[] Hmac64(byte[] x, byte[] y)
        {
            uint[] w = new uint[16];
            for (int i = 0; i < 16; i += 4)
            {
                w[i] = BitConverter.ToUInt32(x, 4);
                w[i + 1] = BitConverter.ToUInt32(y, 4);
                w[i + 2] = BitConverter.ToUInt32(x, 0);
                w[i + 3] = BitConverter.ToUInt32(y, 0);
            }
            uint[] r = DigestMd5(w);
            byte[] result = new byte[8];
            BitConverter.GetBytes(r[2] ^ r[3]).CopyTo(result, 0);
            BitConverter.GetBytes(r[0] ^ r[1]).CopyTo(result, 4);
            return result;
        }
    }
}
