// Stand-in for UnityEngine.Random: a seedable pseudo-random source.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random source = new System.Random();

        public static void InitState(int seed) { source = new System.Random(seed); }
        /// <summary>
        /// Never returns 1 here, while Unity's value can return both 0 and 1.
        /// </summary>
        public static float value { get { return (float)source.NextDouble(); } }
        public static float Range(float min, float max) { return min + (float)source.NextDouble() * (max - min); }
        public static int Range(int min, int max) { return max <= min ? min : source.Next(min, max); }
    }
}
