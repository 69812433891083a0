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
        private static float scale = 1f, frameDelta, frameUnscaledDelta, fixedUnscaled = 0.02f;

        public static float timeScale
        {
            get => scale;
            set
            {
                if (value < 0) { Debug.LogError("Time.timeScale is out of range. The value must be 0 or more."); return; }
                scale = value;
            }
        }

        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float deltaTime => inFixed ? fixedDeltaTime : frameDelta;
        public static float unscaledDeltaTime => inFixed ? fixedUnscaled : frameUnscaledDelta;
        public static float fixedUnscaledDeltaTime => fixedUnscaled;
        public static float time => (float)(inFixed ? fixedNow : now);
        public static float unscaledTime => (float)unscaledNow;
        public static int frameCount { get; private set; }

        internal static void Reset()
        {
            now = unscaledNow = fixedNow = 0;
            inFixed = false;
            scale = 1f;
            frameDelta = frameUnscaledDelta = 0;
            fixedDeltaTime = fixedUnscaled = 0.02f;
            frameCount = 0;
        }

        internal static void BeginFrame(float delta)
        {
            frameCount++;
            frameUnscaledDelta = delta;
            frameDelta = delta * scale;
            now += frameDelta;
            unscaledNow += delta;
        }

        /// Enters the next fixed step if scaled time has reached it (false when none is due).
        internal static bool NextFixedStep()
        {
            inFixed = false;
            if (fixedDeltaTime <= 0 || fixedNow + fixedDeltaTime > now + 1e-6) return false;
            fixedNow += fixedDeltaTime;
            if (scale > 0) fixedUnscaled = fixedDeltaTime / scale;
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
