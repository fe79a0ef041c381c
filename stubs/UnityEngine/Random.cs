// Stand-in for the Unity engine (not available here): Random, the engine's random numbers.
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        // Integer form: min inclusive, max exclusive.
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }

        // Float form: both ends inclusive.
        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)generator.NextDouble();
        }
    }
}
