// Stand-in for Unity's UnityEngine.Mathf and UnityEngine.Random (engine not available here): float
// maths with Unity's rules (Clamp never throws, Lerp clamps t) and one shared System.Random, seeded
// at random unless Random.InitState(seed) is called (the host's seed option does this).
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float Deg2Rad = (float)Math.PI / 180f;

        /// Unity's Clamp: value below min gives min, else value above max gives max (so min wins
        /// when min > max); never throws.
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => value < 0f ? 0f : value > 1f ? 1f : value;

        public static float Abs(float f) => Math.Abs(f);
        public static int Min(int a, int b) => a < b ? a : b;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
    }

    public static class Random
    {
        private static System.Random rng = new System.Random();

        /// Seeds the generator: the same seed gives the same sequence.
        public static void InitState(int seed) { rng = new System.Random(seed); }

        /// min included, max excluded; Range(a, a) is a; when min > max the result lies in (max, min].
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive) return minInclusive + (int)(rng.NextInt64((long)maxExclusive - minInclusive));
            if (minInclusive > maxExclusive) return minInclusive - (int)(rng.NextInt64((long)minInclusive - maxExclusive));
            return minInclusive;
        }

        /// Obsolete in Unity.
        public static int RandomRange(int min, int max) => Range(min, max);
    }
}
