/*
 * Only for a 1125×2436 screen, it sets the main camera's field of view to 77.2; other sizes,
 * including the same size rotated, keep the scene value.
 */
using UnityEngine;

namespace RALVIREX
{
    public class CamerAdaptation : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {
            var camera = Camera.main;
            if (camera == null)
            {
                return;
            }
            if (Screen.width == 1125 && Screen.height == 2436)
            {
                camera.fieldOfView = 77.2f;
            }
        }
    }
}
