/*
 * Extends the shared unit model for knights with a list of skeletons attacking them. Each update
 * drops dead attackers and mirrors the movable part's Fighting state into the fight component.
 * When the knight is attacked and WantsToFight, the current fight is ended and a target is chosen
 * again: the skeleton king in the throne room while it lives, otherwise an attacker in range.
 * Fighting restarts if that target is valid. With no attackers, any fight is ended. On the frame
 * fighting starts, the knight turns toward its target. Other code registers and removes attackers
 * through assignAttacker and unassignAttacker.
 */
using System.Collections.Generic;
using LORDELOR.agent;
using Microsoft.Xna.Framework;
using TheLootCastle.lib.managers;
using LORDELOR.common;

namespace TheLootCastle.lib.agent.map
{
    /// <summary>
    /// This is the class for logical part of the knight(s).
    /// </summary>
    public class LogicalKnight : LogicalUnit
    {
        /// <summary>
        /// Holds no duplicates and only attackers that were alive when assigned; update removes
        /// those that have died since.
        /// </summary>
        private List<Agent> attackers; // knight(s) attacker(s)

        /// <summary>
        /// Returns attacker count.
        /// </summary>
        public int AttackerCount { get { return this.attackers.Count; } }

        /// <summary>
        /// Returns whether wants to fight.
        /// </summary>
        public bool WantsToFight
        {
            get
            {
                // The throne room alone is enough. Otherwise the knight must be attacked, alive
                // and below the binding share of its maximum health: with Health 200 and
                // BindingThreshold 0.5, it fights back below 100.
                return
                    // is on throne
                    (((MovableKnight)(this.Parent.MovablePart)).IsInThroneRoom)

                    // OR he is attacked and not dead and hp is lower than certain point
                    || (this.AttackerCount > 0 && this.IsAlive && Health < getPropertyValue(Property.PropertyName.Health) * getPropertyValue(Property.PropertyName.BindingThreshold));
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public LogicalKnight(bool isBoss, float[] basicProperties)
            : base(basicProperties, BasicUnitType.Knight, -1)
        {
            // Knights pass room id -1 to the base class.
            this.isBoss = isBoss;
            this.attackers = new List<Agent>();
        }

        /// <summary>
        /// Updates.
        /// </summary>
        public override void update(GameTime gameTime)
        {
            // update components and counters
            base.update(gameTime);

            // is still alive?
            List<Agent> removeList = new List<Agent>();
            // Dead attackers are collected first and removed after the loop, because removing from
            // the list inside the foreach would throw.
            foreach (Agent attacker in this.attackers)
            {
                if (!((LogicalUnit)attacker.LogicalPart).IsAlive)
                {
                    removeList.Add(attacker);
                }
            }
            // remove after foreach to avoid exception
            foreach (Agent murder in removeList)
            {
                this.attackers.Remove(murder);
            }

            // fight?
            bool wasFighting = fight.IsFighting;
            // isStartFighting is worked out from the state read this frame, before endFight or
            // startFight below can change the movable part.
            fight.IsFighting = ((MovableKnight)(this.Parent.MovablePart)).CurrentState == MovableKnight.State.Fighting;
            bool isStartFighting = (!wasFighting && fight.IsFighting);

            // got attacked?
            if (this.AttackerCount > 0)
            {
                // While attacked and willing, the fight is ended and a target chosen again on
                // every update. If no new target is found, fight.Target keeps its old value, and
                // the range and alive checks decide whether fighting restarts.
                if (this.WantsToFight)
                {
                    // end fight
                    ((MovableKnight)(this.Parent.MovablePart)).endFight();

                    // king?
                    if (((MovableKnight)(this.Parent.MovablePart)).IsInThroneRoom && Manager.MapManager.SkeletonKingAlive)
                    {
                        this.setKingAsTarget();
                    }
                    // or just attacker?
                    else
                    {
                        // search nearest attacker to be target
                        this.setNearestAttackerAsTarget();
                    }

                    // has target?
                    if (fight.Target != null && fight.TargetIsInRange && fight.TargetIsAlive)
                    {
                        // start fight again
                        ((MovableKnight)(this.Parent.MovablePart)).startFight();
                    }
                }
            }
            else
            {
                // end fight
                if (fight.IsFighting)
                {
                    fight.IsFighting = false;
                    ((MovableKnight)(this.Parent.MovablePart)).endFight();
                }
            }

            // Turns only on the frame fighting begins, and faces left when the target lies to the
            // left.
            if (isStartFighting && fight.Target != null)
            {
                ((VisualUnit)(this.Parent.VisualPart)).turnToEnemy(fight.Target.BodilyPart.Position.X < this.Parent.BodilyPart.Position.X);
            }
        }

        /// <summary>
        /// Searches nearest attacker in attack range and sets it as a target.
        /// </summary>
        private void setNearestAttackerAsTarget()
        {
            // Takes the first living attacker in list order that is within AttackRange, not
            // necessarily the closest one, and leaves the target unchanged if none qualifies.
            foreach (Agent attacker in this.attackers)
            {
                Vector2 distance = attacker.BodilyPart.Position - this.Parent.BodilyPart.Position;
                if (distance.Length() <= this.getPropertyValue(Property.PropertyName.AttackRange) && ((LogicalUnit)this.Parent.LogicalPart).IsAlive && ((LogicalUnit)attacker.LogicalPart).IsAlive)
                {
                    // found => break
                    fight.Target = attacker;
                    break;
                }
            }
        }

        /// <summary>
        /// Searches skeleton king and sets him as a target.
        /// </summary>
        private void setKingAsTarget()
        {
            // Used only after SkeletonKingAlive has been checked by update; the king becomes the
            // target only when within AttackRange.
            Agent skeletonKing = Manager.MapManager.SkeletonKing;

            Vector2 distance = skeletonKing.BodilyPart.Position - this.Parent.BodilyPart.Position;
            if (distance.Length() <= this.getPropertyValue(Property.PropertyName.AttackRange) && ((LogicalUnit)this.Parent.LogicalPart).IsAlive && ((LogicalUnit)skeletonKing.LogicalPart).IsAlive)
            {
                // found
                fight.Target = skeletonKing;
            }
        }

        /// <summary>
        /// Assigns attacker.
        /// </summary>
        public void assignAttacker(Agent attacker)
        {
            // Duplicates are ignored, and nothing is added if either the knight or the attacker is
            // dead.
            if (!this.attackers.Contains(attacker) && ((LogicalUnit)this.Parent.LogicalPart).IsAlive && ((LogicalUnit)attacker.LogicalPart).IsAlive)
            {
                this.attackers.Add(attacker);
            }
        }

        /// <summary>
        /// Removes attacker.
        /// </summary>
        public void unassignAttacker(Agent attacker)
        {
            if (this.attackers.Contains(attacker))
            {
                this.attackers.Remove(attacker);
            }
        }
    }
}
