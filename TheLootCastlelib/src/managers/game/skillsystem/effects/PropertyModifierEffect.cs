/*
 * Changes a holder's stat for a time. Waking records _modification as the added amount and
 * registers it as a property bonus. Sleeping removes that recorded amount and sets it back to
 * zero. The bool passed to the holder is true for Static and false for a percentage bonus. apply
 * performs the same arithmetic on a given value without touching the holder.
 */
using LORDELOR.agent;
using LORDELOR.managers.draw.particle;
using Microsoft.Xna.Framework;
using TheLootCastle.lib.agent.map;

namespace TheLootCastle.lib.managers.game.skillsystem.effects
{
    public class PropertyModifierEffect : EffectInstance
    {
        private Property.PropertyName _propertyName;
        private float _modification;
        /// <summary>
        /// The amount currently applied. It is kept apart from _modification so that removal takes
        /// back exactly what was added, and it is 0 while the effect sleeps.
        /// </summary>
        private float _addedModification;
        private Percentage _isPercentage;

        public Property.PropertyName PropertyName { get { return _propertyName; } }
        public float Modification { get { return _modification; } }
        public Percentage IsPercentage { get { return _isPercentage; } }

        public PropertyModifierEffect(InfoDescriptor infoDescriptor, SpecialInfoDescriptor specialInfoDescriptor, ParticleDescriptor particleDescriptor, Property.PropertyName propertyName, float modification, Percentage isPercentage)
            : base(typeof(PropertyModifierEffect).ToString(), infoDescriptor, specialInfoDescriptor, particleDescriptor)
        {
            init(propertyName, modification, isPercentage);
        }

        private void init(Property.PropertyName propertyName, float modification, Percentage isPercentage)
        {
            this._propertyName = propertyName;
            this._modification = modification;
            this._isPercentage = isPercentage;
        }

        public override void doSleep(GameTime gameTime)
        {
            base.doSleep(gameTime);

            // Removing 0 happens only when doSleep is called before any wake.
            _holderLogical.removePropertyBonus(this._propertyName, this._addedModification, this._isPercentage == Percentage.Static ? true : false);
            this._addedModification = 0;
        }
        public override void doWakeUp(GameTime gameTime)
        {
            base.doWakeUp(gameTime);

            _addedModification = _modification;
            _holderLogical.addPropertyBonus(this._propertyName, _addedModification, this._isPercentage == Percentage.Static ? true : false);
        }

        public override EffectInstance doClone()
        {
            return new PropertyModifierEffect(_infoDescriptor, _specialInfoDescriptor, _particleDescriptor, _propertyName, _modification, _isPercentage);
        }

        /// <summary>
        /// Static adds _modification; otherwise it scales the value, so 0.2 on 10 gives 12.
        /// </summary>
        public float apply(float value)
        {
            if(_isPercentage == Percentage.Static)
            {
                return value + _modification;
            }
            else
            {
                return value + (value * _modification);
            }
        }
    }
}
