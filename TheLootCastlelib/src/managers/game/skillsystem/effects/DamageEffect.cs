/*
 * One-shot damage: when woken, it damages the holder once, credits the damage to Origin and then
 * kills itself, so its duration never runs down. Static deals _damage as given.
 * RelativeCurrentHealth deals a fraction of current Health, so 0.25 at health 80 deals 20. The
 * last case uses the holder's Health property value in the same way.
 */
using LORDELOR;
using LORDELOR.agent;
using LORDELOR.managers.draw.particle;
using Microsoft.Xna.Framework;
using TheLootCastle.lib.agent.map;

namespace TheLootCastle.lib.managers.game.skillsystem.effects
{
    public class DamageEffect : EffectInstance
    {
        public enum DamageType { Static, RelativeCurrentHealth, RelativeMaxHealth }

        /// <summary>
        /// An absolute amount for Static and a fraction for the two relative types.
        /// </summary>
        private float _damage;
        private DamageType _damageType;

        public DamageEffect(InfoDescriptor infoDescriptor, SpecialInfoDescriptor specialInfoDescriptor, float damage, DamageType damageType)
            : base(typeof(DamageEffect).ToString(), infoDescriptor, specialInfoDescriptor)
        {
            this._damage = damage;
            this._damageType = damageType;
        }

        public override void doWakeUp(GameTime gameTime)
        {
            base.doWakeUp(gameTime);

            if (_damageType == DamageType.Static)
            {
                _holderLogical.FightComponent.doDamage((LogicalUnit)Origin.LogicalPart, _damage, 0, false, true);
            }
            else if(_damageType == DamageType.RelativeCurrentHealth)
            {
                // No damage when the holder's health is already 0 or below.
                if (_holderLogical.Health > 0)
                {
                    _holderLogical.FightComponent.doDamage((LogicalUnit)Origin.LogicalPart, _damage * (_holderLogical.Health), 0, false, true);
                }
            }
            else
            {
                // This branch handles RelativeMaxHealth.
                if (_holderLogical.getPropertyValue(Property.PropertyName.Health) > 0)
                {
                    _holderLogical.FightComponent.doDamage((LogicalUnit)Origin.LogicalPart, _damage * (_holderLogical.getPropertyValue(Property.PropertyName.Health)), 0, false, true);
                }
            }

            // kill runs inside doWakeUp while _active is already true, so sleep and doKill both
            // run and the effect ends at once.
            kill(gameTime);
        }

        public override EffectInstance doClone()
        {
            return new DamageEffect(this._infoDescriptor, this._specialInfoDescriptor, this._damage, this._damageType);
        }
    }
}
