/*
 * Abstract base that requires each subclass to provide an EndCallBack method.
 */
using UnityEngine;

namespace Ralvirex
{
    public abstract class TransitionsAnimation : MonoBehaviour
    {
        protected abstract void EndCallBack();
    }
}
