/*
 * A single sprite particle. On creation it offsets its spawn point and samples its motion, look
 * and lifespan from an EmitterType. Each update adds acceleration to velocity, moves by velocity
 * plus random jitter and counts its life down by elapsed milliseconds. draw can fade alpha by
 * remaining life, then hands the sprite to the draw manager at the rounded location.
 * ParticleEmitter keeps lists of these and also derives from this class.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using LORDELOR.common;
using LORDELOR.managers;


namespace LORDELOR.managers.draw.particle
{
    public class Particle
    {
        protected ParticleType particleType;
        protected EmitterType holder;

        protected Vector2 location;
        protected Vector2 velocity;
        protected Vector2 acceleration;
        protected Color color;
        protected Vector2 scale;
        protected float rotation;

        protected bool transparencyByLifespan;
        protected int layer;

        /// <summary>
        /// lifespan is the sampled total and lifeLeft the remaining milliseconds; IsAlive turns
        /// false once lifeLeft reaches 0.
        /// </summary>
        protected int lifespan;
        protected int lifeLeft;

        /// <summary>
        /// For a random draw r between 0 and 1, each axis gets r*0.3*v minus 0.15*v, which is
        /// between -15% and +15% of that axis's velocity; a velocity of 2 gives an offset between
        /// -0.3 and 0.3. The jitter moves the location only and is never stored in velocity.
        /// </summary>
        private static double jitterFactor = 0.3;      //adds some natural looking disturbance to the velocity
        private static double jitterFactorHalf = jitterFactor / 2;


        public bool IsAlive
        {
            get { return lifeLeft > 0; }
        }


        protected Vector2 roundedLocation
        {
            get { return Util.roundVector2(location); }
        }


        /// <summary>
        /// With no holder nothing is sampled, so lifeLeft stays 0 and the particle counts as dead
        /// at once.
        /// </summary>
        public Particle()
        {
            init(null, null, Vector2.Zero, -1);
        }

        public Particle(EmitterType holder)
        {
            init(null, holder, Vector2.Zero, -1);
        }

        public Particle(ParticleType particleType, EmitterType holder, Vector2 location, object layer)
        {
            init(particleType, holder, location, layer);
        }

        private void init(ParticleType particleType, EmitterType holder, Vector2 location, object layer)
        {
            this.particleType = particleType;
            this.holder = holder;
            this.location = location;
            // The layer is unboxed with (int), so it must hold an int or an int-backed enum;
            // anything else throws InvalidCastException.
            this.layer = (int)layer;

            if (holder != null)
            {
                // The sampled displacement is added to the given spawn location.
                this.location += holder.sampleDisplacement();
                lifespan = holder.sampleLifespan();
                velocity = holder.sampleVelocity();
                acceleration = holder.sampleAcceleration();
                color = holder.sampleColor();
                scale = holder.sampleScale();
                rotation = holder.sampleRotation();

                transparencyByLifespan = holder.Lifespan.TransparenceByLifespan;

                lifeLeft = lifespan;
            }
        }


        public virtual void update(GameTime gameTime)
        {
            //update velocity by acceleration
            velocity += acceleration;

            //add some jitter to velocity
            float jitterX = (float)((UtilRandom.Generator.NextDouble() * jitterFactor * velocity.X) - (jitterFactorHalf * velocity.X));
            float jitterY = (float)((UtilRandom.Generator.NextDouble() * jitterFactor * velocity.Y) - (jitterFactorHalf * velocity.Y));

            location += velocity + new Vector2(jitterX, jitterY);

            // A lifespan of 0 or less is never counted down; such a particle is already dead,
            // because lifeLeft starts equal to it.
            if (lifespan > 0)
            {
                lifeLeft -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                lifeLeft = Math.Max(0, lifeLeft);
            }
        }

        public virtual void draw()
        {
            if (particleType != null)
            {
                if (transparencyByLifespan)
                {
                    if (lifespan > 0)
                    {
                        // Alpha is the fraction of life left times 255, rounded down: 400 of 1000
                        // ms left gives 102. The sampled alpha is overwritten, so the fade always
                        // starts from fully opaque.
                        color = new Color(color.R, color.G, color.B, (int)Math.Floor((lifeLeft / (float)lifespan) * 255));
                    }
                }

                Manager2D.DrawManager.drawSpriteExt(
                    Manager2D.DrawManager.Textures.get(particleType.TextureId), roundedLocation,
                    particleType.Source, color, rotation, particleType.Origin, scale, SpriteEffects.None, 
                    layer);
            }
        }
    }
}
