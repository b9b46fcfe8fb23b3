/*
 * Two game modes, Classic (0) and Speed (1), numbered by declaration order.
 */
using UnityEngine;
using DG.Tweening;
namespace Ralvirex
{
    public enum GameMode
    {
        Classic,   //经典模式
        Speed,      //竞速模式
    }

}
