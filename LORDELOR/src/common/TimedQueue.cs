/*
 * Releases queued elements one at a time. update sets Ready once elements have waited Interval
 * milliseconds since the last pop or since the queue became non-empty, and the caller then takes
 * one with pop.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace LORDELOR.common
{
    public class TimedQueue<T>
    {
        bool ready;
        public bool Ready { get { return ready && Elements.Count > 0; } }

        public int Interval;
        int counter;

        public List<T> Elements;


        public TimedQueue(int interval)
        {
            this.Interval = interval;
            this.counter = 0;

            this.Elements = new List<T>();
        }


        public void update(GameTime gameTime)
        {
            // Ready lasts only for the update that set it, and the counter stops growing at
            // Interval, so Ready is set again each update until a pop. An empty queue resets the
            // counter.
            this.ready = false;
            if (Elements.Count > 0)
            {
                if (counter >= Interval)
                    this.ready = true;
                else
                    counter += (int)gameTime.ElapsedGameTime.TotalMilliseconds;
            }
            else
                counter = 0;
        }

        public T pop()
        {
            this.ready = false;

            // First throws on an empty list, so check Ready or Elements.Count before popping.
            T ans = Elements.First();
            Elements.RemoveAt(0);
            counter = 0;

            return ans;
        }

        public void clear()
        {
            this.ready = false;
            this.counter = 0;

            Elements.Clear();
        }
    }
}
