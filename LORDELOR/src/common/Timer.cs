/*
 * Counts elapsed game milliseconds and sets a one-shot tick flag each time the count reaches the
 * interval plus a randomly drawn variance. The owner calls update once per frame and polls Tick,
 * which clears itself when read. After each tick the counter restarts at zero and a new variance
 * is drawn for the next round.
 */
using Microsoft.Xna.Framework;
using System;
using System.Linq;

namespace LORDELOR.common
{
    public class Timer
    {
        public int Interval;

        private bool tick;

        private int counter;

        private int varianceMin;
        private int varianceMax;
        private int currentVariance;

        public int CurrentInterval { get { return Interval + currentVariance; } }
        public int RemainingTime { get { return Math.Max(0, CurrentInterval - counter); } }
        public float RemainingTimePerc { get { return (float)RemainingTime / (float)CurrentInterval; } }
        /// <summary>
        /// Reading Tick consumes the flag: the first read after an elapsed interval returns true,
        /// and later reads return false until the next one.
        /// </summary>
        public bool Tick { get { if (tick) { tick = false; return true; } return false; } }

        public int VarianceMin { get { return varianceMin; } }
        public int VarianceMax { get { return varianceMax; } }

        public Timer(int interval)
        {
            init(interval, 0, 0);
        }

        public Timer(int interval, int varianceMin, int varianceMax)
        {
            init(interval, varianceMin, varianceMax);
        }

        private void init(int interval, int varianceMin, int varianceMax)
        {
            Interval = interval;

            tick = false;
            counter = 0;

            this.varianceMin = varianceMin;
            this.varianceMax = varianceMax;
            currentVariance = getRandomVariance();
        }

        private int getRandomVariance()
        {
            if (varianceMin == 0 && varianceMax == 0)
            {
                return 0;
            }
            else if (varianceMin == varianceMax)
            {
                return varianceMin;
            }

            // Uniform over the inclusive range: with min -100 and max 100, Next(201) gives 0..200,
            // which is shifted to -100..100.
            return (UtilRandom.Generator.Next(varianceMax - varianceMin + 1) + varianceMin);
        }

        /// <summary>
        /// Clears the count and any pending tick but keeps the current variance.
        /// </summary>
        public void reset()
        {
            tick = false;
            counter = 0;
        }

        public void update(GameTime gameTime)
        {
            counter += (int)gameTime.ElapsedGameTime.TotalMilliseconds;

            if (counter >= CurrentInterval)
            {
                // Overshoot is not carried over: a 40 ms frame that lifts the count from 980 to
                // 1020 on a 1000 ms interval restarts it at 0, not 20.
                counter = 0;
                tick = true;
                currentVariance = getRandomVariance();
            }
        }
    }
}
