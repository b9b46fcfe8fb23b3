/*
 * Checks the sproto encoding of the network messages and the socket frame helpers without a
 * server. Each sproto test encodes a message type, asserts its size or leading bytes, and decodes
 * the bytes back with init or a constructor. Frames from Crypto.SocketHelper.PACK carry a two-byte
 * big-endian length before the UTF-8 body, and a request adds a four-byte session after the body.
 */
using System;
using SprotoType;
using Xunit;

public class NetworkSprotoTests
{
    [Fact]
    public void RecordWithNestedStructAndGapsRoundTrips()
    {
        Advertisement.request req = new Advertisement.request();
        req.platform = 11;
        req.channel = new ChannelDesc();
        req.channel.id = 6;
        req.channel.reserved = "r";
        byte[] data = req.encode();

        // fields: platform inline, a skip over tag 1 (device), channel in a data part.
        Assert.Equal(new byte[] { 3, 0, 24, 0, 1, 0, 0, 0 }, data[..8]);
        Advertisement.request back = new Advertisement.request();
        // init returns the number of bytes it consumed, so matching data.Length shows the nested
        // channel's data part was read to its end.
        Assert.Equal(data.Length, back.init(data));
        Assert.Equal(11, back.platform);
        Assert.False(back.HasDevice);
        Assert.Equal(6, back.channel.id);
        Assert.False(back.channel.HasAppid);
        Assert.False(back.channel.HasInterstitial);
        Assert.Equal("r", back.channel.reserved);
    }

    /// <summary>
    /// Sproto keeps a value inline only up to 0x7ffe, so 0x7fff and -1 each take a four-byte data
    /// part (6 + 4 + 4 = 14), and int.MaxValue + 1 needs eight bytes (6 + 4 + 8 = 18).
    /// </summary>
    [Theory]
    [InlineData(0x7ffeL, 6)]
    [InlineData(0x7fffL, 14)]
    [InlineData(-1L, 14)]
    [InlineData(int.MaxValue + 1L, 18)]
    public void IntegersInlineOrInFourOrEightBytes(long v, int size)
    {
        // Only tag 1: header, a skip slot, the value slot, then 4+4 or 4+8 bytes when not inline.
        Package p = new Package();
        p.session = v;
        byte[] data = p.encode();
        Assert.Equal(size, data.Length);
        Package back = new Package();
        back.init(data);
        Assert.False(back.HasType);
        Assert.Equal(v, back.session);
    }

    [Fact]
    public void UnknownFieldsAreSkippedAndCounted()
    {
        ChannelDesc c = new ChannelDesc();
        c.id = 70000;
        c.appid = "app";
        c.rewarded = "rew";
        byte[] data = Concat(new byte[3], c.encode());

        // Verify.response knows only tag 0 (an integer): the strings are skipped, all bytes consumed.
        Verify.response v = new Verify.response();
        // Decoding starts at offset 3, past the zero bytes Concat put in front. 70000 is above the
        // inline range, so errno is read from a four-byte data part.
        Assert.Equal(data.Length - 3, v.init(data, 3));
        Assert.Equal(70000, v.errno);
    }

    [Fact]
    public void BadLengthThrows()
    {
        Handshake.request h = new Handshake.request();
        h.client_pub = "abc";
        byte[] data = h.encode();
        // Byte 4 is the low byte of the string's length prefix, which follows the two-byte field
        // count and one slot, so 200 claims more bytes than the buffer holds.
        data[4] = 200;
        Assert.ThrowsAny<Exception>(() => new Handshake.request(data));

        // A reader's window ends where it says, even inside a longer buffer.
        Sproto.SprotoTypeReader reader = new Sproto.SprotoTypeReader(data, 0, 1);
        reader.ReadByte();
        Assert.ThrowsAny<Exception>(() => reader.ReadByte());
    }

    [Fact]
    public void FramesCarryUtf8TextAndUnpackWhole()
    {
        Assert.Equal(new byte[] { 0, 3, (byte)'a', 0xC3, 0xA9 }, Crypto.SocketHelper.PACK.Pack("aé"));
        byte[] request = Crypto.SocketHelper.PACK.PackRequest("é", 9);
        Assert.Equal(new byte[] { 0, 6, 0xC3, 0xA9, 0, 0, 0, 9 }, request);

        int session;
        Assert.Equal(new byte[] { 0xC3, 0xA9 }, Crypto.SocketHelper.PACK.UnPackRequest(request, out session));
        Assert.Equal(9, session);
        // This overload takes the body without its two-byte header, plus the length: 6 = 2 text
        // bytes + 4 session bytes.
        Assert.Equal(new byte[] { 0xC3, 0xA9 }, Crypto.SocketHelper.PACK.UnPackRequest(request[2..], 6, out session));
    }

    private static byte[] Concat(byte[] a, byte[] b)
    {
        byte[] r = new byte[a.Length + b.Length];
        a.CopyTo(r, 0);
        b.CopyTo(r, a.Length);
        return r;
    }
}
