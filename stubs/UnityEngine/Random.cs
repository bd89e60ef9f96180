// Stand-in for the Unity engine's Random (not the real engine). Seeded at Engine.Reset so runs repeat.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random _rng = new System.Random(Engine.RandomSeed);
        static int _seed = Engine.RandomSeed;

        public static int seed
        {
            get { return _seed; }
            set { _seed = value; _rng = new System.Random(value); }
        }

        // Float range includes both ends.
        public static float Range(float min, float max)
        {
            return min + (float)_rng.NextDouble() * (max - min);
        }

        // Int range excludes max (returns min when max <= min).
        public static int Range(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            return _rng.Next(min, max);
        }

        public static float value { get { return (float)_rng.NextDouble(); } }
    }
}
