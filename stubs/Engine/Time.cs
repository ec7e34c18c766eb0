// Stand-in for UnityEngine.Time: a virtual clock that only EngineLoop moves.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        /// <summary>
        /// Unlike Unity, this always equals time, and timeScale changes nothing here.
        /// </summary>
        public static float realtimeSinceStartup { get { return time; } }
        public static float unscaledTime { get { return time; } }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
        public static int frameCount { get; internal set; }

        internal static void Move(float to)
        {
            deltaTime = to - time;
            time = to;
        }
    }
}
