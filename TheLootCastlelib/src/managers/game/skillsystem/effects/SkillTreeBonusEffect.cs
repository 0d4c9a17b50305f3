/*
 * Room bonus from the skill tree. wakeUpOnRoom registers the bonus type and value on that room of
 * the current game state, and killOnRoom unregisters the same pair. These paths never change the
 * lifecycle flags, and the base hooks they call are empty.
 */
using LORDELOR.managers.draw.particle;
using Microsoft.Xna.Framework;
using TheLootCastle.lib.agent.map;

namespace TheLootCastle.lib.managers.game.skillsystem.effects
{
    public class SkillTreeBonusEffect : EffectInstance
    {
        private RoomState.BonusType _bonusType;
        private float _value;

        public SkillTreeBonusEffect(InfoDescriptor infoDescriptor, SpecialInfoDescriptor specialInfoDescriptor, RoomState.BonusType bonusType, float value)
         : base(typeof(SkillTreeBonusEffect).ToString(), infoDescriptor, specialInfoDescriptor)
        {
            this._bonusType = bonusType;
            this._value = value;
        }

        protected override void doWakeUpOnRoom(GameTime gameTime, int roomId)
        {
            base.doWakeUp(gameTime);

            // The room index must be valid for the current state's Rooms.
            Manager.GameStateManager.CurrentGameState.Rooms[roomId].registerBonus(_bonusType, _value);
        }

        protected override void doKillOnRoom(GameTime gameTime, int roomId)
        {
            base.doKill(gameTime);

            // Passes the same type and value as registration so the two calls pair up.
            Manager.GameStateManager.CurrentGameState.Rooms[roomId].unregisterBonus(_bonusType, _value);
        }

        public override EffectInstance doClone()
        {
            return new SkillTreeBonusEffect(this._infoDescriptor, this._specialInfoDescriptor, this._bonusType, this._value);
        }
    }
}
