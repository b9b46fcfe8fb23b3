/*
 * Destroys its GameObject once the frame time summed in Update passes time; the check runs before
 * the add, so this happens one frame after the limit is crossed.
 */
using Ralvirex;
using LorveRo.Message;
using UnityEngine;


namespace Ralvirex
{
    public class EffectDestroy : MonoBehaviour
    {
        public float time;

        private float duration = 0;

        void Update()
        {
            if (duration > time)
            {
                GameObject.Destroy(gameObject);

            }
            duration += Time.deltaTime;
        }
    }
}
