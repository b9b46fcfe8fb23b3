/*
 * Frames byte payloads for a stream socket by putting a two-byte big-endian length in front of
 * them, and unframes them again. Pack and UnPack handle plain payloads, where the header counts
 * only the payload. PackRequest also appends a four-byte big-endian session number after the
 * payload, and its header counts the payload plus those four bytes. The two UnPackRequest
 * overloads read that layout back: one takes a buffer that still holds the header, the other a
 * body whose header was already removed. All members are static and keep no state.
 */
using System;
using System.Text;


namespace Crypto.SocketHelper
{
    public class PACK
    {
        public PACK()
        {

        }

        public static byte[] Pack(string content)
        {
            if (string.IsNullOrEmpty(content))
            {
                // Null or empty text yields only a header of two zero bytes, which is a frame
                // announcing a zero-length payload.
                return new byte[2];
            }
            // The header counts UTF-8 bytes, not characters, so the text is encoded before its
            // length is taken.
            byte[] contentbytes = UTF8Encoding.UTF8.GetBytes(content);
            return Pack(contentbytes);
        }

        /// <summary>
        /// 打包数据包
        /// </summary>
        public static byte[] Pack(byte[] contents)
        {
            // This gives the same empty result as the string overload: a bare zero-length header
            // with no body.
            if (contents == null || contents.Length == 0)
            {
                return new byte[2];
            }
            int countLength = contents.Length;
            byte[] bytes = new byte[2];

            // Both branches give high byte = length / 256 and low byte = length % 256. For a
            // 300-byte payload that is 1 and 44, and 1*256+44 = 300 is the value UnPack rebuilds.
            if (countLength < 256)
            {
                bytes[0] = 0;
                bytes[1] = (byte)countLength;
            }
            else
            {
                bytes[0] = (byte)(countLength / 256);
                bytes[1] = (byte)(countLength % 256);
            }
            // The result is laid out as [high, low, payload...], so the payload starts at offset
            // 2.
            byte[] arrayResult = new byte[contents.Length + 2];
            arrayResult[0] = bytes[0];
            arrayResult[1] = bytes[1];
            for (int i = 0; i < contents.Length; i++)
            {
                arrayResult[i + 2] = contents[i];
            }
            return arrayResult;
        }



        /// <summary>
        /// 解包
        /// </summary>
        public static byte[] UnPack(byte[] packs)
        {
            // Input no longer than a header is treated as carrying no payload and gives an empty
            // array.
            if (packs.Length <= 2)
            {
                return new byte[0];
            }
            // This reverses Pack's header; the body is taken to start at offset 2 and to be at
            // least len bytes long.
            int len = packs[0] * 256 + packs[1];
            byte[] contents = new byte[len];
            for (int i = 0; i < contents.Length; i++)
            {
                contents[i] = packs[i + 2];
            }
            return contents;
        }

        public static byte[] PackRequest(string content, int session)
        {
            // Splits session into four big-endian bytes by dividing by powers of two and
            // subtracting what the higher bytes already cover. For 16909060 (0x01020304) this
            // gives 1, 2, 3 and 4.
            byte[] sessionBytes = new byte[4];
            sessionBytes[0] = (byte)(session / Math.Pow(2, 24));
            sessionBytes[1] = ((byte)((session - sessionBytes[0] * Math.Pow(2, 24)) / Math.Pow(2, 16)));
            sessionBytes[2] = ((byte)((session - sessionBytes[0] * Math.Pow(2, 24) - sessionBytes[1] * Math.Pow(2, 16)) / Math.Pow(2, 8)));
            sessionBytes[3] = ((byte)(session - sessionBytes[0] * Math.Pow(2, 24) - sessionBytes[1] * Math.Pow(2, 16) - sessionBytes[2] * Math.Pow(2, 8)));
            if (string.IsNullOrEmpty(content))
            {
                // With no content the frame is six bytes: a zero header followed directly by the
                // session bytes.
                return new byte[] { 0, 0, sessionBytes[0], sessionBytes[1], sessionBytes[2], sessionBytes[3] };
            }
            // The header counts the payload plus the four trailing session bytes, so a 10-byte
            // UTF-8 payload gives a header of 0,14 and a 16-byte frame.
            int countLength = UTF8Encoding.UTF8.GetByteCount(content) + 4;
            byte[] bytes = new byte[2];

            if (countLength < 256)
            {
                bytes[0] = 0;
                bytes[1] = (byte)countLength;
            }
            else
            {
                bytes[0] = (byte)(countLength / 256);
                bytes[1] = (byte)(countLength % 256);
            }
            byte[] contents = UTF8Encoding.UTF8.GetBytes(content);
            byte[] arrayResult = new byte[contents.Length + 6];
            arrayResult[0] = bytes[0];
            arrayResult[1] = bytes[1];
            for (int i = 0; i < contents.Length; i++)
            {
                arrayResult[i + 2] = contents[i];
            }

            // The session bytes take the last four positions, right after the payload.
            for (int i = 0; i < 4; i++)
            {
                arrayResult[arrayResult.Length - 4 + i] = sessionBytes[i];
            }

            return arrayResult;
        }

