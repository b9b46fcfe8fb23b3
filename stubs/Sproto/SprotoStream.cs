// Missing part of the sproto C# runtime (src/Sproto holds the rest): the growable byte stream
// that the generated records encode into.
using System;
using System.IO;

namespace Sproto
{
    public class SprotoStream
    {
        private byte[] buffer;
        private int pos;

        public SprotoStream()
        {
            buffer = new byte[128];
            pos = 0;
        }

        public int Position
        {
            get { return pos; }
        }

        public byte[] Buffer
        {
            get { return buffer; }
        }

        // Random access to a byte already reserved, the position does not move.
        public byte this[int i]
        {
            get { return buffer[i]; }
            set { buffer[i] = value; }
        }

        private void expand(int end)
        {
            if (end > SprotoTypeSize.encode_max_size)
            {
                SprotoTypeSize.error("object is too large (>" + SprotoTypeSize.encode_max_size + ")");
            }
            if (end > buffer.Length)
            {
                byte[] bigger = new byte[Math.Max(end, buffer.Length * 2)];
                Array.Copy(buffer, bigger, buffer.Length);
                buffer = bigger;
            }
        }

        public void WriteByte(byte v)
        {
            expand(pos + 1);
            buffer[pos++] = v;
        }

        public void Write(byte[] data, int offset, int count)
        {
            expand(pos + count);
            Array.Copy(data, offset, buffer, pos, count);
            pos += count;
        }

        public int Read(byte[] data, int offset, int count)
        {
            Array.Copy(buffer, pos, data, offset, count);
            pos += count;
            return count;
        }

        // Moving past the end reserves the room in between.
        public int Seek(int offset, SeekOrigin loc)
        {
            int target = (loc == SeekOrigin.Current) ? pos + offset : offset;
            if (loc == SeekOrigin.End || target < 0)
            {
                SprotoTypeSize.error("invalid seek.");
            }
            expand(target);
            pos = target;
            return pos;
        }
    }
}
