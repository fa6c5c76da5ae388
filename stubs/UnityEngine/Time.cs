// Stand-in for UnityEngine.Time (engine not available): a fixed 1/60 s frame counted by EngineHost, so runs are repeatable.
namespace UnityEngine
{
    public static class Time
    {
        internal const float Frame = 1f / 60f;
        internal static float scaledTime, unscaledTime, scale = 1f;
        internal static int frames;
        internal static bool inFixed;

        public static float time { get { return scaledTime; } }
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : Frame * scale; } }
        public static float unscaledDeltaTime { get { return Frame; } }
        public static float smoothDeltaTime { get { return deltaTime; } }
        /// <summary>
        /// Setting this does nothing here and it always reads 1/60 s, unlike Unity, where
        /// fixedDeltaTime can be set and defaults to 0.02 s.
        /// </summary>
        public static float fixedDeltaTime { get { return Frame; } set { } }
        public static float timeScale { get { return scale; } set { scale = value < 0f ? 0f : value; } }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get { return scaledTime - EngineHost.levelStart; } }
        public static int frameCount { get { return frames; } }

        internal static void Reset() { scaledTime = unscaledTime = 0f; scale = 1f; frames = 0; inFixed = false; }
    }
}