        /// <summary>
        /// Byte-array twin of the string overload, with the same layout: [len high, len low,
        /// contents..., four session bytes].
        /// </summary>
        public static byte[] PackRequest(byte[] contents, int session)
        {
            byte[] sessionBytes = new byte[4];
            sessionBytes[0] = (byte)(session / Math.Pow(2, 24));
            sessionBytes[1] = ((byte)((session - sessionBytes[0] * Math.Pow(2, 24)) / Math.Pow(2, 16)));
            sessionBytes[2] = ((byte)((session - sessionBytes[0] * Math.Pow(2, 24) - sessionBytes[1] * Math.Pow(2, 16)) / Math.Pow(2, 8)));
            sessionBytes[3] = ((byte)(session - sessionBytes[0] * Math.Pow(2, 24) - sessionBytes[1] * Math.Pow(2, 16) - sessionBytes[2] * Math.Pow(2, 8)));
            if (contents == null || contents.Length == 0)
            {
                return new byte[] { 0, 0, sessionBytes[0], sessionBytes[1], sessionBytes[2], sessionBytes[3] };
            }
            int countLength = contents.Length + 4;
            byte[] bytes = new byte[2];

            if (countLength < 256)
            {
                bytes[0] = 0;
                bytes[1] = (byte)countLength;
            }
            else
            {
                bytes[0] = (byte)(countLength / 256);
                bytes[1] = (byte)(countLength % 256);
            }
            byte[] arrayResult = new byte[contents.Length + 6];
            arrayResult[0] = bytes[0];
            arrayResult[1] = bytes[1];
            for (int i = 0; i < contents.Length; i++)
            {
                arrayResult[i + 2] = contents[i];
            }
            for (int i = 0; i < 4; i++)
            {
                arrayResult[arrayResult.Length - 4 + i] = sessionBytes[i];
            }
            return arrayResult;
        }

        public static byte[] UnPackRequest(byte[] packs, out int session)
        {
            // Six bytes are only a header plus a session, which counts as no content, and the
            // session is reported as 0.
            if (packs.Length <= 6)
            {
                session = 0;
                return new byte[0];
            }
            int len = packs[0] * 256 + packs[1];
            // The body spans offsets 2 to len+1, so its last four bytes, packs[len-2] to
            // packs[len+1], hold the session high byte first. Reading them back this way inverts
            // PackRequest.
            session = (int)(packs[len + 1] + packs[len] * Math.Pow(2, 8) + packs[len - 1] * Math.Pow(2, 16) + packs[len - 2] * Math.Pow(2, 24));
            // The content is the body minus its four session bytes, copied from just after the
            // header.
            byte[] contents = new byte[len - 4];

            for (int i = 0; i < contents.Length; i++)
            {
                contents[i] = packs[i + 2];
            }

            return contents;
        }

        /// <summary>
        /// Variant for a buffer holding only a body of size bytes, with the header already removed.
        /// The last four of those bytes are the session and the rest is content.
        /// </summary>
        public static byte[] UnPackRequest(byte[] packs, int size, out int session)
        {
            // A zero or negative size gives empty content and session 0.
            if (size <= 0)
            {
                session = 0;
                return new byte[0];
            }

            session = (int)(packs[size - 1] + packs[size - 2] * Math.Pow(2, 8) + packs[size - 3] * Math.Pow(2, 16) + packs[size - 4] * Math.Pow(2, 24));
            byte[] contents = new byte[size - 4];

            for (int i = 0; i < contents.Length; i++)
            {
                contents[i] = packs[i];
            }

            return contents;
        }


    }
}
