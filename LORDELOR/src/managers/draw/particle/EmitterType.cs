/*
 * Describes how an emitter spawns particles: how many it creates per call and in total, the chance
 * each one is kept, the timing in milliseconds, and, for each new particle, ranges from which to
 * sample its lifespan, velocity, acceleration, color, scale, rotation and start offset. Each
 * setting lives in its own nested class, with constructors for a fixed value or a start/end range
 * and a clone that copies it, including any Interpolation objects it holds. Particle's constructor
 * calls the sample methods once per new particle, and ParticleEmitter reads Amount, Chance and
 * Time to pace emission. Clone gives a separate copy, so emitters built from one template can be
 * tuned apart.
 */
using Microsoft.Xna.Framework;

using LORDELOR.common;

namespace LORDELOR.managers.draw.particle
{
    public class EmitterType
    {
        #region "attributes"
        /// <summary>
        /// Count settings: EmitsPerCall is how many particles one emit call tries to create, and
        /// TotalEmitsOverTime caps how many timed ticks the emitter runs. With 3 per call and a
        /// total of 5, timed emission stops after 5 ticks, giving at most 15 particles at the main
        /// location and 15 more at each extra location.
        /// </summary>
        public class EmittingAmount
        {
            public int EmitsPerCall;

            /// <summary>
            /// Zero or less means no cap; the emitter then keeps emitting until the duration limit
            /// in EmittingTime stops it, or until reset if that limit is off too.
            /// </summary>
            public int TotalEmitsOverTime;

            public bool ActiveTotalEmitsOverTime
            {
                get { return TotalEmitsOverTime > 0; }
            }


            /// <summary>
            /// One particle per call and no total cap.
            /// </summary>
            public EmittingAmount()
            {
                EmitsPerCall = 1;
                TotalEmitsOverTime = 0;
            }

            public EmittingAmount(int emitsPerCall)
            {
                EmitsPerCall = emitsPerCall;
                TotalEmitsOverTime = 0;
            }

            public EmittingAmount(int emitsPerCall, int totalEmitsOverTime)
            {
                EmitsPerCall = emitsPerCall;
                TotalEmitsOverTime = totalEmitsOverTime;
            }


            public EmittingAmount clone()
            {
                return new EmittingAmount(EmitsPerCall, TotalEmitsOverTime);
            }
        }

        /// <summary>
        /// Probability that each single particle of an emit call is actually created; exactly 1.0
        /// skips the roll. With Chance 0.25 and 4 per call, each of the 4 gets its own roll, so one
        /// call may create anywhere from 0 to 4.
        /// </summary>
        public class EmittingChance
        {
            public float Chance;


            /// <summary>
            /// The default of 1.0 makes every emitted particle appear.
            /// </summary>
            public EmittingChance()
            {
                Chance = 1.0f;
            }

            public EmittingChance(float chance)
            {
                Chance = chance;
            }


            public EmittingChance clone()
            {
                return new EmittingChance(Chance);
            }
        }

        /// <summary>
        /// Timing in milliseconds, since the emitter adds ElapsedGameTime.TotalMilliseconds to
        /// counters that it compares with these values.
        /// </summary>
        public class EmittingTime
        {
            /// <summary>
            /// Milliseconds between timed ticks. It must be above zero: the emitter's catch-up loop
            /// subtracts it until its counter drops below it, which never happens at zero or less
            /// unless the total cap breaks the loop.
            /// </summary>
            public int TimeBetweenTicks;

            /// <summary>
            /// Milliseconds that timed emission lasts after it starts; zero or less turns this
            /// limit off.
            /// </summary>
            public int EmitsOverTimeDuration;

            public bool ActiveEmitsOverTimeDuration
            {
                get { return EmitsOverTimeDuration > 0; }
            }


            /// <summary>
            /// Uses the game-wide tick interval from Game2D and no duration limit.
            /// </summary>
            public EmittingTime()
            {
                TimeBetweenTicks = Game2D.TimeBetweenTicks;
                EmitsOverTimeDuration = 0;
            }

            public EmittingTime(int timeBetweenTicks)
            {
                TimeBetweenTicks = timeBetweenTicks;
                EmitsOverTimeDuration = 0;
            }

