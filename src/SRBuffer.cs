/*
 * Holds a fixed-size byte array with a count (Size) and a start index (Offset) of the bytes
 * pending in it; Discard empties it without clearing the bytes.
 */
using System;
using System.Net.Sockets;

public partial class SocketWrapper
{
    private class SRBuffer
    {
        public byte[] Buffer = null;
        public int Size = 0;
        public int Offset = 0;

        private SRBuffer()
        {
        }

        public SRBuffer(int size)
        {
            Buffer = new byte[size];
            Size = 0;
            Offset = 0;
        }
            
        public void Discard()
        {
            Size = 0;
            Offset = 0;
        }
    }
}
