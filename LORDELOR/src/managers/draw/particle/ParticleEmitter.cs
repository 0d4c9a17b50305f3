/*
 * A particle source that owns a list of live particles, creates them on demand through the emit
 * methods or on a timer after startEmitting, and updates and draws them. Timed emission adds
 * elapsed milliseconds to a counter and fires one tick per TimeBetweenTicks. Each tick emits
 * EmitsPerCall particles at the main location and at every extra location, until the tick total or
 * the duration set in EmitterType runs out. It derives from Particle to reuse location, layer and
 * particleType; its own velocity and acceleration stay at the zero the base constructor leaves, so
 * the base update does not move it. ParticleHandler holds emitters and drives their update and
 * draw.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

using LORDELOR.common;


namespace LORDELOR.managers.draw.particle
{
    public class ParticleEmitter : Particle
    {
        #region "attributes"

        public bool Visible;
        public bool Paused;

        private ParticleHandler handler;

        public EmitterType EmitterType;
        private List<Particle> particles;
        private Vector2[] additionalEmittingLocations;

        /// <summary>
        /// emitsLeft counts the remaining timed ticks, emitCounter the milliseconds since the last
        /// tick, and emitOverTimeCounter the milliseconds since timed emission began; reset sets
        /// all three.
        /// </summary>
        private bool emittingOverTime;
        private int emitsLeft;
        private int emitCounter;
        private int emitOverTimeCounter;

        #endregion

        public ParticleEmitter(ParticleType particleType, EmitterType emitterType)
        {
            // Layer 0 is used when none is given; it replaces the -1 set by the base Particle
            // constructor.
            init(particleType, emitterType, 0);
        }

        public ParticleEmitter(ParticleType particleType, EmitterType emitterType, object layer)
        {
            init(particleType, emitterType, layer);
        }

        private void init(ParticleType particleType, EmitterType emitterType, object layer)
        {
            this.particleType = particleType;
            EmitterType = emitterType;
            particles = new List<Particle>();

            emittingOverTime = false;
            emitsLeft = 0;
            emitCounter = 0;
            emitOverTimeCounter = 0;

            this.layer = (int)layer;

            additionalEmittingLocations = null;

            Paused = false;
            Visible = true;
        }


        /// <summary>
        /// Stores the owning handler; ParticleHandler's constructor calls this for each emitter it
        /// is given.
        /// </summary>
        public void initialize(ParticleHandler handler)
        {
            this.handler = handler;
        }


        /// <summary>
        /// reset runs first, so live particles and extra locations are cleared and the counters
        /// restart before timed emission is switched on.
        /// </summary>
        public void startEmitting(Vector2 location)
        {
            reset();
            this.location = location;
            emittingOverTime = true;
        }

        /// <summary>
        /// The first location becomes the emitter's own location and the rest are copied into the
        /// extra list; the array must hold at least one location or indexing it throws.
        /// </summary>
        public void startEmitting(Vector2[] locations)
        {
            reset();
            if (locations.Length > 1)
            {
                Vector2[] additionalLocations = new Vector2[locations.Length - 1];
                for (int i = 1; i < locations.Length; i++)
                {
                    additionalLocations[i - 1] = locations[i];
                }
                additionalEmittingLocations = additionalLocations;
            }
            location = locations[0];
            emittingOverTime = true;
        }


        /// <summary>
        /// Only changes where later emissions start; live particles keep their own positions.
        /// </summary>
        public void moveTo(Vector2 location)
        {
            this.location = location;
        }


        public void emit()
        {
            emitAt(location, layer);
        }

        public void emit(object layer)
        {
            emitAt(location, layer);
        }

        public void emitAt(Vector2 location)
        {
            emit(location, EmitterType.Amount.EmitsPerCall, layer);
        }

        public void emitAt(Vector2 location, object layer)
        {
            emit(location, EmitterType.Amount.EmitsPerCall, layer);
        }

        public void emitAmount(int count)
        {
            emit(location, count, layer);
        }

        public void emitAmount(int count, object layer)
        {
            emit(location, count, layer);
        }

        public void emitAmountAt(Vector2 location, int count)
        {
            emit(location, count, layer);
        }

        /// <summary>
        /// Each of the count particles is rolled on its own against Chance, and all of them sample
        /// from the shared EmitterType as they are built.
        /// </summary>
        public void emit(Vector2 location, int count, object layer)
        {
            for (int i = 0; i < count; i++)
            {
                if (EmitterType.Chance.Chance == 1.0f || rollOnEmittingChance())
                {
                    particles.Add(new Particle(particleType, EmitterType, location, (int)layer));
                }
            }
        }

        /// <summary>
        /// Passes when a random float between 0 and 1 is at most Chance, so Chance 0.3 keeps
        /// roughly three particles in ten.
        /// </summary>
        private bool rollOnEmittingChance()
        {
            return Util.randomFloatIn(0.0f, 1.0f) <= EmitterType.Chance.Chance;
        }


        /// <summary>
        /// Also called by startEmitting. emitCounter starts at a full TimeBetweenTicks, so the
        /// first update after startEmitting fires a tick right away. Also drops every live
        /// particle.
        /// </summary>
        public void reset()
        {
            emittingOverTime = false;
            emitsLeft = EmitterType.Amount.TotalEmitsOverTime;
            emitCounter = EmitterType.Time.TimeBetweenTicks;
            emitOverTimeCounter = 0;
            additionalEmittingLocations = null;
            particles.Clear();
        }


        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            //emit at location
            if (emittingOverTime)
            {
                // With TimeBetweenTicks 100 and a 250 ms frame right after reset, the counter goes
                // from 100 to 350, the loop below fires three ticks, and 50 ms carry over to the
                // next frame.
                emitCounter += (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                if (EmitterType.Time.ActiveEmitsOverTimeDuration)
                {
                    emitOverTimeCounter += (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                }

                // reset emitting reached the Total or the duration set
                if ((EmitterType.Time.ActiveEmitsOverTimeDuration && emitOverTimeCounter >= EmitterType.Time.EmitsOverTimeDuration) ||
                    (EmitterType.Amount.ActiveTotalEmitsOverTime && emitsLeft <= 0))
                {
                    // The stop check runs before this frame's ticks, so the frame that crosses the
                    // duration emits nothing.
                    emittingOverTime = false;
                }
                else
                {
                    // Loops so that a long frame catches up on every tick it spans instead of
                    // emitting once.
                    while (emitCounter >= EmitterType.Time.TimeBetweenTicks)
                    {
                        emitCounter -= EmitterType.Time.TimeBetweenTicks;

                        //emit at the emitter loc...
                        emitAt(location);
                        //... and at the other locations
                        if (additionalEmittingLocations != null)
                        {
                            foreach (Vector2 additionalLocation in additionalEmittingLocations)
                            {
                                emitAt(additionalLocation);
                            }
                        }

                        // The total counts ticks, not particles, and the break ends the catch-up
                        // loop as soon as the total runs out.
                        if (EmitterType.Amount.ActiveTotalEmitsOverTime)
                        {
                            emitsLeft--;
                            if (emitsLeft <= 0)
                            {
                                emittingOverTime = false;
                                break;
                            }
                        }
                    }
                }
            }


            //update all particles and remove dead ones
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                // Walks backwards so that RemoveAt does not shift items not yet visited. A
                // particle that dies during an update is removed only on the following update.
                if (particles.ElementAt(i).IsAlive)
                {
                    particles.ElementAt(i).update(gameTime);
                }
                else
                {
                    particles.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Draws only the particles, not the emitter itself; Visible hides them while update keeps
        /// running them.
        /// </summary>
        public virtual void draw(GameTime gameTime)
        {
            if (Visible)
            {
                //draw particles
                foreach (Particle particle in particles)
                {
                    particle.draw();
                }
            }
        }

        /// <summary>
        /// The copy gets cloned particle and emitter types and the same layer, but no particles,
        /// location, handler or running emission.
        /// </summary>
        public ParticleEmitter clone()
        {
            return new ParticleEmitter(particleType.clone(), EmitterType.clone(), layer);
        }
    }
}
