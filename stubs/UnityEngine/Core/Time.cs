// Stand-in for the Unity engine: Time, advanced by EngineLoop.Frame.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Unity lets game code set timeScale, but here only engine-side code can.
        /// </summary>
        public static float timeScale { get; internal set; } = 1f;
        public static int frameCount { get; internal set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }

        internal static void ResetClock()
        {
            time = 0f; deltaTime = 0f;
            frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f;
        }
    }
}
