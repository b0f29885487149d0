// Stand-in for the Unity engine's Time: game time advances by EngineHost.FrameSeconds * timeScale each frame.
namespace UnityEngine
{
    public static class Time
    {
        internal static double now;   // kept in double so that long runs add up exactly enough

        public static float time
        {
            get { return (float)now; }
        }

        public static float deltaTime { get; private set; }

        public static float timeScale { get; set; } = 1f;

        internal static void Advance()
        {
            deltaTime = EngineHost.FrameSeconds * timeScale;
            now += deltaTime;
        }

        internal static void Reset()
        {
            now = 0;
            deltaTime = 0f;
            timeScale = 1f;
        }
    }
}
