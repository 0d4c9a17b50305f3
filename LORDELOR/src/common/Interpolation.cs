/*
 * Moves a float value, Current, from Start toward End by the size of Add each time AddInterval
 * milliseconds of game time pass, clamping at End. Single stops there, Looped restarts from Start
 * on the update after it ended, and Sine steps a hidden linear course and shows it eased along a
 * half cosine. With MaxTime above zero the run ends by elapsed time instead of by reaching End.
 */
using LORDELOR.common.graph;
using Microsoft.Xna.Framework;
using System;
using System.Linq;

namespace LORDELOR.common
{
    public class Interpolation
    {
        public enum Style { Single, Looped, Sine }
        public Style CurrentStyle;


        public float Start;
        public float Add;
        public float End;


        public int AddInterval;
        protected int addCounter;


        public int MaxTime;
        protected int maxCounter;

        public float Current;

        /// <summary>
        /// Sine steps this course evenly and shows it in Current along a half sine wave: slow at Start and End, fast between.
        /// </summary>
        protected float course;


        /// <summary>
        /// Two modes: with MaxTime &gt; 0 only elapsed time counts, even if Current already equals
        /// End; otherwise reaching exactly End ends it, which the clamp lets it do.
        /// </summary>
        public bool IsEnded { get { return (this.maxCounter >= this.MaxTime && this.MaxTime > 0) || (this.MaxTime <= 0 && this.Current == this.End); } }


        public Interpolation(float start, float add, float end)
        {
            init(Style.Single, start, add, Game2D.TimeBetweenTicks, end, 0);
        }

        public Interpolation(float start, float add, int addInterval, float end)
        {
            init(Style.Single, start, add, addInterval, end, 0);
        }

        public Interpolation(Style style, float start, float add, int addInterval, float end)
        {
            init(style, start, add, addInterval, end, 0);
        }

        public Interpolation(float start, float add, int addInterval, float end, int maxTime)
        {
            init(Style.Single, start, add, addInterval, end, maxTime);
        }

        public Interpolation(Style style, float start, float add, int addInterval, float end, int maxTime)
        {
            init(style, start, add, addInterval, end, maxTime);
        }

        protected Interpolation() { }


        void init(Style style, float start, float add, int addInterval, float end, int maxTime)
        {
            this.CurrentStyle = style;
            this.Start = start;
            this.Add = add;
            this.End = end;
            this.AddInterval = addInterval;
            this.addCounter = 0;
            this.Current = start;
            this.course = start;
            this.MaxTime = maxTime;
            this.maxCounter = 0;
        }

        public virtual void update(GameTime gameTime)
        {
            if (this.CurrentStyle == Style.Looped && this.IsEnded)
                reset();
            this.addCounter += (int)gameTime.ElapsedGameTime.TotalMilliseconds;
            
            // At most one step per update; subtracting keeps the remainder, e.g. interval 10 with
            // 16 ms elapsed leaves 6.
            if (this.addCounter >= this.AddInterval)
            {
                this.addCounter -= this.AddInterval;
                // Current holds the eased value, so the linear course is restored before stepping.
                if (this.CurrentStyle == Style.Sine)
                    this.Current = this.course;
                // The sign of Add is ignored and direction comes from Start and End, e.g. Start 0,
                // End 10, Add -2 steps by +2.
                if (this.End > this.Start)
                {
                    this.Current += (this.Add > 0) ? this.Add : -this.Add;
                    this.Current = Math.Min(this.Current, this.End);
                }
                else
                {
                    this.Current += (this.Add < 0) ? this.Add : -this.Add;
                    this.Current = Math.Max(this.Current, this.End);
                }
                if (this.CurrentStyle == Style.Sine)
                {
                    // Eases with (1 - cos(π·p)) / 2 for progress p: with Start 0 and End 10,
                    // course 2.5 gives 1.46 and course 5 gives 5. Easing is skipped at End so End
                    // is hit exactly, and Start == End never divides by zero.
                    this.course = this.Current;
                    if (this.Current != this.End)
                        this.Current = this.Start + (this.End - this.Start) * (1f - (float)Math.Cos(Math.PI * (this.course - this.Start) / (this.End - this.Start))) / 2f;
                }
            }

            if (this.MaxTime > 0 && !this.IsEnded)
                this.maxCounter += (int)gameTime.ElapsedGameTime.TotalMilliseconds;
        }

        public virtual void reset()
        {
            this.Current = this.Start;
            this.course = this.Start;
            this.addCounter = 0;
            this.maxCounter = 0;
        }

        public void swap()
        {
            swap(true);
        }

        public virtual void swap(bool resetState)
        {
            this.Add *= -1;
            float temp = this.Start;
            this.Start = this.End;
            this.End = temp;
            
            if (resetState)
                reset();
        }

        public virtual void setToEnd()
        {
            this.Current = this.End;
            this.course = this.End;
        }

        /// <summary>
        /// Copies settings but not progress; the clone starts again at Start.
        /// </summary>
        public virtual Interpolation clone()
        {
            return new Interpolation(this.CurrentStyle, this.Start, this.Add, this.AddInterval, this.End, this.MaxTime);
        }
    }
}
