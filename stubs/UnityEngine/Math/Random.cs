// Stands in for the engine's Random (seeded random numbers; int ranges exclude max, float ranges include it).
using System;

namespace UnityEngine
{
    public static class Random
    {
        static int s_Seed = Environment.TickCount;
        static System.Random s_Rng = new System.Random(s_Seed);

        public static int seed { get => s_Seed; set => InitState(value); }
        public static void InitState(int seed) { s_Seed = seed; s_Rng = new System.Random(seed); }

        public static float value => s_Rng.Next(0x1000001) / (float)0x1000000;
        public static float Range(float min, float max) => min + (max - min) * value;
        public static int Range(int min, int max) => min < max ? min + s_Rng.Next(max - min) : min > max ? min - s_Rng.Next(min - max) : min;
    }
}
