/*
 * Base for generated sproto message types, each holding its own presence flags, serializer and
 * deserializer. Decoding goes through init, which clears the flags before the subclass decode
 * reads fields. encode() wraps the subclass encode(stream) and returns the result as a byte array.
 */
using System.IO;

namespace Sproto
{
    public abstract class SprotoTypeBase
    {
        /// <summary>
        /// Per-field presence flags indexed by field tag; subclass encode writes only the fields
        /// marked here.
        /// </summary>
        protected SprotoTypeFieldOP has_field;

        protected SprotoTypeSerialize serialize;
  
        protected SprotoTypeDeserialize deserialize;

        public abstract int encode(SprotoStream stream);
  
        protected abstract void decode();

        public SprotoTypeBase( int max_field_count )
        {
            has_field = new SprotoTypeFieldOP(max_field_count);
            serialize = new SprotoTypeSerialize(max_field_count);
            deserialize = new SprotoTypeDeserialize();
        }

        public SprotoTypeBase(int max_field_count, byte[] buffer)
        {
            has_field = new SprotoTypeFieldOP(max_field_count);
            serialize = new SprotoTypeSerialize(max_field_count);
            deserialize = new SprotoTypeDeserialize(buffer);
        }

        public int init(byte[] buffer, int offset = 0)
        {
            // Clearing first drops flags from an earlier decode, so fields absent from the new
            // data are not encoded again.
            clear();
            deserialize.init(buffer, offset);
            decode();
            return deserialize.size();
        }
        public long init(SprotoTypeReader reader)
        {
            clear();
            deserialize.init(reader);
            decode();
            return deserialize.size();
        }

        public byte[] encode()
        {
            SprotoStream stream = new SprotoStream();
            encode(stream);

            // The stream starts empty, so Position after encoding is the encoded length; rewinding
            // to 0 lets Read copy exactly those bytes.
            int len = stream.Position;
            byte[] buffer = new byte[len];

            stream.Seek(0, SeekOrigin.Begin);
            stream.Read(buffer, 0, len);

            return buffer;
        }

        public void clear()
        {
            has_field.clear_field();
            deserialize.clear();
        }
    }
}
