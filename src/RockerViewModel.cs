/*
 * CharacterAni ignores its argument and subscribes a null handler on the
 * MessageCenter<UnityEngine.Object> hub, which is separate from the <object> hub used elsewhere.
 */
using System;
using UnityEngine;
using LorveRo.Message;

public class RockerViewModel
{
    public RockerViewModel()
    {

    }

    public void CharacterAni(int _value)
    {
        MessageCenter<UnityEngine.Object>.Instance.SubScription(string.Empty, null);
    }

}
