/*
 * Runs one unit's side of combat and is polled through update each frame. update advances attack
 * and block timers by elapsed milliseconds until they reach AttackSpeed and BlockingCooldown,
 * raises readiness and range events, and calls attack when IsFighting is set and the living Target
 * is in range. attack rolls the hit and the critical, then hands over to the target's own Fight
 * through block, which rolls the block and passes a damage factor on to doAttackDamage and
 * doDamage, ending in hurt or heal. Every step reports UnitEvents to both sides.
 */
using System;
using System.Linq;

using Microsoft.Xna.Framework;

using LORDELOR.agent;
using LORDELOR.common;

using TheLootCastle.lib.managers;

namespace TheLootCastle.lib.agent.map
{
    public class Fight
    {
        // The target of this unit
        public Agent Target;

        // Logical unit type of this agent
        private LogicalUnit logical;
        /// <summary>
        /// Casts Target's logical part, so this property and the ones built on it need a non-null
        /// Target.
        /// </summary>
        public LogicalUnit TargetLogical
        {
            get { return (LogicalUnit) Target.LogicalPart; }
        }

        // The fight mechanism of its target
        public Fight TargetFight
        {
            get { return TargetLogical.FightComponent; }
        }

        public bool IsFighting;
        /// <summary>
        /// Uses this unit's own AttackRange, because isInRange reads the range of its second
        /// argument.
        /// </summary>
        public bool TargetIsInRange
        {
            get { return isInRange(Target, logical.Parent); }
        }
        public bool TargetIsAlive
        {
            get { return TargetLogical.IsAlive; }
        }

        // Time variables
        private float attackSpeed
        {
            get { return logical.getPropertyValue(
                    Property.PropertyName.AttackSpeed); }
        }
        private float blockingCooldown
        {
            get { return logical.getPropertyValue(
                    Property.PropertyName.BlockingCooldown); }
        }
        /// <summary>
        /// Milliseconds accumulated toward the next attack or block. Both start at 0 and grow only
        /// while they are below their threshold.
        /// </summary>
        private int attackCounter;
        private int blockCounter;
        /// <summary>
        /// Range state from the previous update, used to raise IsInRangeNow only on the frame the
        /// target enters range.
        /// </summary>
        private bool targetWasInRange;

        // Special messages
        private int messageLockCounter;

        // -----------------------------------------------------
        // ------------------- INITIALIZATION ------------------
        // -----------------------------------------------------
        public Fight(LogicalUnit parent)
        {
            logical = parent;
            IsFighting = false;
            // reset leaves IsFighting and messageLockCounter untouched; the lock counter starts at
            // its default of 0.
            reset();
        }
        private void reset()
        {
            Target = null;
            attackCounter = 0;
            blockCounter = 0;
            targetWasInRange = false;
        }

        // -----------------------------------------------------
        // ---------------------- MECHANICS --------------------
        // -----------------------------------------------------
        // Basic Check
        private bool canAttack
        {
            get { return attackCounter >= attackSpeed; }
        }
        private bool canBlock
        {
            get { return blockCounter >= blockingCooldown; }
        }

        // Update an Agent Fight mechanism
        public void update(GameTime gameTime)
        {
            // Message handling
            if (messageLockCounter > 0)
            {
                // Counts down the lock set in block. It runs before the death checks below, so the
                // lock still expires after a death, and reaching 0 calls unlockFutureMessages(1)
                // to match the lockFutureMessages(1) in block.
                messageLockCounter -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                if (messageLockCounter <= 0)
                {
                    messageLockCounter = 0;
                    Manager.GuiManager.Messages.unlockFutureMessages(1);
                }
            }

            // Target following
            if ((Target != null && !TargetIsAlive) || !logical.IsAlive)
            {
                // A dead target or a dead unit ends the fight. Returning here also keeps both
                // timers from advancing this frame.
                Target = null;
                IsFighting = false;
                targetWasInRange = false;
                return;
            }

            // Attack check
            bool oldCanAttack = canAttack;
            bool oldCanBlock = canBlock;

            // The timers stop once they are ready, so the time carried over after an attack is at
            // most one frame: with AttackSpeed 1000, 990 + 33 = 1023 drops to 23.
            if (!canAttack)
            {
                attackCounter += (int)
                    gameTime.ElapsedGameTime.TotalMilliseconds;
            }

            if (!canBlock)
            {
                blockCounter += (int)
                    gameTime.ElapsedGameTime.TotalMilliseconds;
            }

            // Can Attack Event
            if (canAttack)
            {
                // CanAttack fires on every ready frame, and CanAttackNow only on the frame the
                // timer crosses, judged by the value taken before time was added.
                logical.notifyUnitEvent(
                    new UnitEvent(UnitEvent.EventName.CanAttack));
                if (!oldCanAttack)
                    logical.notifyUnitEvent(
                        new UnitEvent(UnitEvent.EventName.CanAttackNow));

                if (Target != null && TargetIsAlive && TargetIsInRange)
                {
                    // Is in Range Event
                    logical.notifyUnitEvent(
                        new UnitEvent(UnitEvent.EventName.IsInRange));
                    // targetWasInRange is refreshed even while on cooldown, so a target that
                    // entered range during a cooldown raises no IsInRangeNow when the timer
                    // becomes ready.
                    if (!targetWasInRange)
                        logical.notifyUnitEvent(
                            new UnitEvent(UnitEvent.EventName.IsInRangeNow));

                    // Try to attack
                    if (IsFighting)
                        attack();
                }
            }

            // Can Block Event
            if (canBlock)
            {
                logical.notifyUnitEvent(
                    new UnitEvent(UnitEvent.EventName.CanBlock));
                if (!oldCanBlock)
                    logical.notifyUnitEvent(
                        new UnitEvent(UnitEvent.EventName.CanBlockNow));
            }

            // Store result
            targetWasInRange = (Target != null && TargetIsAlive &&
                TargetIsInRange);
        }

