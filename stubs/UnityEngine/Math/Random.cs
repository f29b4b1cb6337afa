// Stand-in for Unity's Random: random numbers from one unseeded System.Random.
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random rng = new System.Random();

        /// <summary>A number from 0 to 1, both included.</summary>
        public static float value { get { return (float)rng.NextDouble(); } }

        /// <summary>A number from min to max, both included.</summary>
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }

        /// <summary>An integer from min up to but not including max; min when they are equal; from max excluded up to min when max is below min.</summary>
        public static int Range(int min, int max)
        {
            if (max > min) return min + rng.Next(max - min);
            if (max == min) return min;
            return min - rng.Next(min - max);
        }
    }
}
