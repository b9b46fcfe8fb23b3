/*
 * Wire size constants for sproto encoding (2-byte header and field entries, 4-byte length), plus
 * an error helper that always throws.
 */
using System;

namespace Sproto
{
    public class SprotoTypeSize
    {
        //size
        public static readonly int sizeof_header = sizeof(ushort);
        public static readonly int sizeof_length = sizeof(UInt32);
        public static readonly int sizeof_field = sizeof(ushort);

        public static readonly int encode_max_size = 0x1000000;

        public SprotoTypeSize() { }

        public static void error(string info)
        {
            throw (new Exception(info));
        }
    }
}
