/*
 * Adds a login handshake on top of the client base. Authenticate sends a challenge request through
 * processors without the hash stage, and HandleMessage routes each reply to the next step. The
 * challenge reply stores the server's challenge and a random Diffie-Hellman private key, then
 * sends the matching public key. The handshake reply combines the server's public key with that
 * private key into a shared secret and returns an HMAC of the challenge under it. The verify reply
 * installs the secret as the hash processor's key and switches to processors with hashing. Fields
 * set in one step are read in the next, so the replies must arrive in this order.
 */
using UnityEngine;
using Crypto.CryptoHelper;

public class NetworkClient : ClientBase
{
    private NetworkClient() { }
    public NetworkClient(
        NetworkProcessor networkProcessor,
        HashProcessor hashProcessor,
        SprotoProcessor sprotoProcessor,
        NetworkAdaptor adaptor)
        : base(networkProcessor,hashProcessor,sprotoProcessor,adaptor)
    {
    }

    public bool Authenticated
    {
        get { return _Authenticated;}
    }

    public override void DisconnectServer()
    {
        // After a disconnect, Authenticated reports false until the next verify reply.
        _Authenticated = false;
        base.DisconnectServer();
    }

    public void Authenticate()
    {
        // No key exists yet, so the handshake messages go through the chain without the hash
        // stage.
        RegisterProcessorsWithoutHash();
        PostMessge(new Argument(Protocol.Challenge.Tag, GetSessionByName(NetworkConst.CHALLENGE), null));
    }
    
    public void AdRequest(int platform, string device, int channel)
    {
        SprotoType.Advertisement.request req = new SprotoType.Advertisement.request();
        req.platform = platform;
        req.device = device;
        req.channel = new SprotoType.ChannelDesc();
        req.channel.id = channel;
        PostMessge(new Argument(Protocol.Advertisement.Tag, GetSessionByName(NetworkConst.ADVERTISEMENT), req));
    }


    // ============ Message Process ================

    private void ChallengeResponse(Sproto.SprotoRpc.RpcInfo rsp)
    {
        SprotoType.Handshake.request req = new SprotoType.Handshake.request();
        ChallengeString = System.Convert.FromBase64String(((SprotoType.Challenge.response)rsp.responseObj).challenge);
        PrivateKey = DH.RandomKey();
        byte[] clientKey = DH.DHExchange(PrivateKey);
        req.client_pub = System.Convert.ToBase64String(clientKey);
        PostMessge(new Argument(Protocol.Handshake.Tag, GetSessionByName(NetworkConst.HANDSHAKE), req));
    }
    private void HandshakeResponse(Sproto.SprotoRpc.RpcInfo rsp)
    {
        SprotoType.Verify.request req = new SprotoType.Verify.request();
        byte[] serverKey = System.Convert.FromBase64String(((SprotoType.Handshake.response)rsp.responseObj).server_pub);
        Secret = DH.DHSecret(serverKey, PrivateKey);
        req.challenge = System.Convert.ToBase64String(HMAC.Hmac64(ChallengeString, Secret));
        PostMessge(new Argument(Protocol.Verify.Tag, GetSessionByName(NetworkConst.VERIFY), req));
    }
    private void VerifyResponse(Sproto.SprotoRpc.RpcInfo rsp)
    {
        // From here on the shared secret is the DES key for both directions.
        ClientHashProcessor.SetKey(Secret);
        _Authenticated = true;
        RegisterProcessorsWithHash();
    }

    protected override void HandleMessage(Argument arg)
    {
        var rsp = arg.SprotoResponse;
        // Only replies with a positive session are matched to handshake steps by name; all other
        // replies go to the base handler.
        if (rsp.session != null && rsp.session.Value > 0)
        {
            switch (GetNameBySession((int)rsp.session.Value))
            {
                case NetworkConst.CHALLENGE:
                    ChallengeResponse(rsp);
                    break;
                case NetworkConst.HANDSHAKE:
                    HandshakeResponse(rsp);
                    break;
                case NetworkConst.VERIFY:
                    VerifyResponse(rsp);
                    break;
                default:
                    base.HandleMessage(arg);
                    break;
            }
            return;
        }

        base.HandleMessage(arg);
    }

    private byte[]  ChallengeString;
    private byte[]	PrivateKey;
    private byte[]	Secret;
    private bool _Authenticated;

}
