/*
 * Keeps a fixed 16 KB circular byte queue for the socket wrapper. Push appends at Tail, the two
 * Pop overloads consume from Head, and Peek copies bytes without consuming them. Both indices wrap
 * to zero, so a block that crosses the array end is written or read in two pieces. Push refuses
 * any block that would use the last free byte, so Tail equals Head only when the queue is empty.
 * Two MemoryStreams over the same array keep the read and write positions apart, and each access
 * seeks first.
 */
using System;
using System.Net.Sockets;
using System.IO;

public partial class SocketWrapper
{
    private class RingBuffer
    {
        private byte[] Buffer = null;
        private int    Head   = 0;
        private int    Tail   = 0;

        private const int SIZE = 1024 * 16;

        private MemoryStream WriteStream = null;
        private MemoryStream ReadStream = null;

        public RingBuffer()
        {
            Buffer = new byte[SIZE];
            Head = 0;
            Tail = 0;

            WriteStream = new MemoryStream(Buffer);
            ReadStream = new MemoryStream(Buffer);
        }

        public int Size
        {
            get
            {
                if (Tail >= Head)
                {
                    return Tail - Head;
                }
                // When Tail has wrapped behind Head, the stored bytes are the tail part plus the
                // front part: Head 16000 and Tail 100 give 100 - 16000 + 16384 = 484.
                return Tail - Head + SIZE;
            }
        }

        public bool IsFull
        {
            get
            {
                // Push never fills the last byte, so a ring holding 16383 bytes already counts as
                // full.
                return (SIZE - Size) <= 1;
            }
        }

        public bool IsEmpty
        {
            get
            {
                return Tail == Head;
            }
        }

        /// <summary>
        /// Resets only the indices; old bytes stay in the array and are overwritten by later
        /// pushes.
        /// </summary>
        public void Clear()
        {
            Head = 0;
            Tail = 0;
        }

        public bool Push(byte[] data, int size)
        {
            Debuger.LogFormat("Buffer Push, length:{0}, head:{1}, tail:{2}", Size, Head, Tail);
            int length = 0;

            if (size <= 0 || data == null)
            {
                return false;
            }

            // A block must be strictly smaller than the free space: with 100 bytes free, a
            // 100-byte push fails and nothing is written.
            if (size >= (SIZE - Size) || IsFull)
            {
                Debuger.LogErrorFormat("Buffer size is too small to put any more data. length:{0}, size{1}", size, Size);
                return false;
            }

            // Bytes left before the array end. A larger block is split: Tail 16380 and size 10
            // write 4 bytes at the end and 6 at index 0, which leaves Tail at 6.
            length = SIZE - Tail;
            if ((SIZE - Tail) < size)
            {
                WriteStream.Seek(Tail, SeekOrigin.Begin);
                WriteStream.Write(data, 0, length);
                WriteStream.Seek(0, SeekOrigin.Begin);
                WriteStream.Write(data, length, size - length);
                Tail = size - length;
            }
            else
            {
                WriteStream.Seek(Tail, SeekOrigin.Begin);
                WriteStream.Write(data, 0, size);
                Tail += size;
            }

            return true;
        }

        /// <summary>
        /// Refills a staging buffer that may still hold unsent bytes. On entry, offset and size
        /// describe that leftover. On return the data starts at 0, size has grown by the returned
        /// count, and offset is 0.
        /// </summary>
        public int Pop(byte[] buffer, ref int offset, ref int size)
        {
            Debuger.LogFormat("Send Buffer Pop, length:{0}, head:{1}, tail:{2}, size:{3}", Size, Head, Tail, size);
            // Computed before the leftover is moved, which works because after the move the data
            // occupies indices 0 to size-1.
            int space = buffer.Length - size;   //还剩余空间
            int length = 0;                     //取出的buffer的长度
            int secondLength = 0;

            if (buffer == null || size < 0 || offset < 0)
            {
                return length;
            }

            // Moves the leftover to the front so new data can be appended at index size: offset
            // 100 and size 48 copy indices 100..147 to 0..47.
            if (size >= 0 && offset > 0)
            {
                for (int i = 0; i < size; i++)
                {
                    buffer[i] = buffer[i + offset];
                }
                offset = 0;
            }

            if (!IsEmpty)
            {
                // Takes as much as fits in the staging buffer, capped at what the ring holds.
                length = space > Size ? Size : space;
                if (SIZE - Head >= length)  //buffer在ring buffer的尾部
                {
                    ReadStream.Seek(Head, SeekOrigin.Begin);
                    ReadStream.Read(buffer, size, length);
                    size = size + length;
                    Head += length;
                }
                else                        //buffer被拆分存储在ring buffer的头和尾
                {
                    ReadStream.Seek(Head, SeekOrigin.Begin);
                    ReadStream.Read(buffer, size, SIZE - Head);
                    size = size + SIZE - Head;

                    ReadStream.Seek(0, SeekOrigin.Begin);
                    // The part read from the array start after the first read reached the end;
                    // Head then points just past it.
                    secondLength = length - (SIZE - Head);
                    ReadStream.Read(buffer, size, secondLength);
                    Head = secondLength;
                    size = size + secondLength;
                }
            }
            return length;
        }

        /// <summary>
        /// Copies up to size bytes into buffer at offset and consumes them. Returns the count
        /// copied, or 0 when the ring is empty or an argument is rejected.
        /// </summary>
        public int Pop(byte[] buffer, int offset, int size)
        {
            int length = 0;
            Debuger.LogFormat("Receive Buffer Pop, length:{0}, head:{1}, tail:{2}, size:{3}", Size, Head, Tail, size);

            if (!IsEmpty && buffer != null && offset >= 0 && size >= 0)
            {
                length = size > Size ? Size : size;
                if (SIZE - Head >= length)  //buffer在ring buffer的尾部
                {
                    ReadStream.Seek(Head, SeekOrigin.Begin);
                    ReadStream.Read(buffer, offset, length);
                    Head += length;
                }
                else                        //buffer被拆分存储在ring buffer的头和尾
                {
                    int firstSize = SIZE - Head;

                    ReadStream.Seek(Head, SeekOrigin.Begin);
                    ReadStream.Read(buffer, offset, firstSize);
                    offset += firstSize;

                    // size is reused here as the length of the second piece, which is read from
                    // index 0.
                    size = length - firstSize;
                    ReadStream.Seek(0, SeekOrigin.Begin);
                    ReadStream.Read(buffer, offset, size);
                    Head = size;
                }
            }

            return length;
        }

        /// <summary>
        /// Does the same copy as the by-value Pop but leaves Head alone, so the next Peek or Pop
        /// returns the same bytes again.
        /// </summary>
        public int Peek(byte[] buffer, int offset, int size)
        {
            int length = 0;

            if (!IsEmpty && buffer != null && offset >= 0 && size >= 0)
            {
                length = size > Size ? Size : size;
                if (SIZE - Head >= length)  //buffer在ring buffer的尾部
                {
                    ReadStream.Seek(Head, SeekOrigin.Begin);
                    ReadStream.Read(buffer, offset, length);
                }
                else                        //buffer被拆分存储在ring buffer的头和尾
                {
                    int firstSize = SIZE - Head;

                    ReadStream.Seek(Head, SeekOrigin.Begin);
                    ReadStream.Read(buffer, offset, firstSize);
                    offset += firstSize;

                    size = length - firstSize;
                    ReadStream.Seek(0, SeekOrigin.Begin);
                    ReadStream.Read(buffer, offset, size);
                }
            }

            return length;
        }
    }
}