            public EmittingTime(int timeBetweenTicks, int emitsOverTimeDuration)
            {
                TimeBetweenTicks = timeBetweenTicks;
                EmitsOverTimeDuration = emitsOverTimeDuration;
            }


            public EmittingTime clone()
            {
                return new EmittingTime(TimeBetweenTicks, EmitsOverTimeDuration);
            }
        }

        /// <summary>
        /// Range from which a particle's lifespan in milliseconds is sampled, plus whether the
        /// particle fades with its remaining life. Particle counts the sample down by elapsed
        /// milliseconds, so a lifespan of 0 or less gives a particle that is dead from the start
        /// and is dropped on the emitter's next update.
        /// </summary>
        public class EmittingLifespan
        {
            public int SamplingStart;

            public int SamplingEnd;

            /// <summary>
            /// When set, Particle.draw rescales alpha to the fraction of life left; for example,
            /// 250 of 1000 ms left gives alpha 63.
            /// </summary>
            public bool TransparenceByLifespan;


            /// <summary>
            /// Leaves both bounds at 0 and fading off; only derived classes can call it.
            /// </summary>
            protected EmittingLifespan()
            {
            }

            /// <summary>
            /// A single value is used for both bounds, giving a range with no width.
            /// </summary>
            public EmittingLifespan(int lifespan)
            {
                SamplingStart = lifespan;
                SamplingEnd = lifespan;
                TransparenceByLifespan = false;
            }

            public EmittingLifespan(int lifespan, bool transparenceByLifespan)
            {
                SamplingStart = lifespan;
                SamplingEnd = lifespan;
                TransparenceByLifespan = transparenceByLifespan;
            }

            public EmittingLifespan(int samplingStart, int samplingEnd)
            {
                SamplingStart = samplingStart;
                SamplingEnd = samplingEnd;
                TransparenceByLifespan = false;
            }

            public EmittingLifespan(int samplingStart, int samplingEnd, bool transparenceByLifespan)
            {
                SamplingStart = samplingStart;
                SamplingEnd = samplingEnd;
                TransparenceByLifespan = transparenceByLifespan;
            }


            public EmittingLifespan clone()
            {
                return new EmittingLifespan(SamplingStart, SamplingEnd, TransparenceByLifespan);
            }
        }

        /// <summary>
        /// Range for each particle's starting velocity. Velocity is added to the particle's
        /// location once per update call and is not scaled by elapsed time.
        /// </summary>
        public class EmittingVelocity
        {
            public Vector2 SampleStart;

            public Vector2 SampleEnd;

            /// <summary>
            /// Optional per-axis Interpolation objects; they may be null, and clone copies them
            /// only when set.
            /// </summary>
            public Interpolation ChangeX;
            public Interpolation ChangeY;


            /// <summary>
            /// Zero velocity keeps particles where they spawn unless acceleration moves them, and
            /// because jitter scales with velocity, they also get no jitter.
            /// </summary>
            public EmittingVelocity()
            {
                SampleStart = Vector2.Zero;
                SampleEnd = Vector2.Zero;
            }

            public EmittingVelocity(Vector2 velocity)
            {
                SampleStart = velocity;
                SampleEnd = velocity;
            }

            public EmittingVelocity(Vector2 sampleStart, Vector2 sampleEnd)
            {
                SampleStart = sampleStart;
                SampleEnd = sampleEnd;
            }

            public EmittingVelocity(Vector2 velocity, Interpolation changeX, Interpolation changeY)
            {
                SampleStart = velocity;
                SampleEnd = velocity;
                ChangeX = changeX;
                ChangeY = changeY;
            }

            public EmittingVelocity(Vector2 sampleStart, Vector2 sampleEnd, Interpolation changeX, Interpolation changeY)
            {
                SampleStart = sampleStart;
                SampleEnd = sampleEnd;
                ChangeX = changeX;
                ChangeY = changeY;
            }


            /// <summary>
            /// Copies both vectors, clones each Interpolation that is set and leaves unset ones
            /// null.
            /// </summary>
            public EmittingVelocity clone()
            {
                return new EmittingVelocity(
                    new Vector2(SampleStart.X, SampleStart.Y), new Vector2(SampleEnd.X, SampleEnd.Y),
                    ChangeX != null ? ChangeX.clone() : null, ChangeY != null ? ChangeY.clone() : null);
            }
        }

