// Stand-in for the Unity engine (not available here): Time — game time that the player loop advances frame by frame.
namespace UnityEngine
{
    public static class Time
    {
        static double gameTime;
        static double realTime;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }

        public static float time
        {
            get { return (float)gameTime; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)realTime; }
        }

        // One frame at Application.targetFrameRate (30 when it is not set).
        internal static void Advance()
        {
            unscaledDeltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
            deltaTime = unscaledDeltaTime;
            gameTime += deltaTime;
            realTime += unscaledDeltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            gameTime = 0;
            realTime = 0;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            frameCount = 0;
        }
    }
}