        // Check if a target is in range
        public static bool isInRange(Agent a, Agent b)
        {
            // Straight-line distance against b's AttackRange, inclusive: with range 50, a distance
            // of exactly 50 counts as in range.
            return ((a.BodilyPart.Position - b.BodilyPart.Position).Length() <=
                ((LogicalUnit)b.LogicalPart).getPropertyValue(
                    Property.PropertyName.AttackRange)
            );
        }

        // -----------------------------------------------------
        // ------------------ ATTACKING/BLOCKING ---------------
        // -----------------------------------------------------
        // Attack the target (and chance for a Critical Hit)
        public void attack()
        {
            // Reset attack counter
            attackCounter -=
                (int)logical.getPropertyValue(
                    Property.PropertyName.AttackSpeed);

            // Signal an attack
            logical.notifyUnitEvent(
                new UnitEvent(UnitEvent.EventName.DoAttack));
            // attack needs a non-null Target, because TargetLogical and TargetFight cast it. The
            // counter is reduced by AttackSpeed rather than zeroed, which keeps the carried-over
            // milliseconds.
            TargetLogical.notifyUnitEvent(
                new UnitEvent(UnitEvent.EventName.GetAttack));

            // Hit chance
            if (UtilRandom.Generator.NextDouble() <=
                logical.getPropertyValue(Property.PropertyName.HitChance))
            {
                // NextDouble returns values in [0, 1), so a HitChance of 1 always hits and 0.8
                // hits about 80% of the time.
                logical.notifyUnitEvent(
                    new UnitEvent(UnitEvent.EventName.DoHit));
                TargetLogical.notifyUnitEvent(
                    new UnitEvent(UnitEvent.EventName.GetHit));

                // The critical is rolled here on the attacker's chance, but the outcome is settled
                // by the target's Fight, using its own block timer and BlockingChance.
                TargetFight.block(logical,
                    (UtilRandom.Generator.NextDouble() <=
                        logical.getPropertyValue(
                            Property.PropertyName.CriticalHitChance)));
            }
            else
            {
                logical.notifyUnitEvent(
                    new UnitEvent(UnitEvent.EventName.DoMiss));
                TargetLogical.notifyUnitEvent(
                    new UnitEvent(UnitEvent.EventName.GetMiss));
            }
        }