        /// <summary>
        /// Acceleration range; the sample is added to the particle's velocity on each update before
        /// the velocity moves it. A start velocity of (0,-4) with acceleration (0,0.5) moves it by
        /// -3.5, then -3, then -2.5 on Y, before jitter.
        /// </summary>
        public class EmittingAcceleration
        {
            public Vector2 SampleStart;

            public Vector2 SampleEnd;

            public Interpolation ChangeX;
            public Interpolation ChangeY;


            public EmittingAcceleration()
            {
                SampleStart = Vector2.Zero;
                SampleEnd = Vector2.Zero;
            }

            public EmittingAcceleration(Vector2 acceleration)
            {
                SampleStart = acceleration;
                SampleEnd = acceleration;
            }

            public EmittingAcceleration(Vector2 sampleStart, Vector2 sampleEnd)
            {
                SampleStart = sampleStart;
                SampleEnd = sampleEnd;
            }

            public EmittingAcceleration(Vector2 acceleration, Interpolation changeX, Interpolation changeY)
            {
                SampleStart = acceleration;
                SampleEnd = acceleration;
                ChangeX = changeX;
                ChangeY = changeY;
            }

            public EmittingAcceleration(Vector2 sampleStart, Vector2 sampleEnd, Interpolation changeX, Interpolation changeY)
            {
                SampleStart = sampleStart;
                SampleEnd = sampleEnd;
                ChangeX = changeX;
                ChangeY = changeY;
            }


            public EmittingAcceleration clone()
            {
                return new EmittingAcceleration(
                    new Vector2(SampleStart.X, SampleStart.Y), new Vector2(SampleEnd.X, SampleEnd.Y),
                    ChangeX != null ? ChangeX.clone() : null, ChangeY != null ? ChangeY.clone() : null);
            }
        }

        /// <summary>
        /// Color range sampled once per particle and passed as the draw color; when fading is on,
        /// its alpha is replaced on each draw.
        /// </summary>
        public class EmittingColor
        {
            public Color SampleStart;

            public Color SampleEnd;

            /// <summary>
            /// One optional Interpolation per channel; any of them may be null.
            /// </summary>
            public Interpolation ChangeRed;
            public Interpolation ChangeGreen;
            public Interpolation ChangeBlue;
            public Interpolation ChangeAlpha;


            public EmittingColor()
            {
                SampleStart = Color.White;
                SampleEnd = Color.White;
            }

            public EmittingColor(Color color)
            {
                SampleStart = color;
                SampleEnd = color;
            }

            public EmittingColor(Color sampleStart, Color sampleEnd)
            {
                SampleStart = sampleStart;
                SampleEnd = sampleEnd;
            }

            public EmittingColor(Color color, Interpolation changeRed, Interpolation changeGreen, Interpolation changeBlue, Interpolation changeAlpha)
            {
                SampleStart = color;
                SampleEnd = color;
                ChangeRed = changeRed;
                ChangeGreen = changeGreen;
                ChangeBlue = changeBlue;
                ChangeAlpha = changeAlpha;
            }

            public EmittingColor(Color sampleStart, Color sampleEnd, Interpolation changeRed, Interpolation changeGreen, Interpolation changeBlue, Interpolation changeAlpha)
            {
                SampleStart = sampleStart;
                SampleEnd = sampleEnd;
                ChangeRed = changeRed;
                ChangeGreen = changeGreen;
                ChangeBlue = changeBlue;
                ChangeAlpha = changeAlpha;
            }


            /// <summary>
            /// Rebuilds both colors channel by channel and clones each of the four Interpolation
            /// objects that is set.
            /// </summary>
            public EmittingColor clone()
            {
                return new EmittingColor(
                    new Color(SampleStart.R, SampleStart.G, SampleStart.B, SampleStart.A), new Color(SampleEnd.R, SampleEnd.G, SampleEnd.B, SampleEnd.A),
                    ChangeRed != null ? ChangeRed.clone() : null, ChangeGreen != null ? ChangeGreen.clone() : null,
                    ChangeBlue != null ? ChangeBlue.clone() : null, ChangeAlpha != null ? ChangeAlpha.clone() : null);
            }
        }

