// Stand-in for the Unity engine: Input (mouse button 0 and position, set by the host's pointer) and Screen (1242x2208).
using System;

namespace UnityEngine
{
    public static class Input
    {
        internal static bool s_Held;
        private static bool s_Prev, s_Down, s_Up;
        internal static Vector3 s_Position;

        public static Vector3 mousePosition { get { return s_Position; } }
        public static bool multiTouchEnabled { get; set; } = true;

        public static bool GetMouseButton(int button) { return button == 0 && s_Held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }

        /// <summary>Edges of the button are seen for the whole frame that follows the change.</summary>
        internal static void BeginFrame()
        {
            s_Down = s_Held && !s_Prev;
            s_Up = !s_Held && s_Prev;
            s_Prev = s_Held;
        }

        internal static void EndFrame()
        {
            if (!s_Held) Physics.s_PointerCollider = null;
        }

        internal static void EngineReset()
        {
            s_Held = s_Prev = s_Down = s_Up = false;
            s_Position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            multiTouchEnabled = true;
        }
    }

    public static class Screen
    {
        public static int width { get { return 1242; } }
        public static int height { get { return 2208; } }
    }
}
