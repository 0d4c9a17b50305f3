/*
 * One-shot player reward. When woken, it adds money, experience or skill points to the current
 * game state, then kills itself.
 */
using System;
using LORDELOR.managers.draw.particle;
using Microsoft.Xna.Framework;

namespace TheLootCastle.lib.managers.game.skillsystem.effects
{
    public class PlayerBonusEffect : EffectInstance
    {
        public enum PlayerBonusType { Money, Experience, Skillpoints }


        private int _value; // could be money, experience or skillpoints

        private PlayerBonusType _bonusType;

        public PlayerBonusEffect(InfoDescriptor infoDescriptor, SpecialInfoDescriptor specialInfoDescriptor, PlayerBonusType bonusType, float value)
            : base(typeof(PlayerBonusEffect).ToString(), infoDescriptor, specialInfoDescriptor)
        {
            this._bonusType = bonusType;
            // Math.Round rounds halves to even by default, so 2.5 becomes 2 and 3.5 becomes 4.
            this._value = (int)Math.Round(value);
        }

        public override void doWakeUp(GameTime gameTime)
        {
            base.doWakeUp(gameTime);

            if (_bonusType == PlayerBonusType.Money)
            {
                Manager.GameStateManager.CurrentGameState.modifyMoney(_value);
            }
            else if (_bonusType == PlayerBonusType.Experience)
            {
                Manager.GameStateManager.CurrentGameState.modifyExperience(_value);
            }
            else if (_bonusType == PlayerBonusType.Skillpoints)
            {
                Manager.GameStateManager.CurrentGameState.modifySkillPoints(_value);
            }

            // Ends the effect immediately, so the reward is given once.
            kill(gameTime);
        }

        public override EffectInstance doClone()
        {
            // The stored int is passed back as a float and comes through the rounding unchanged.
            return new PlayerBonusEffect(this._infoDescriptor, this._specialInfoDescriptor, this._bonusType, this._value);
        }
    }
}
