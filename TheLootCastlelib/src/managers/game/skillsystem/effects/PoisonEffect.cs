/*
 * Damages the holder at a fixed interval, with a chance on each tick, while the effect is active.
 * Elapsed milliseconds build up in _counter, and each full interval rolls once against _chance. A
 * successful roll hurts the holder by a flat amount, by a fraction of current health or by a
 * fraction of the Health property value. The base class handles the particles and the duration.
 */
using LORDELOR.agent;
using LORDELOR.common;
using LORDELOR.managers.draw.particle;
using Microsoft.Xna.Framework;
using TheLootCastle.lib.agent.map;

namespace TheLootCastle.lib.managers.game.skillsystem.effects
{
    public class PoisonEffect : EffectInstance
    {
        public enum DamageType { Normal, PercOfCurrentHealth, PercOfBaseHealth }

        private int _interval;
        private float _chance;
        private float _damage;
        private DamageType _damageType;

        /// <summary>
        /// Milliseconds since the last tick. It keeps its value across sleep, and clones start
        /// again at 0.
        /// </summary>
        private int _counter;

        public PoisonEffect(InfoDescriptor infoDescriptor, SpecialInfoDescriptor specialInfoDescriptor, ParticleDescriptor particleDescriptor, int interval, float chance, float damage, DamageType damageType)
            : base(typeof(PoisonEffect).ToString(), infoDescriptor, specialInfoDescriptor, particleDescriptor)
        {
            this._interval = interval;
            this._chance = chance;
            this._damage = damage;
            this._damageType = damageType;

            _counter = 0;
        }

        protected override void doUpdate(GameTime gameTime)
        {
            base.doUpdate(gameTime);

            if(Active)
            {
                int elapsedTime = (int) gameTime.ElapsedGameTime.TotalMilliseconds;

                _counter += elapsedTime;

                // A long frame can run several ticks. Example: interval 500, counter 480 and a
                // 1040 ms frame give 1520, so three ticks run and 20 remains.
                while(_counter >= _interval)
                {
                    _counter -= _interval;

                    // NextDouble returns a value in [0, 1), so a chance of 1 always hits.
                    if(UtilRandom.Generator.NextDouble() <= _chance)
                    {
                        switch(_damageType)
                        {
                            case DamageType.Normal:
                                _holderLogical.hurt(_damage);
                                break;

                            case DamageType.PercOfCurrentHealth:
                                // Example: 0.1 at current health 50 hurts by 5.
                                _holderLogical.hurt(_damage * (_holderLogical.Health));
                                break;

                            case DamageType.PercOfBaseHealth:
                                _holderLogical.hurt(_damage * (_holderLogical.getPropertyValue(Property.PropertyName.Health)));
                                break;
                        }
                    }
                }
            }
        }

        public override EffectInstance doClone()
        {
            // The particle descriptor may be null, and the base constructor then builds no
            // emitter.
            return new PoisonEffect(this._infoDescriptor, this._specialInfoDescriptor, this._particleDescriptor, this._interval, this._chance, this._damage, this._damageType);
        }
    }
}
