// Missing part of the sproto C# runtime (src/Sproto holds the rest): reads one record in the sproto
// wire format (see SprotoTypeSerialize) through a SprotoTypeReader window.
using System.Text;

namespace Sproto
{
    /// <summary>
    /// This stub reads only single integers, strings and records; the sproto C# runtime's
    /// deserializer also reads booleans and lists of each type.
    /// </summary>
    public class SprotoTypeDeserialize
    {
        private SprotoTypeReader reader;
        private int begin;
        private int begin_data_pos;
        private int cur_field_pos;
        private int data_pos;
        private int tag;
        private int value;

        public SprotoTypeDeserialize()
        {
            clear();
        }

        public SprotoTypeDeserialize(byte[] data)
        {
            init(data, 0);
        }

        public void init(byte[] data, int offset)
        {
            init(new SprotoTypeReader(data, offset, data.Length - offset));
        }

        public void init(SprotoTypeReader reader)
        {
            clear();
            this.reader = reader;
            begin = reader.Position;
            int fn = read_word(begin);
            begin_data_pos = begin + SprotoTypeSize.sizeof_header + fn * SprotoTypeSize.sizeof_field;
            cur_field_pos = begin + SprotoTypeSize.sizeof_header;
            data_pos = begin_data_pos;
            check(begin_data_pos, 0);
        }

        private void check(int at, int n)
        {
            if (at + n > reader.Length)
            {
                SprotoTypeSize.error("invalid pos.");
            }
            reader.Seek(at);
        }

        private int read_word(int at)
        {
            check(at, 2);
            int lo = reader.ReadByte();
            return lo | (reader.ReadByte() << 8);
        }

        private uint read_dword(int at)
        {
            check(at, 4);
            uint v = 0;
            for (int i = 0; i < 4; i++)
            {
                v |= (uint)reader.ReadByte() << (8 * i);
            }
            return v;
        }

        // The next data chunk: returns its length, start is its first byte (window-relative).
        private int read_chunk(out int start)
        {
            if (value >= 0)
            {
                SprotoTypeSize.error("field has no data part.");
            }
            uint sz = read_dword(data_pos);
            if (sz > (uint)(reader.Length - data_pos - SprotoTypeSize.sizeof_length))
            {
                SprotoTypeSize.error("invalid data length.");
            }
            start = data_pos + SprotoTypeSize.sizeof_length;
            data_pos = start + (int)sz;
            return (int)sz;
        }

        public int read_tag()
        {
            while (cur_field_pos < begin_data_pos)
            {
                int v = read_word(cur_field_pos);
                cur_field_pos += SprotoTypeSize.sizeof_field;
                tag++;
                if ((v & 1) != 0)
                {
                    tag += v / 2;
                    continue;
                }
                value = v / 2 - 1;
                return tag;
            }
            return -1;
        }

        public long read_integer()
        {
            if (value >= 0)
            {
                return value;
            }
            int start;
            int sz = read_chunk(out start);
            if (sz == 4)
            {
                return (int)read_dword(start);
            }
            if (sz == 8)
            {
                ulong lo = read_dword(start);
                ulong hi = read_dword(start + 4);
                return (long)(lo | (hi << 32));
            }
            SprotoTypeSize.error("read invalid integer size (" + sz + ")");
            return 0;
        }

        public string read_string()
        {
            int start;
            int sz = read_chunk(out start);
            reader.Seek(start);
            byte[] s = new byte[sz];
            reader.Read(s, 0, sz);
            return Encoding.UTF8.GetString(s);
        }

        public T read_obj<T>() where T : SprotoTypeBase, new()
        {
            int start;
            int sz = read_chunk(out start);
            reader.Seek(start);
            T obj = new T();
            obj.init(new SprotoTypeReader(reader.Buffer, reader.Offset, sz));
            return obj;
        }

        public void read_unknow_data()
        {
            if (value < 0)
            {
                int start;
                read_chunk(out start);
            }
        }

        // Bytes consumed: the header, the slots and every chunk read so far.
        public int size()
        {
            return data_pos - begin;
        }

        public void clear()
        {
            reader = null;
            begin = 0;
            begin_data_pos = 0;
            cur_field_pos = 0;
            data_pos = 0;
            tag = -1;
            value = 0;
        }
    }
}
