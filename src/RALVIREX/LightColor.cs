/*
 * Gives this object's Light a new random colour each time a ChangeColor message arrives. It
 * subscribes in Start and unsubscribes in OnDestroy.
 */
using Ralvirex;
using UnityEngine;

namespace Ralvirex
{
    public class LightColor : MonoBehaviour
    {
        private Light _light;

        void Start()
        {
            _light = this.gameObject.GetComponent<Light>();
            LorveRo.Message.MessageCenter<object>.Instance.SubScription("ChangeColor", ChangeColor);
        }

        private void OnDestroy()
        {
            LorveRo.Message.MessageCenter<object>.Instance.UnSubScription("ChangeColor", ChangeColor);
        }

        private void ChangeColor(object sender, object args)
        {
            // Integer Random.Range excludes its maximum, so each channel is 0 to 255 divided by
            // 255, covering 0 to 1 inclusive.
            float r = Random.Range(0, 256) / 255f;
            float g = Random.Range(0, 256) / 255f;
            float b = Random.Range(0, 256) / 255f;

            _light.color = new Color(r, g, b);
        }
    }
}