        /// <summary>
        /// Scale settings. With ScaleEqual set, one factor is sampled from the X components of the
        /// two bounds and used on both axes; otherwise each axis is sampled between its own bounds.
        /// The float constructors and the single-Vector2 constructor set ScaleEqual, and the
        /// two-Vector2 constructors clear it.
        /// </summary>
        public class EmittingScale
        {
            public bool ScaleEqual;

            public Vector2 SampleStart;

            public Vector2 SampleEnd;

            /// <summary>
            /// Change belongs to the uniform case and ChangeX/ChangeY to the per-axis case; any of
            /// them may be null.
            /// </summary>
            public Interpolation Change;
            public Interpolation ChangeX;
            public Interpolation ChangeY;


            public EmittingScale()
            {
                ScaleEqual = true;
                SampleStart = Vector2.One;
                SampleEnd = Vector2.One;
            }

            public EmittingScale(float scale)
            {
                ScaleEqual = true;
                SampleStart = new Vector2(scale);
                SampleEnd = new Vector2(scale);
            }

            public EmittingScale(float sampleStart, float sampleEnd)
            {
                ScaleEqual = true;
                SampleStart = new Vector2(sampleStart);
                SampleEnd = new Vector2(sampleEnd);
            }

            public EmittingScale(float sampleStart, float sampleEnd, Interpolation change)
            {
                ScaleEqual = true;
                SampleStart = new Vector2(sampleStart);
                SampleEnd = new Vector2(sampleEnd);
                Change = change;
            }

            public EmittingScale(Vector2 scale)
            {
                ScaleEqual = true;
                SampleStart = new Vector2(scale.X, scale.Y);
                SampleEnd = new Vector2(scale.X, scale.Y);
            }

            public EmittingScale(Vector2 sampleStart, Vector2 sampleEnd)
            {
                ScaleEqual = false;
                SampleStart = sampleStart;
                SampleEnd = sampleEnd;
            }

            public EmittingScale(Vector2 sampleStart, Vector2 sampleEnd, Interpolation changeX, Interpolation changeY)
            {
                ScaleEqual = false;
                SampleStart = sampleStart;
                SampleEnd = sampleEnd;
                ChangeX = changeX;
                ChangeY = changeY;
            }


            /// <summary>
            /// The four-argument constructor clears ScaleEqual, so the flag and the uniform Change
            /// are copied afterwards to keep the copy in the same mode as the original.
            /// </summary>
            public EmittingScale clone()
            {
                EmittingScale copy = new EmittingScale(
                    new Vector2(SampleStart.X, SampleStart.Y), new Vector2(SampleEnd.X, SampleEnd.Y),
                    ChangeX != null ? ChangeX.clone() : null, ChangeY != null ? ChangeY.clone() : null);
                copy.ScaleEqual = ScaleEqual;
                copy.Change = Change != null ? Change.clone() : null;
                return copy;
            }
        }

        /// <summary>
        /// Rotation sampled once per particle; Particle.update never changes it afterwards.
        /// </summary>
        public class EmittingRotation
        {
            public float SampleStart;

            public float SampleEnd;

            public Interpolation Change;


            public EmittingRotation()
            {
                SampleStart = 0.0f;
                SampleEnd = 0.0f;
            }

            public EmittingRotation(float sampleStart, float sampleEnd)
            {
                SampleStart = sampleStart;
                SampleEnd = sampleEnd;
            }

            public EmittingRotation(float sampleStart, float sampleEnd, Interpolation change)
            {
                SampleStart = sampleStart;
                SampleEnd = sampleEnd;
                Change = change;
            }


            public EmittingRotation clone()
            {
                return new EmittingRotation(SampleStart, SampleEnd, Change != null ? Change.clone() : null);
            }
        }

        /// <summary>
        /// Offset range added to the emit location when a particle is created, so particles can
        /// spawn spread around the point instead of exactly on it.
        /// </summary>
        public class EmittingDisplacement
        {
            public Vector2 SampleStart;

            public Vector2 SampleEnd;


            public EmittingDisplacement()
            {
                SampleStart = Vector2.Zero;
                SampleEnd = Vector2.Zero;
            }

            public EmittingDisplacement(Vector2 sampleStart, Vector2 sampleEnd)
            {
                SampleStart = sampleStart;
                SampleEnd = sampleEnd;
            }


