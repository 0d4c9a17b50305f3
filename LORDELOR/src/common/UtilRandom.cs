/*
 * Keeps one shared Random; initialize must run before sample or any random node choice, and a seed
 * makes draws repeatable.
 */
using System;

namespace LORDELOR.common
{
    public class UtilRandom
    {
        public static Random Generator;


        private UtilRandom() { }


        public static void initialize()
        {
            UtilRandom.Generator = new Random();
        }

        public static void initialize(int seed)
        {
            UtilRandom.Generator = new Random(seed);
        }

        public static int sample(float[] chances)
        {
            if (chances.Length == 1)
                return 0;
            // Builds running totals of every chance but the last, e.g. {0.2, 0.5, 0.3} gives
            // borders {0.2, 0.7}, and finds where a roll in [0, 1) falls among them.
            float[] borders = new float[chances.Length - 1];
            borders[0] = chances[0];
            for (int i = 1; i < borders.Length; i++)
                borders[i] = borders[i - 1] + chances[i];
            
            return Util.inWhichInterval(borders, (float)UtilRandom.Generator.NextDouble());
        }
    }
}
