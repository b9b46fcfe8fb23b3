// Stand-in for the Unity engine: Time, a simulated clock stepped by the frame loop (1/Application.targetFrameRate, 30 by default).
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time;
        private static double s_Unscaled;
        private static float s_Delta;
        private static float s_UnscaledDelta;
        private static int s_Frame;

        public static float time { get { return (float)s_Time; } }
        public static float deltaTime { get { return s_Delta; } }
        public static float unscaledTime { get { return (float)s_Unscaled; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get { return s_Frame; } }

        /// <summary>Seconds of one frame: 1 / Application.targetFrameRate (30 frames a second if unset).</summary>
        internal static float Step { get { int r = Application.targetFrameRate; return 1f / (r > 0 ? r : 30); } }

        internal static void Advance()
        {
            s_UnscaledDelta = Step;
            s_Delta = s_UnscaledDelta * timeScale;
            s_Unscaled += s_UnscaledDelta;
            s_Time += s_Delta;
            s_Frame++;
        }

        internal static void EngineReset()
        {
            s_Time = s_Unscaled = 0; s_Delta = s_UnscaledDelta = 0; s_Frame = 0;
            timeScale = 1f; fixedDeltaTime = 0.02f;
        }
    }
}