            public EmittingDisplacement clone()
            {
                return new EmittingDisplacement(new Vector2(SampleStart.X, SampleStart.Y), new Vector2(SampleEnd.X, SampleEnd.Y));
            }
        }

        /// <summary>
        /// Each sample method needs its own setting to be non-null, and clone needs all ten, or a
        /// NullReferenceException is thrown.
        /// </summary>
        public EmittingAmount Amount;
        public EmittingChance Chance;
        public EmittingTime Time;
        public EmittingLifespan Lifespan;
        public EmittingVelocity Velocity;
        public EmittingAcceleration Acceleration;
        public EmittingColor ParticleColor;
        public EmittingScale Scale;
        public EmittingRotation Rotation;
        public EmittingDisplacement Displacement;
        #endregion

        /// <summary>
        /// Leaves every setting null; only derived classes can call it.
        /// </summary>
        protected EmitterType()
        {
        }

        /// <summary>
        /// Same as the full constructor except that Chance defaults to 1.0, so every particle is
        /// emitted.
        /// </summary>
        public EmitterType(
                EmittingAmount amount, EmittingTime time,
                EmittingLifespan lifespan, EmittingVelocity velocity, EmittingAcceleration acceleration,
                EmittingColor color, EmittingScale scale, EmittingRotation rotation, EmittingDisplacement displacement)
        {
            Amount = amount;
            Chance = new EmittingChance();
            Time = time;
            Lifespan = lifespan;
            Velocity = velocity;
            Acceleration = acceleration;
            ParticleColor = color;
            Scale = scale;
            Rotation = rotation;
            Displacement = displacement;
        }

        public EmitterType(
                EmittingAmount amount, EmittingChance chance, EmittingTime time,
                EmittingLifespan lifespan, EmittingVelocity velocity, EmittingAcceleration acceleration,
                EmittingColor color, EmittingScale scale, EmittingRotation rotation, EmittingDisplacement displacement)
        {
            Amount = amount;
            Chance = chance;
            Time = time;
            Lifespan = lifespan;
            Velocity = velocity;
            Acceleration = acceleration;
            ParticleColor = color;
            Scale = scale;
            Rotation = rotation;
            Displacement = displacement;
        }


        /// <summary>
        /// Each sample method is called once per new particle from Particle's constructor, so the
        /// particle keeps these values for its whole life; only velocity changes later, through
        /// acceleration.
        /// </summary>
        public int sampleLifespan()
        {
            return Util.randomIntIn(Lifespan.SamplingStart, Lifespan.SamplingEnd);
        }

        public Vector2 sampleVelocity()
        {
            return Util.randomVector2In(Velocity.SampleStart, Velocity.SampleEnd);
        }

        public Vector2 sampleAcceleration()
        {
            return Util.randomVector2In(Acceleration.SampleStart, Acceleration.SampleEnd);
        }

        public Color sampleColor()
        {
            return Util.randomColorIn(ParticleColor.SampleStart, ParticleColor.SampleEnd);
        }

        /// <summary>
        /// Uniform mode reads only the X bounds: SampleStart (1,5) and SampleEnd (2,9) give a
        /// factor between 1 and 2 on both axes, and the Y values 5 and 9 are not used.
        /// </summary>
        public Vector2 sampleScale()
        {
            if (Scale.ScaleEqual)
            {
                float scale = Util.randomFloatIn(Scale.SampleStart.X, Scale.SampleEnd.X);
                return new Vector2(scale);
            }
            else
            {
                return Util.randomVector2In(Scale.SampleStart, Scale.SampleEnd);
            }
        }

        public float sampleRotation()
        {
            return Util.randomFloatIn(Rotation.SampleStart, Rotation.SampleEnd);
        }

        public Vector2 sampleDisplacement()
        {
            return Util.randomVector2In(Displacement.SampleStart, Displacement.SampleEnd);
        }


        /// <summary>
        /// Deep copy built from each setting's own clone; throws if any setting is null.
        /// </summary>
        public EmitterType clone()
        {
            return new EmitterType(
                Amount.clone(), Chance.clone(), Time.clone(),
                Lifespan.clone(), Velocity.clone(), Acceleration.clone(),
                ParticleColor.clone(), Scale.clone(), Rotation.clone(), Displacement.clone());
        }
    }
}