        // Defend itself from damage
        public void block(LogicalUnit attacker, bool isCritical)
        {
            // Boss is under attack!
            if (logical.IsBoss && logical.UnitType ==
                    LogicalUnit.BasicUnitType.Skeleton &&
                messageLockCounter <= 0)
            {
                // Shown only for a boss of type Skeleton while no lock is running. The 30 000 ms
                // lock keeps it from repeating on every blow until update releases it.
                Manager.GuiManager.Messages.showMessage(1,
                    "The King Is Under Attack!", 7000,
                    new Color(136, 37, 33), -100f);
                Manager.GuiManager.Messages.lockFutureMessages(1);
                messageLockCounter = 30 * 1000; // in ms
            }

            // Block only if we can
            if (canBlock)
            {
                // Reset block counter
                blockCounter -=
                    (int)logical.getPropertyValue(
                        Property.PropertyName.BlockingCooldown);

                // Signal a block
                logical.notifyUnitEvent(
                    new UnitEvent(UnitEvent.EventName.DoBlock));
                attacker.notifyUnitEvent(
                    new UnitEvent(UnitEvent.EventName.GetBlock));
                
                // Opportunity to Block
                if (UtilRandom.Generator.NextDouble() <=
                    logical.getPropertyValue(Property.PropertyName.BlockingChance))
                {
                    // Get prevented damage
                    float bonusDamage = attacker.getPropertyValue(
                        Property.PropertyName.Damage) *
                        (1 - logical.getPropertyValue(Property.PropertyName.BlockingDamage));

                    // Signal a blocking success
                    logical.notifyUnitEvent(
                        new UnitEvent(UnitEvent.EventName.DoBlockSuccessful,
                                        bonusDamage,
                                        attacker));
                    // With Damage 10 and BlockingDamage 0.3, bonusDamage is 10 * 0.7 = 7, and
                    // passing 0.3 to doAttackDamage also leaves 7 to deal.
                    attacker.notifyUnitEvent(
                        new UnitEvent(UnitEvent.EventName.GetBlockSuccessful,
                                        bonusDamage,
                                        logical));

                    doAttackDamage(attacker,
                        logical.getPropertyValue(Property.PropertyName.BlockingDamage),
                        isCritical);
                }
                else
                {
                    // Signal a blocking failure
                    logical.notifyUnitEvent(
                        new UnitEvent(UnitEvent.EventName.DoBlockFailed));
                    attacker.notifyUnitEvent(
                        new UnitEvent(UnitEvent.EventName.GetBlockFailed));

                    // A failed block still uses up the block timer but deals full damage, because
                    // a blocking value of 0 keeps the factor at 1.
                    doAttackDamage(attacker, 0, isCritical);
                }
            }
            else
            {
                logical.notifyUnitEvent(
                    new UnitEvent(UnitEvent.EventName.DoNoBlock));
                attacker.notifyUnitEvent(
                    new UnitEvent(UnitEvent.EventName.GetNoBlock));

                // Without a ready block timer no block is rolled, and the full damage is applied.
                doAttackDamage(attacker, 0, isCritical);
            }
        }

        // Take damage from the Target (considering blocking chance)
        public void doAttackDamage(LogicalUnit attacker,
                                    float blocking,
                                    bool isCritical)
        {
            // negativeIsHeal is false here, so attack damage of -1 or below raises the no-damage
            // events instead of healing.
            doDamage(attacker,
                attacker.getPropertyValue(Property.PropertyName.Damage) *
                (1 - blocking), blocking, isCritical, false);
        }

        // Generic method for dealing damage with event apropriated events
        public void doDamage(LogicalUnit origin, float damage,
            float blocking, bool isCritical, bool negativeIsHeal)
        {
            // Negative deals Healing
            if (damage <= -1)
            {
                // Damage of -1 or below heals by its absolute value only when negativeIsHeal is
                // set, so -5 heals 5. Otherwise it falls to the no-damage branch, as does anything
                // between -1 and 1, such as 0.5.
                if (negativeIsHeal)
                {
                    logical.heal(-damage);
                    return;
                }
            }

            // Positive deals Damage
            if (damage >= 1)
            {
                // Signal a Critical/Normal Hit
                if (isCritical)
                {
                    logical.notifyUnitEvent(
                        new UnitEvent(UnitEvent.EventName.GetHitCritical));
                    origin.notifyUnitEvent(
                        new UnitEvent(UnitEvent.EventName.DoHitCritical));

                    // Rounded up after scaling: 7 with a multiplier of 1.5 gives 10.5, dealt as
                    // 11. The hit events fire before scaling, and the damage events carry the
                    // final amount.
                    damage = (float) Math.Ceiling(
                        damage *
                        origin.getPropertyValue(Property.PropertyName.CriticalMultiplier));

                    // Signal that it deals Critical Damage!
                    logical.notifyUnitEvent(
                        new UnitEvent(UnitEvent.EventName.GetDamageCritical, damage, origin));
                    origin.notifyUnitEvent(
                        new UnitEvent(UnitEvent.EventName.DoDamageCritical, damage, logical));
                }
                else
                {
                    // A normal hit passes its damage to hurt unrounded, for example 7.5 after a
                    // partial block.
                    logical.notifyUnitEvent(
                        new UnitEvent(UnitEvent.EventName.GetHitNoCritical));
                    origin.notifyUnitEvent(
                        new UnitEvent(UnitEvent.EventName.DoHitNoCritical));
                }

                // Hurt!
                logical.hurt(origin, damage, isCritical);
            }
            else
            {
                logical.notifyUnitEvent(
                    new UnitEvent(UnitEvent.EventName.GetNoDamage));
                origin.notifyUnitEvent(
                    new UnitEvent(UnitEvent.EventName.DoNoDamage));
            }
        }
    }
}
