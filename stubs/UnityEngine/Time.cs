// Stand-in for Unity's UnityEngine.Time and Screen (engine not available here). Time advances only
// through Engine.Frame(deltaTime): scaled time by deltaTime * timeScale, unscaled time by deltaTime.
// Inside FixedUpdate, time and deltaTime read the fixed step's values, as in Unity. The screen size
// is what the host set (Engine.SetScreen), 1080 x 1920 by default.
namespace UnityEngine
{
    public static class Time
    {
        internal static double now, unscaledNow, fixedNow;
        internal static bool inFixed;
        private static float frameDelta, frameUnscaledDelta, fixedUnscaled = 0.02f;

        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime => 0.02f;
        public static float deltaTime => inFixed ? fixedDeltaTime : frameDelta;
        public static float unscaledDeltaTime => inFixed ? fixedUnscaled : frameUnscaledDelta;
        public static float fixedUnscaledDeltaTime => fixedUnscaled;
        public static float time => (float)(inFixed ? fixedNow : now);
        public static float unscaledTime => (float)unscaledNow;
        internal static int frameCount;

        internal static void Reset()
        {
            now = unscaledNow = fixedNow = 0;
            inFixed = false;
            timeScale = 1f;
            frameDelta = frameUnscaledDelta = 0;
            fixedUnscaled = 0.02f;
            frameCount = 0;
        }

        internal static void BeginFrame(float delta)
        {
            frameCount++;
            frameUnscaledDelta = delta;
            frameDelta = delta * timeScale;
            now += frameDelta;
            unscaledNow += delta;
        }

        /// Enters the next fixed step if scaled time has reached it (false when none is due).
        internal static bool NextFixedStep()
        {
            inFixed = false;
            if (fixedNow + fixedDeltaTime > now + 1e-6) return false;
            fixedNow += fixedDeltaTime;
            if (timeScale > 0) fixedUnscaled = fixedDeltaTime / timeScale;
            inFixed = true;
            return true;
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
    }
}
