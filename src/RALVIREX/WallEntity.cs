/*
 * Holds editor-assigned transforms: the effect bind points plus the action, gold and spider binds.
 */
using Ralvirex;
using LorveRo.Audio;
using UnityEngine;

namespace Ralvirex
{
    public class WallEntity : MonoBehaviour
    {
        public Transform[] EffectBinds;
        public Transform ActBind;
        public Transform GoldBind;
        public Transform SpiderBind;
    }
}
