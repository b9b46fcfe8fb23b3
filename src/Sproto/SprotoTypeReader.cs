/*
 * Bounded cursor over a slice of a byte array: begin marks the slice start, size the absolute end
 * and pos the current absolute offset. Every move is checked against those bounds and throws when
 * it leaves them.
 */
using System;

namespace Sproto
{
    public class SprotoTypeReader
    {
        private byte[] buffer;
        private int begin;
        private int pos;
        /// <summary>
        /// Absolute end index (offset plus length), not the slice length.
        /// </summary>
        private int size;

        public SprotoTypeReader(byte[] buffer, int offset, int size)
        {
            Init(buffer, offset, size);
        }

        public SprotoTypeReader() { }

        public byte[] Buffer
        {
            get { return buffer;  }
        }

        public int Position
        {
            get { return pos - begin; }
        }

        public int Offset
        {
            get { return pos; }
        }

        public int Length
        {
            get { return size - begin; }
        }

        public void Init(byte[] buffer, int offset, int size)
        {
            this.begin = offset;
            this.pos = offset; 
            this.buffer = buffer;
            this.size = offset + size;
            check();
        }

        private void check()
        {
            // pos equal to size is allowed, as the position just past the last byte.
            if(pos > size || begin > pos)
            {
                SprotoTypeSize.error("invalid pos.");
            }
        }

        public byte ReadByte()
        {
            // pos advances and is checked before reading, as in Read.
            pos++;
            check();
            return buffer[pos - 1];
        }

        public void Seek(int offset)
        {
            pos = begin + offset;
            check();
        }

        public void Read(byte[] data, int offset, int size)
        {
            int count = pos;

            // pos moves and is checked before copying, so an overrun throws with nothing copied;
            // e.g. pos 6, size 3 copies buffer[6..8] into data[offset..offset+2].
            pos += size;
            check();

            for (int i = count; i < pos; ++i)
            {
                data[offset + i - count] = buffer[i];
            }
        }
    }
}
