/*
 * Drives an attacking knight through a small state machine. It spawns, then walks from node to
 * node along the map path using the path manager's follower links. Once it is in the throne room
 * and within range of a living skeleton king, it walks straight to the king's position. Outside
 * code calls startFight and endFight to pause and resume walking. The knight walks through walls,
 * and a dead knight drops to State.None.
 */
using LORDELOR.agent;
using LORDELOR.agent.collision;
using LORDELOR.agent.movable;
using LORDELOR.agent.movable.escape;
using LORDELOR.common;
using Microsoft.Xna.Framework;
using TheLootCastle.lib.managers;

namespace TheLootCastle.lib.agent.map
{
    public class MovableKnight : MovableUnit
    {
        public enum State
        {
            Spawning,
            WalkingOnPath,
            Fighting,
            WalkingToKing,
            None
        }

        private Vector2 targetNode;
        /// <summary>
        /// This is a public field, so other code can set it directly; moveToTarget only moves the
        /// knight in Spawning, WalkingOnPath and WalkingToKing.
        /// </summary>
        public State CurrentState;
        private bool passedFirstNode;
        /// <summary>
        /// Nothing here resets this flag to false, so after a knight has once gone for the king,
        /// endFight always sends it back to WalkingToKing.
        /// </summary>
        private bool isInThroneRoom;

        public bool IsInThroneRoom
        {
            get { return isInThroneRoom; }
        }

        public MovableKnight(Vector2 target) : base(target)
        {
            // targetNode keeps the current path node, while target may be switched to the king's
            // position and then restored from targetNode on the next update.
            targetNode = target;
            pathNodeId = 0;
            targetPathNodeId = 0;
            CurrentState = State.Spawning;
            passedFirstNode = false;
            isInThroneRoom = false;
            ignoringWalls = true;
        }

        protected override void additionalUpdate(GameTime gameTime)
        {
            base.additionalUpdate(gameTime);
            if (((LogicalUnit)Parent.LogicalPart).IsAlive)
            {
                // Fighting and None skip all movement here.
                if (CurrentState == State.WalkingOnPath || CurrentState == State.WalkingToKing || CurrentState == State.Spawning)
                {
                    if (Manager.MapManager.isInThroneRoom(Parent) && Manager.MapManager.SkeletonKingAlive
                        && Fight.isInRange(Parent, Manager.MapManager.SkeletonKing))
                    {
                        this.isInThroneRoom = true;
                        this.CurrentState = State.WalkingToKing;
                        // The king's position is read again on every update, so the knight follows
                        // it if it changes.
                        target = Manager.MapManager.SkeletonKingPosition;
                        this.moveToTarget(false);
                    }
                    else
                    {
                        // When the king condition no longer holds, for example after the king
                        // dies, the path node becomes the target again.
                        target = targetNode;
                        this.moveAlongPath();
                    }
                }

                isMoving = CurrentState == State.Spawning
                           || CurrentState == State.WalkingOnPath || CurrentState == State.WalkingToKing;
            }
            else
            {
                this.CurrentState = State.None;
            }
        }

        public void startFight()
        {
            this.CurrentState = State.Fighting;
        }

        public void endFight()
        {
            if (this.isInThroneRoom)
            {
                this.CurrentState = State.WalkingToKing;
            }
            else
            {
                this.CurrentState = State.WalkingOnPath;
            }
        }

        /// <summary>
        /// Updates the next node to walk to
        /// </summary>
        private void moveAlongPath()
        {
            // A node counts as reached once it lies within one frame step. With a step of 4, a
            // knight 3 pixels from the node moves on to the next node in this frame.
            if ((this.Parent.BodilyPart.Position - target).Length() <= movingSpeed.CurrentStep)
            {
                // Reaching the first node ends Spawning.
                if (!passedFirstNode)
                {
                    passedFirstNode = true;
                    CurrentState = State.WalkingOnPath;
                }

                // A negative follower ID means the node has no follower; the knight keeps its
                // target and comes to rest on it.
                int nextNodeId = Manager.MapManager.PathManager.getFollower(targetNode);
                if (nextNodeId >= 0)
                {
                    targetNode = Manager.MapManager.PathManager.Nodes[nextNodeId];
                    // The old target becomes the last node stepped on, so the pair stays one path
                    // edge apart for skeletons that chase this knight.
                    pathNodeId = targetPathNodeId;
                    targetPathNodeId = nextNodeId;
                    target.X = targetNode.X;
                    target.Y = targetNode.Y;
                }
            }

            this.moveToTarget(CurrentState == State.Spawning);
        }

        protected override void moveToTarget(bool ignoreCollision)
        {
            if (CurrentState == State.WalkingOnPath || CurrentState == State.Spawning || CurrentState == State.WalkingToKing)
            {
                base.moveToTarget(ignoreCollision);
            }
        }
    }
}
