/*
 * Skeleton logic, where the movable part chooses the target knight. Each update mirrors the
 * movable part's Fighting state into the fight component and copies its target. It drops the
 * target when that knight is dead or in another room, and turns toward the target on the frame
 * fighting starts.
 */
using Microsoft.Xna.Framework;
using TheLootCastle.lib.managers;
using TheLootCastle.lib.managers.map;

namespace TheLootCastle.lib.agent.map
{
    /// <summary>
    /// This is the class for logical part of the skeleton(s).
    /// </summary>
    public class LogicalSkeleton : LogicalUnit
    {
        private RoomManager roomManager;

        /// <summary>
        /// Returns targets attacker count.
        /// </summary>
        public int TargetsAttackerCount
        {
            // Treats the target as a knight and reads its attacker count; it is 0 when there is no
            // target.
            get { return (Target == null ? 0 : ((LogicalKnight)Target.LogicalPart).AttackerCount); }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public LogicalSkeleton(bool isKing, RoomManager roomManager)
            : base(Manager.GameStateManager.GameParams.SkeletonBasicProperties, BasicUnitType.Skeleton, roomManager.RoomId)
        {
            this.isBoss = isKing;
            this.roomManager = roomManager;
        }

        /// <summary>
        /// Updates.
        /// </summary>
        public override void update(GameTime gameTime)
        {
            // update components and counters
            base.update(gameTime);

            bool wasFighting = fight.IsFighting;
            fight.IsFighting = ((MovableSkeleton)(this.Parent.MovablePart)).CurrentState == MovableSkeleton.State.Fighting;
            bool isStartFighting = (!wasFighting && fight.IsFighting);

            // The target is copied from the movable part on every update, so any target set
            // elsewhere lasts only until the next frame.
            fight.Target = ((MovableSkeleton)(this.Parent.MovablePart)).TargetKnight;
            // stop fight when not alive or is not in the same room
            if (fight.Target != null && (!((LogicalUnit)fight.Target.LogicalPart).IsAlive || this.CurrentRoomId != ((LogicalUnit)fight.Target.LogicalPart).CurrentRoomId))
            {
                // Clearing isStartFighting here stops the turn below, and resetTargetKnight keeps
                // the dropped target from being copied back next frame.
                isStartFighting = false;
                fight.IsFighting = false;
                ((MovableSkeleton)(this.Parent.MovablePart)).resetTargetKnight();
                fight.Target = null;
            }

            if (isStartFighting && fight.Target != null && ((LogicalUnit)fight.Target.LogicalPart).IsAlive)
            {
                ((VisualUnit)(this.Parent.VisualPart)).turnToEnemy(fight.Target.BodilyPart.Position.X < this.Parent.BodilyPart.Position.X);
            }
        }
    }
}
