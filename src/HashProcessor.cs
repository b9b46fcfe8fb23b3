/*
 * Encrypts outgoing data and decrypts incoming data with DES under a key given through SetKey, as
 * one stage of both processor chains. A null argument comes back as null, which stops the chain.
 */
using UnityEngine;
using System;
using Crypto;

// 用来加解密
public class HashProcessor : IPreDelivery, IPostReceive
{
    private byte[] _Key;

    public HashProcessor()
    {
    }

    public void SetKey(byte[] key)
    {
        // A null key is ignored and any earlier key stays; otherwise a private copy is kept, so
        // later writes to the caller's array don't change it.
        if (key != null)
        {
            _Key = new byte[key.Length];
            key.CopyTo(_Key, 0);
        }
    }

    public byte[] Key
    {
        get { return _Key; }
    }

    Argument IPreDelivery.Process(Argument arg)
    {
        if( arg != null )
        {
            // 加密
            arg.Data = Crypto.CryptoHelper.DES.Encode(Key, arg.Data);
            return arg;
        }
        return null;
    }
    Argument IPostReceive.Process(Argument arg)
    {
        if( arg != null )
        {
            // 解密
            arg.Data = Crypto.CryptoHelper.DES.Decode(Key, arg.Data);
            return arg;
        }
        return null;
    }
}
