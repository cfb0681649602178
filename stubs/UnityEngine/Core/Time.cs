// Stand-in for the Unity engine: Time, game time (scaled by timeScale) and real time, advanced by the frame loop.
namespace UnityEngine
{
    public static class Time
    {
        static double frameTime, unscaledFrameTime, realTime, fixedStepTime, levelLoadTime;
        static float frameDelta, unscaledFrameDelta, smoothDelta;
        static bool inFixedStep;

        public static float timeScale { get; set; } = 1f;

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float maximumDeltaTime { get; set; } = 1f / 3f;

        public static int frameCount { get; private set; }

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : frameDelta; }
        }

        public static float smoothDeltaTime
        {
            get { return smoothDelta; }
        }

        public static float unscaledDeltaTime
        {
            get { return unscaledFrameDelta; }
        }

        public static float time
        {
            get { return (float)(inFixedStep ? fixedStepTime : frameTime); }
        }

        public static float fixedTime
        {
            get { return (float)fixedStepTime; }
        }

        public static float unscaledTime
        {
            get { return (float)unscaledFrameTime; }
        }

        public static float realtimeSinceStartup
        {
            // Real time here is only the sum of the deltas the loop passes in, so it stands still
            // within a frame. Unity reads the system clock, so it moves on within a frame.
            get { return (float)realTime; }
        }

        public static float timeSinceLevelLoad
        {
            get { return (float)(frameTime - levelLoadTime); }
        }

        internal static void BeginFrame(float realDelta)
        {
            frameCount++;
            realTime += realDelta;
            unscaledFrameDelta = realDelta;
            unscaledFrameTime += realDelta;
            frameDelta = System.Math.Min(realDelta, maximumDeltaTime) * timeScale;
            smoothDelta = frameCount == 1 ? frameDelta : smoothDelta + (frameDelta - smoothDelta) * 0.2f;
            frameTime += frameDelta;
        }

        internal static bool NextFixedStep()
        {
            if (fixedDeltaTime <= 0f || fixedStepTime + fixedDeltaTime > frameTime)
                return false;
            fixedStepTime += fixedDeltaTime;
            inFixedStep = true;
            return true;
        }

        internal static void EndFixedStep()
        {
            inFixedStep = false;
        }

        internal static void LevelLoaded()
        {
            levelLoadTime = frameTime;
        }

        internal static void Reset()
        {
            frameTime = unscaledFrameTime = realTime = fixedStepTime = levelLoadTime = 0;
            frameDelta = unscaledFrameDelta = smoothDelta = 0f;
            frameCount = 0;
            inFixedStep = false;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            maximumDeltaTime = 1f / 3f;
        }
    }
}
