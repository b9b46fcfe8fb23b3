// Stand-in for the Unity engine: Camera (main, ScreenPointToRay, settings; nothing is drawn).
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The enabled camera tagged "MainCamera" on an active object (else the first enabled camera).</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject go in Runtime.AllSceneObjects())
                {
                    if (!go.activeInHierarchy) continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c == null || !c.enabled) continue;
                    if (go.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        public float fieldOfView { get; set; } = 60f;
        public float depth { get; set; }
        public RenderTexture targetTexture { get; set; }

        public void Render() { }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(transform.position, transform.forward);
        }
    }
}
