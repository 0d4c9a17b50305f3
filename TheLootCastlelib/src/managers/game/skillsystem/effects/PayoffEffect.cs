/*
 * Holds a second effect and fires it once when a trigger is met. On each active update the trigger
 * is tested against the holder; when it holds, the payoff effect is woken and killed, and this
 * effect then kills itself. The constructor detects triggers on the unit event Dies or
 * DiesCritical, and deaths are reported through notifyDeath. notifyDeath fires the payoff without
 * checking this effect's state and without killing it. The generation points and rank are only
 * stored and passed on to clones.
 */
using System;
using LORDELOR.managers.draw.particle;
using Microsoft.Xna.Framework;
using TheLootCastle.lib.agent.map;

namespace TheLootCastle.lib.managers.game.skillsystem.effects
{
    public class PayoffEffect : EffectInstance
    {
        private EffectInstance _payoffEffectInstance;

        private String _originalEffectDescription;
        private int _payoffGenerationPoints;
        private int _payoffRank;
        /// <summary>
        /// Shared by reference with clones, since doClone passes the same object.
        /// </summary>
        private TriggerEffect.Trigger _payoffTrigger;

        private bool _isDeathTrigger;
        private bool _deathTriggerIsCritical;

        public PayoffEffect(InfoDescriptor infoDescriptor, SpecialInfoDescriptor specialInfoDescriptor, EffectInstance payoffEffectInstance, int payoffGenerationPoints, int payoffRank, TriggerEffect.Trigger payoffTrigger)
            : base(typeof(PayoffEffect).ToString(), infoDescriptor, specialInfoDescriptor)
        {
            this._payoffEffectInstance = payoffEffectInstance;
            this._payoffGenerationPoints = payoffGenerationPoints;
            this._payoffRank = payoffRank;
            this._payoffTrigger = payoffTrigger;
            this._originalEffectDescription = infoDescriptor.EffectDescription;

            _isDeathTrigger = false;
            _deathTriggerIsCritical = false;

            // Compares type names as strings, so only exact UnitEventTrigger instances are checked
            // for death events, not subclasses.
            if (payoffTrigger.GetType().ToString() == typeof(TriggerEffect.UnitEventTrigger).ToString())
            {
                if (((TriggerEffect.UnitEventTrigger)payoffTrigger).EventName == UnitEvent.EventName.Dies)
                {
                    _isDeathTrigger = true;
                }
                else if (((TriggerEffect.UnitEventTrigger)payoffTrigger).EventName == UnitEvent.EventName.DiesCritical)
                {
                    _isDeathTrigger = true;
                    _deathTriggerIsCritical = true;
                }
            }
        }

        protected override void doUpdate(GameTime gameTime)
        {
            base.doUpdate(gameTime);

            if (_payoffTrigger.isTrue(_holderLogical))
            {
                payoff(gameTime);
                kill(gameTime);
            }
        }

        public override void notifyDeath(GameTime gameTime, bool critical)
        {
            // Dies fires on any death, and DiesCritical fires only when critical is true; for
            // example, a non-critical death does not fire a DiesCritical payoff.
            if ((_isDeathTrigger && !_deathTriggerIsCritical) || (_isDeathTrigger && _deathTriggerIsCritical && critical == true))
            {
                payoff(gameTime);
            }
        }

        private void payoff(GameTime gameTime)
        {
            // Because kill makes the payoff final, a later wakeUp on it does nothing, so the
            // payoff runs at most once even if both update and notifyDeath reach here.
            _payoffEffectInstance.wakeUp(gameTime);
            _payoffEffectInstance.kill(gameTime);
        }

        public override EffectInstance doClone()
        {
            // The payoff effect is copied through clone, but the trigger object is shared with the
            // copy.
            return new PayoffEffect(this._infoDescriptor, this._specialInfoDescriptor, _payoffEffectInstance.clone(), this._payoffGenerationPoints, this._payoffRank, _payoffTrigger);
        }
    }
}
