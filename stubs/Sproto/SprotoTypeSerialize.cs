// Missing part of the sproto C# runtime (src/Sproto holds the rest): writes one record in the sproto
// wire format. A record is a u16 field count, one u16 slot per field, then the data chunks
// (u32 length + bytes), all little-endian. A slot is 2*(v+1) for a small integer v, 0 for a value
// in the next chunk, or an odd 2*n-1 that skips n missing tags.
using System.IO;
using System.Text;

namespace Sproto
{
    public class SprotoTypeSerialize
    {
        private int header_cap;
        private SprotoStream data;
        private int header_idx;
        private int data_idx;
        private int lasttag;
        private int index;

        public SprotoTypeSerialize(int max_field_count)
        {
            // Each slot covers at least one tag, so max_field_count slots are always enough.
            header_cap = SprotoTypeSize.sizeof_header + max_field_count * SprotoTypeSize.sizeof_field;
        }

        public void open(SprotoStream stream)
        {
            data = stream;
            header_idx = stream.Position;
            data_idx = header_idx + header_cap;
            lasttag = -1;
            index = 0;
            stream.Seek(data_idx, SeekOrigin.Begin);
        }

        private void write_word(int at, int v)
        {
            data[at] = (byte)(v & 0xff);
            data[at + 1] = (byte)((v >> 8) & 0xff);
        }

        private void write_dword(uint v)
        {
            for (int i = 0; i < 4; i++)
            {
                data.WriteByte((byte)((v >> (8 * i)) & 0xff));
            }
        }

        private void set_slot(int v)
        {
            write_word(header_idx + SprotoTypeSize.sizeof_header + index * SprotoTypeSize.sizeof_field, v);
            index++;
        }

        private void set_tag(int tag, int value)
        {
            int skip = tag - lasttag - 1;
            if (skip > 0)
            {
                set_slot(2 * skip - 1);
            }
            set_slot(value);
            lasttag = tag;
        }

        public void write_integer(long v, int tag)
        {
            if (v >= 0 && v < 0x7fff)
            {
                set_tag(tag, (int)(v + 1) * 2);
            }
            else if (v >= int.MinValue && v <= int.MaxValue)
            {
                set_tag(tag, 0);
                write_dword(4);
                write_dword((uint)(int)v);
            }
            else
            {
                set_tag(tag, 0);
                write_dword(8);
                write_dword((uint)((ulong)v & 0xffffffff));
                write_dword((uint)((ulong)v >> 32));
            }
        }

        public void write_string(string v, int tag)
        {
            byte[] s = Encoding.UTF8.GetBytes(v ?? "");
            set_tag(tag, 0);
            write_dword((uint)s.Length);
            data.Write(s, 0, s.Length);
        }

        public void write_obj(SprotoTypeBase v, int tag)
        {
            set_tag(tag, 0);
            int sz_idx = data.Position;
            data.Seek(SprotoTypeSize.sizeof_length, SeekOrigin.Current);
            int len = v.encode(data);
            int end = data.Position;
            data.Seek(sz_idx, SeekOrigin.Begin);
            write_dword((uint)len);
            data.Seek(end, SeekOrigin.Begin);
        }

        // Moves the data up behind the slots actually used and writes the field count. Returns the
        // record size, and leaves the stream at the record end.
        public int close()
        {
            int header_sz = SprotoTypeSize.sizeof_header + index * SprotoTypeSize.sizeof_field;
            int data_sz = data.Position - data_idx;
            if (header_sz != header_cap)
            {
                System.Array.Copy(data.Buffer, data_idx, data.Buffer, header_idx + header_sz, data_sz);
            }
            write_word(header_idx, index);
            data.Seek(header_idx + header_sz + data_sz, SeekOrigin.Begin);
            data = null;
            return header_sz + data_sz;
        }
    }
}
