// Missing part of the sproto C# runtime (src/Sproto holds the rest): the 0-pack of sproto RPC messages.
// Each 8-byte group (the last zero-padded) becomes a bitmap byte of its non-zero bytes followed by
// those bytes; a run of n full groups (later ones may hold 6 or 7 non-zero bytes) becomes
// 0xff, n-1 and the 8*n raw bytes.
using System.Collections.Generic;

namespace Sproto
{
    public static class SprotoPack
    {
        private static int NotZero(byte[] src, int at)
        {
            int n = 0;
            for (int i = 0; i < 8; i++)
            {
                if (src[at + i] != 0) n++;
            }
            return n;
        }

        public static byte[] Pack(byte[] data)
        {
            byte[] src = new byte[(data.Length + 7) / 8 * 8];
            data.CopyTo(src, 0);
            List<byte> dst = new List<byte>(src.Length + 2);
            int i = 0;
            while (i < src.Length)
            {
                if (NotZero(src, i) == 8)
                {
                    int start = i;
                    int groups = 1;
                    for (i += 8; i < src.Length && groups < 256 && NotZero(src, i) >= 6; i += 8)
                    {
                        groups++;
                    }
                    dst.Add(0xff);
                    dst.Add((byte)(groups - 1));
                    for (int k = start; k < i; k++) dst.Add(src[k]);
                    continue;
                }
                int header = dst.Count;
                dst.Add(0);
                for (int k = 0; k < 8; k++)
                {
                    if (src[i + k] != 0)
                    {
                        dst[header] |= (byte)(1 << k);
                        dst.Add(src[i + k]);
                    }
                }
                i += 8;
            }
            return dst.ToArray();
        }

        public static byte[] Unpack(byte[] data, int offset = 0)
        {
            List<byte> dst = new List<byte>(data.Length * 2);
            int i = offset;
            while (i < data.Length)
            {
                byte header = data[i++];
                if (header == 0xff)
                {
                    if (i >= data.Length) SprotoTypeSize.error("invalid packed data.");
                    int n = (data[i++] + 1) * 8;
                    if (i + n > data.Length) SprotoTypeSize.error("invalid packed data.");
                    for (int k = 0; k < n; k++) dst.Add(data[i + k]);
                    i += n;
                    continue;
                }
                for (int k = 0; k < 8; k++)
                {
                    if ((header & (1 << k)) != 0)
                    {
                        if (i >= data.Length) SprotoTypeSize.error("invalid packed data.");
                        dst.Add(data[i++]);
                    }
                    else
                    {
                        dst.Add(0);
                    }
                }
            }
            return dst.ToArray();
        }
    }
}
