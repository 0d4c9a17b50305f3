/*
 * Holds a fixed set of particle emitters addressed by integer id. It forwards update to every
 * emitter that is not paused and draw to all of them, and lets callers pause or reset one emitter
 * or all. The constructor puts each emitter in the slot named by its Index and hands it a
 * reference back to this handler.
 */
using Microsoft.Xna.Framework;

using LORDELOR.common;


namespace LORDELOR.managers.draw.particle
{
    public class ParticleHandler
    {
        /// <summary>
        /// Pairs an emitter with the slot it should take; the index is unboxed with (int), so an
        /// int or an int-backed enum works.
        /// </summary>
        public class IdParticleEmitter
        {
            public int Index;
            public ParticleEmitter Emitter;


            public IdParticleEmitter(object index, ParticleEmitter emitter)
            {
                Index = (int)index;
                Emitter = emitter;
            }
        }


        protected ParticleEmitter[] emitters;


        /// <summary>
        /// Indices must be distinct and run from 0 to count-1: one out of range throws, and a
        /// repeated one leaves another slot null, which the loops over emitters would then hit.
        /// </summary>
        public ParticleHandler(params IdParticleEmitter[] emitters)
        {
            this.emitters = new ParticleEmitter[emitters.Length];
            for (int i = 0; i < emitters.Length; i++)
            {
                this.emitters[emitters[i].Index] = emitters[i].Emitter;
                this.emitters[emitters[i].Index].initialize(this);
            }
        }


        /// <summary>
        /// Replaces the array as is; unlike the constructor, it does not call initialize on the
        /// emitters.
        /// </summary>
        public void setupEmitters(ParticleEmitter[] emitters)
        {
            this.emitters = emitters;
        }


        public ParticleEmitter getEmitter(object emitterId)
        {
            return emitters[(int)emitterId];
        }


        public void pauseEmitter(object emitterId, bool paused)
        {
            getEmitter(emitterId).Paused = paused;
        }

        public void pauseAllEmitters(bool paused)
        {
            foreach (ParticleEmitter emitter in emitters)
            {
                emitter.Paused = paused;
            }
        }


        public void reset()
        {
            foreach (ParticleEmitter emitter in emitters)
            {
                emitter.reset();
            }
        }


        public virtual void update(GameTime gameTime)
        {
            if (emitters != null)
            {
                foreach (ParticleEmitter emitter in emitters)
                {
                    // Paused only skips update; draw below still draws a paused emitter's
                    // particles, frozen in place.
                    if (!emitter.Paused)
                    {
                        emitter.update(gameTime);
                    }
                }
            }
        }

        public virtual void draw(GameTime gameTime)
        {
            if (emitters != null)
            {
                foreach (ParticleEmitter emitter in emitters)
                {
                    emitter.draw(gameTime);
                }
            }
        }
    }
}
