/*
 * Ties a stat boost to this effect's lifecycle by wrapping a PropertyModifierEffect. initialize
 * passes the holder to the wrapped modifier, and sleep and wake forward to the modifier's hooks,
 * which add and remove the bonus. The modifier is never initialized or woken itself; only its hook
 * methods are called. apply and PropertyName expose the modifier's arithmetic to callers that
 * compute a boosted value.
 */
using LORDELOR.managers.draw.particle;
using Microsoft.Xna.Framework;
using TheLootCastle.lib.agent.map;

namespace TheLootCastle.lib.managers.game.skillsystem.effects
{
    public class BoostPropertyEffect : EffectInstance
    {
        /// <summary>
        /// Owned by this effect; its Holder is taken from this effect in doInitialize.
        /// </summary>
        private PropertyModifierEffect _propertyModification;

        public BoostPropertyEffect(InfoDescriptor infoDescriptor, SpecialInfoDescriptor specialInfoDescriptor, PropertyModifierEffect propertyModification)
            : base(typeof(BoostPropertyEffect).ToString(), infoDescriptor, specialInfoDescriptor)
        {
            this._propertyModification = propertyModification;
        }

        public BoostPropertyEffect(InfoDescriptor infoDescriptor, SpecialInfoDescriptor specialInfoDescriptor, ParticleDescriptor particleDescriptor, PropertyModifierEffect propertyModification)
            : base(typeof(BoostPropertyEffect).ToString(), infoDescriptor, specialInfoDescriptor, particleDescriptor)
        {
            this._propertyModification = propertyModification;
        }

        public BoostPropertyEffect(InfoDescriptor infoDescriptor, SpecialInfoDescriptor specialInfoDescriptor, int particleEmitterId, EmitterType particleEmitterType, PropertyModifierEffect propertyModification)
            : base(typeof(BoostPropertyEffect).ToString(), infoDescriptor, specialInfoDescriptor, particleEmitterId, particleEmitterType)
        {
            this._propertyModification = propertyModification;
        }

        protected override void doInitialize()
        {
            base.doInitialize();

            // Runs before the wakeUp that initialize calls next, so the modifier's holder is set
            // before its doWakeUp reads it.
            _propertyModification.Holder = Holder;
        }

        public override void doSleep(GameTime gameTime)
        {
            base.doSleep(gameTime);

            // Calls the hook directly because the modifier's own sleep would do nothing, as the
            // modifier itself is never active.
            _propertyModification.doSleep(gameTime);
        }
        public override void doWakeUp(GameTime gameTime)
        {
            base.doWakeUp(gameTime);

            _propertyModification.doWakeUp(gameTime);
        }

        public override EffectInstance doClone()
        {
            // Each copy gets its own modifier, so holders and added amounts are not shared between
            // copies.
            PropertyModifierEffect propertyModificationClone = (PropertyModifierEffect)_propertyModification.clone();

            // Passes the emitter id and type again so the copy builds its own emitter.
            if (HasParticleDescriptor)
            {
                return new BoostPropertyEffect(_infoDescriptor, _specialInfoDescriptor, ParticleEmitterId, ParticleEmitterType, propertyModificationClone);
            }
            else
            {
                return new BoostPropertyEffect(_infoDescriptor, _specialInfoDescriptor, propertyModificationClone);
            }
        }

        public Property.PropertyName PropertyName { get { return _propertyModification.PropertyName; } }

        /// <summary>
        /// Example: a Static modifier of 5 turns 10 into 15; a percentage modifier of 0.2 turns 10
        /// into 12.
        /// </summary>
        public float apply(float value)
        {
            return _propertyModification.apply(value);
        }
    }
}
