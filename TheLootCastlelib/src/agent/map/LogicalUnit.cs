/*
 * Holds the fighting state of a knight or skeleton: health, calculated properties, timed effects
 * and the combat events it raises. Each frame, update runs the fight component and clamps health
 * to the current Health property. It then either regenerates once per second while alive, or
 * counts dead time and the resurrection countdown. postProcess must run after the frame's updates:
 * it ticks effects, removes elapsed ones, applies effects queued meanwhile and clears
 * CachedUnitEvents. hurt, heal and regenerate report their outcomes through notifyUnitEvent, which
 * plays sounds, informs the visual part, caches events and reports skeleton quest progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LORDELOR.agent;
using Microsoft.Xna.Framework;
using TheLootCastle.lib.managers.game;
using TheLootCastle.lib.managers;
using LORDELOR.common;
using TheLootCastle.lib.managers.game.skillsystem;
using TheLootCastle.lib.managers.map;

namespace TheLootCastle.lib.agent.map
{
    /// <summary>
    /// This is the class for logical part (or model) of the knight and skeleton instance.
    /// It knows hit and block counters, block probability, damage etc.
    /// </summary>
    public class LogicalUnit : Logical
    {
        /// <summary>
        /// Picks the death and block sounds and which parameter table reloadParameters reads. It
        /// also limits quest reporting to skeletons and kill revenue to kills made by a skeleton.
        /// </summary>
        public enum BasicUnitType
        {
            Knight,
            Skeleton
        };

        /// <summary>
        /// Events accepted by notifyUnitEvent since the last postProcess, which clears them. While
        /// the unit is dead, only Dies and DiesCritical are added.
        /// </summary>
        public List<UnitEvent> CachedUnitEvents;

        private BasicUnitType unitType;
        /// <summary>
        /// Holds IsAlive as of the last swapAliveState call, so it lags the current state until
        /// that is called again. Construction and resurrect set it to true.
        /// </summary>
        private bool wasAlive;

        // health status
        private float health;
        /// <summary>
        /// Milliseconds left until resurrection. startResurrection sets it from RespawnTime, and
        /// update lowers it while the unit is dead. A positive value means a resurrection is
        /// pending.
        /// </summary>
        private float resurrectCounter;

        // fighting
        protected Fight fight;

        // calculated properties
        protected Property[] properties;

        /// <summary>
        /// Accumulates elapsed whole milliseconds; every 1000 of them gives one regeneration tick.
        /// </summary>
        private float regenerationCounter;

        // location
        public int CurrentRoomId;

        // effects
        public List<EffectInstance> Effects;
        /// <summary>
        /// One wrapper per effect bar id, holding every visible instance with that id; a wrapper is
        /// dropped when its last instance is removed.
        /// </summary>
        public List<EffectWrapper> EffectsVisibleInEffectBar;
        /// <summary>
        /// While postProcess iterates Effects, effectAddLock is set and applyEffect parks new
        /// effects here. Adding to Effects inside that foreach would throw
        /// InvalidOperationException.
        /// </summary>
        private List<EffectInstance> effectsToAdd;
        private bool effectAddLock;

        // is it first update?
        private bool spawned;

        // dead counter
        private int deadCounter;

        // king?
        protected bool isBoss;

        // was last killed critical?
        private bool wasKilledCritical;

        //
        // properties
        //
        public BasicUnitType UnitType
        {
            get { return unitType; }
        }

        public bool IsAlive
        {
            // Health is clamped to zero or more, so a health of exactly 0 counts as dead.
            get { return health > 0; }
        }

        public bool WasAlive
        {
            get { return wasAlive; }
        }

        public float Health
        {
            get { return health; }
        }

        public bool IsResurrecting
        {
            get { return resurrectCounter > 0; }
        }

        public float ResurrectCounter
        {
            get { return resurrectCounter; }
        }

        public Agent Target
        {
            get { return fight.Target; }
        }

        public Fight FightComponent
        {
            get { return fight; }
        }

        public int DeadCounter
        {
            get { return deadCounter; }
        }

        public bool IsBoss
        {
            get { return isBoss; }
        }

        public bool WasKilledCritical
        {
            get { return wasKilledCritical; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public LogicalUnit(float[] basicProperties, BasicUnitType unitType, int roomId)
        {
            this.unitType = unitType;
            this.CachedUnitEvents = new List<UnitEvent>();
            this.CurrentRoomId = roomId;
            this.regenerationCounter = 0.0f;

            // fighting component
            this.fight = new Fight(this);

            // load properties from the provided table
            Property.PropertyName[] propNames = Property.getPropertyNamesAsValues();
            // getProperty indexes this array by (int)name, so the i-th entry of
            // getPropertyNamesAsValues must have the value i. basicProperties needs at least as
            // many entries as there are names, in the same order.
            this.properties = new Property[propNames.Length];
            for (int i = 0; i < properties.Length; i++)
            {
                properties[i] = new Property(propNames[i], basicProperties[i]);
            }

            // Health starts at the current maximum, which is the base value since no bonuses exist
            // yet.
            this.health = this.getPropertyValue(Property.PropertyName.Health);

            // effects
            this.Effects = new List<EffectInstance>();
            this.EffectsVisibleInEffectBar = new List<EffectWrapper>();
            this.effectsToAdd = new List<EffectInstance>();
            this.effectAddLock = false;

            // first update?
            this.spawned = false;
            this.resurrectCounter = 0.0f;
            this.deadCounter = 0;
            this.wasKilledCritical = false;
            this.wasAlive = true;
        }

        /// <summary>
        /// Updates.
        /// </summary>
        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            // The fight component updates before health is clamped, so it sees the health left by
            // the previous frame.
            fight.update(gameTime);

            // make sure health is right
            health = Util.forceFloat(health, 0, getPropertyValue(Property.PropertyName.Health));

            // first update => heal full
            if (!spawned)
            {
                // Runs only on the first update, ignoring the alive state. It tops the unit up if
                // the Health maximum has grown since construction, for example through bonuses,
                // and does nothing if health is already full.
                healFull(true);
            }
            spawned = true;

            if (this.IsAlive)
            {
                // regenerate
                regenerate(gameTime);

                // make sure health is right
                health = Util.forceFloat(health, 0, getPropertyValue(Property.PropertyName.Health));

                // upload max health
                if (unitType == BasicUnitType.Skeleton)
                {
                    // Reports the current rounded health every frame, not a count; for example,
                    // health 87.6 is reported as 88.
                    Manager.GameStateManager.Quests.notify(QuestManager.QuestType.MaxHealth, (int)Math.Round(health));
                }
            }
            else
            {
                // dead counter
                deadCounter += (int)gameTime.ElapsedGameTime.TotalMilliseconds;

                // resurrect
                if (resurrectCounter > 0)
                {
                    // Only whole milliseconds are subtracted, so at 16.67 ms frames 16 is taken
                    // each time, and a RespawnTime of 3000 reaches zero after 188 frames. The
                    // countdown only runs if startResurrection was called. For a boss, resurrect
                    // does nothing, and since the counter is no longer positive no further attempt
                    // follows.
                    resurrectCounter -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                    if (resurrectCounter <= 0)
                    {
                        resurrect(gameTime);
                    }
                }
            }
        }

        /// <summary>
        /// Swaps alive state.
        /// </summary>
        public void swapAliveState()
        {
            this.wasAlive = this.IsAlive;
        }

        /// <summary>
        /// Postprocess.
        /// </summary>
        public void postProcess(GameTime gameTime)
        {
            // process effects
            this.effectAddLock = true;
            // Elapsed effects are collected first and removed after the loop, because removeEffect
            // changes Effects and would break the foreach.
            List<EffectInstance> effectsToRemove = new List<EffectInstance>();
            foreach (EffectInstance effect in Effects)
            {
                effect.update(gameTime);
                if (effect.Elapsed)
                {
                    effectsToRemove.Add(effect);
                }
            }
            foreach (EffectInstance effect in effectsToRemove)
            {
                removeEffect(effect, gameTime);
            }
            // The lock is released before queued effects are applied, so applyEffect adds them
            // directly instead of queueing them again.
            effectAddLock = false;
            foreach (EffectInstance effect in effectsToAdd)
            {
                this.applyEffect(effect, gameTime);
            }
            // Effects queued while the unit died in this frame are dropped, because applyEffect
            // ignores dead units and the queue is cleared here. CachedUnitEvents is cleared right
            // after, so events remain readable only until postProcess.
            effectsToAdd.Clear();

            // process events
            this.CachedUnitEvents.Clear();
        }

        /// <summary>
        /// Applies an effect.
        /// </summary>
        public void applyEffect(EffectInstance effect, GameTime gameTime)
        {
            // process effects only when alive
            if (IsAlive)
            {
                // add later?
                if (this.effectAddLock)
                {
                    // Queued effects are applied at the end of postProcess, after elapsed effects
                    // have been removed.
                    this.effectsToAdd.Add(effect);
                    return;
                }

                // remove all instances? (in not "isUnique", that means : "can have several instances but same as "isUnique"")
                if (effect.IsUnique == EffectInstance.UniqueEffect.NotUnique && this.hasEffectOfType(effect.TypeName))
                {
                    // Effects with IsUnique false replace earlier ones. When any effect of the
                    // same TypeName exists, every effect sharing the new one's SharedId is removed
                    // first, and effects of that type with another SharedId stay. Effects with
                    // IsUnique true are simply added alongside existing ones.
                    this.removeEffectBySharedId(effect.SharedId, gameTime);
                }

                // add to effect list
                this.Effects.Add(effect);

                // add to bar if so
                if (effect.IsVisibleInEffectBar == EffectInstance.VisibleInEffectBar.Visible)
                {
                    addEffectToBar(effect);
                }

                // initialize runs only after the effect is in Effects and on the bar, and receives
                // the owning agent rather than this logical part.
                effect.initialize(this.Parent, gameTime);
            }
        }

        /// <summary>
        /// Returns whether has particular effect.
        /// </summary>
        public bool hasEffect(EffectInstance effect)
        {
            return this.Effects.Contains(effect);
        }

        /// <summary>
        /// Returns whether has effect of particular type.
        /// </summary>
        public bool hasEffectOfType(string typeName)
        {
            foreach (EffectInstance effect in this.Effects)
            {
                if (effect.TypeName == typeName)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Counts effects of the same type.
        /// </summary>
        public int countEffect(EffectInstance target)
        {
            // Matches by TypeName, so the target itself is counted if it is already applied.
            int count = 0;
            foreach (EffectInstance effect in this.Effects)
            {
                if (target.TypeName == effect.TypeName)
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Removes effect.
        /// </summary>
        public void removeEffect(EffectInstance effect, GameTime gameTime)
        {
            effect.kill(gameTime);
            this.Effects.Remove(effect);
            removeEffectFromBar(effect);
        }

        /// <summary>
        /// Removes effect from bar.
        /// </summary>
        private void removeEffectFromBar(EffectInstance effect)
        {
            // The loop stops at the first wrapper holding the effect. The emptied wrapper is
            // removed only after the loop, since removing it inside the foreach would throw.
            EffectWrapper wrapperToRemove = null;
            foreach (EffectWrapper wrapper in EffectsVisibleInEffectBar)
            {
                if (wrapper.Instances.Contains(effect))
                {
                    wrapper.Instances.Remove(effect);
                    if (wrapper.Instances.Count == 0)
                    {
                        wrapperToRemove = wrapper;
                    }
                    break;
                }
            }

            if (wrapperToRemove != null)
            {
                EffectsVisibleInEffectBar.Remove(wrapperToRemove);
            }
        }

        /// <summary>
        /// Adds effect to bar.
        /// </summary>
        private void addEffectToBar(EffectInstance effect)
        {
            // Effects with the same bar id share one wrapper; for example, SkillTemplateId 7 with
            // SharedId 3 gives "7-3" and joins any wrapper already showing "7-3".
            EffectWrapper wrapper = getWrapperOfType(EffectWrapper.generateEffectBarId(effect));
            if (wrapper != null)
            {
                wrapper.Instances.Add(effect);
            }
            else
            {
                EffectsVisibleInEffectBar.Add(new EffectWrapper(effect));
            }
        }

        /// <summary>
        /// Returns wrapper for particular Id.
        /// </summary>
        private EffectWrapper getWrapperOfType(string id)
        {
            // Empty wrappers are skipped before Id is read, because Id takes Instances.First(),
            // which throws on an empty list.
            foreach (EffectWrapper wrapper in EffectsVisibleInEffectBar)
            {
                string wrapperId = wrapper.Id;
                if (wrapper.Instances.Count > 0 && wrapperId == id)
                {
                    return wrapper;
                }
            }

            return null;
        }

        /// <summary>
        /// Removes effect with its name.
        /// </summary>
        public void removeEffectByName(string name, GameTime gameTime)
        {
            // Walks backwards so that removing an entry does not shift the indexes still to be
            // visited; every effect with a matching Name is removed.
            for (int i = Effects.Count - 1; i >= 0; i--)
            {
                if (Effects.ElementAt(i).Name == name)
                {
                    this.removeEffect(Effects.ElementAt(i), gameTime);
                }
            }
        }

        /// <summary>
        /// Removes effect with (same as "isUnique", that means : "can have several instances but same as "isUnique"")its same bit.
        /// </summary>
        public void removeEffectBySharedId(int sharedId, GameTime gameTime)
        {
            // Removes every effect with this SharedId, walking backwards for the same reason as
            // removeEffectByName.
            for (int i = Effects.Count - 1; i >= 0; i--)
            {
                if (Effects.ElementAt(i).SharedId == sharedId)
                {
                    this.removeEffect(Effects.ElementAt(i), gameTime);
                }
            }
        }

        /// <summary>
        /// Removes all effects.
        /// </summary>
        public void removeAllEffects(GameTime gameTime)
        {
            // Iterates over a copy because both deactivateSkill and removeEffect can change
            // Effects. Skill effects are handed to MapManager.deactivateSkill instead of being
            // removed here.
            List<EffectInstance> temp = new List<EffectInstance>();
            foreach (EffectInstance effect in Effects) { temp.Add(effect); }
            foreach (EffectInstance effect in temp)
            {
                // active skill effects are removed by deactivating the skill
                if (effect.SkillEffectType != null)
                {
                    Manager.MapManager.deactivateSkill(Parent, effect.SkillEffectType, gameTime);
                }
                // normal effects as fire, elemental... are removed with removeEffect()
                else
                {
                    removeEffect(effect, gameTime);
                }
            }
        }

        /// <summary>
        /// Notifies about fight event.
        /// </summary>
        public void notifyUnitEvent(UnitEvent unitEvent)
        {
            // don't cache if not alive and not dead / die critical
            this.playSound(unitEvent);
            // The sound is played before this check, so a dead unit still plays sounds. Events
            // reach the visual part and the cache only while alive, or when they are Dies or
            // DiesCritical. hurt sends these after health has reached 0.
            if (this.IsAlive || unitEvent.Name == UnitEvent.EventName.Dies || unitEvent.Name == UnitEvent.EventName.DiesCritical)
            {
                ((VisualUnit)(Parent.VisualPart)).notifyUnitFightEvent(unitEvent);

                // update accumulated info
                if (unitEvent.Name == UnitEvent.EventName.RegeneratesHealth || unitEvent.Name == UnitEvent.EventName.GetDamage)
                {
                    // Only regeneration and damage change the accumulated tooltip, so other events
                    // skip the refresh.
                    Manager.GuiManager.Tooltips.updateSingleAccumulatedInfoTooltip(Parent);
                }

                this.CachedUnitEvents.Add(unitEvent);

                if (unitEvent.Name == UnitEvent.EventName.DiesCritical)
                {
                    // Nothing shown here clears this flag again; neither resurrect nor later
                    // events reset it.
                    this.wasKilledCritical = true;
                }
            }

            // quests
            if (unitType == BasicUnitType.Skeleton)
            {
                // Quest reporting happens even while dead. Amounts pass through Math.Round, which
                // rounds halves to even: 12.5 is reported as 12 and 13.5 as 14.
                if (unitEvent.Name == UnitEvent.EventName.DoHit)
                {
                    Manager.GameStateManager.Quests.notify(QuestManager.QuestType.Hit, 1);
                }
                else if (unitEvent.Name == UnitEvent.EventName.DoBlockSuccessful)
                {
                    Manager.GameStateManager.Quests.notify(QuestManager.QuestType.Block, 1);
                    Manager.GameStateManager.Quests.notify(QuestManager.QuestType.BlockDamage, (int)Math.Round(unitEvent.Data));
                    Manager.GameStateManager.Quests.notify(QuestManager.QuestType.BlockDamageTotal, (int)Math.Round(unitEvent.Data));
                }
                else if (unitEvent.Name == UnitEvent.EventName.DoDamage)
                {
                    Manager.GameStateManager.Quests.notify(QuestManager.QuestType.Damage, (int)Math.Round(unitEvent.Data));
                    Manager.GameStateManager.Quests.notify(QuestManager.QuestType.DamageTotal, (int)Math.Round(unitEvent.Data));
                }
                else if (unitEvent.Name == UnitEvent.EventName.DoDamageCritical)
                {
                    Manager.GameStateManager.Quests.notify(QuestManager.QuestType.CritDamage, (int)Math.Round(unitEvent.Data));
                    Manager.GameStateManager.Quests.notify(QuestManager.QuestType.CritDamageTotal, (int)Math.Round(unitEvent.Data));
                }
                else if (unitEvent.Name == UnitEvent.EventName.DoHitCritical)
                {
                    Manager.GameStateManager.Quests.notify(QuestManager.QuestType.CritAttack, 1);
                }
                else if (unitEvent.Name == UnitEvent.EventName.KillsCritical)
                {
                    Manager.GameStateManager.Quests.notify(QuestManager.QuestType.CritKill, 1);
                }
            }
        }

        /// <summary>
        /// Returns asked property
        /// </summary>
        public Property getProperty(Property.PropertyName name)
        {
            // Indexes by the enum's int value, which relies on the property order set up in the
            // constructor.
            return this.properties[(int)name];
        }

        /// <summary>
        /// Returns asked property only value.
        /// </summary>
        public float getPropertyValue(Property.PropertyName name)
        {
            return this.properties[(int)name].Current;
        }

        /// <summary>
        /// Resets property bonus.
        /// </summary>
        public void resetPropertyBonus(Property.PropertyName name)
        {
            this.properties[(int)name].reset();
        }

        /// <summary>
        /// Adds a bonus to property.
        /// </summary>
        public void addPropertyBonus(Property.PropertyName name, float bonus, bool isStatic)
        {
            // Static bonuses change the base value, the others the percentage. removePropertyBonus
            // undoes a bonus only when called with the same amount and flag.
            if (isStatic)
            {
                this.properties[(int)name].addBase(bonus);
            }
            else
            {
                this.properties[(int)name].addPerc(bonus);
            }
        }

        /// <summary>
        /// Removes a bonus from property.
        /// </summary>
        public void removePropertyBonus(Property.PropertyName name, float bonus, bool isStatic)
        {
            if (isStatic)
            {
                this.properties[(int)name].removeBase(bonus);
            }
            else
            {
                this.properties[(int)name].removePerc(bonus);
            }
        }

        /// <summary>
        /// Regenerates every second.
        /// </summary>
        public void regenerate(GameTime gameTime)
        {
            // Whole milliseconds only, and at most one tick per call. At 16 ms frames the counter
            // reaches 1008 after 63 frames and keeps 8 after the tick. A tick happens and raises
            // its event even when HealthRegeneration is 0. Going through heal(float) also reports
            // the Heal quest.
            regenerationCounter += (int)gameTime.ElapsedGameTime.TotalMilliseconds;
            if (regenerationCounter >= 1000.0)
            {
                regenerationCounter -= 1000.0f;
                float regeneratedValue = this.getPropertyValue(Property.PropertyName.HealthRegeneration);
                this.heal(regeneratedValue);
                this.notifyUnitEvent(new UnitEvent(UnitEvent.EventName.RegeneratesHealth, regeneratedValue, this));
            }
        }

        /// <summary>
        /// Hurts.
        /// </summary>
        public void hurt(float damage)
        {
            // Without an attacker, no DoDamage, Kills or KillsCritical events are raised and no
            // money or experience is granted.
            this.hurt(null, damage, false);
        }

        /// <summary>
        /// Hurts.
        /// </summary>
        public void hurt(LogicalUnit attacker, float damage, bool isCritical)
        {
            // Dead units ignore damage. GetDamage and DoDamage are raised before health changes,
            // so their receivers still see the health from before the hit.
            if (IsAlive)
            {
                // damage it self
                this.notifyUnitEvent(new UnitEvent(UnitEvent.EventName.GetDamage, damage, attacker));
                if (attacker != null)
                {
                    // hits attacker
                    attacker.notifyUnitEvent(new UnitEvent(UnitEvent.EventName.DoDamage, damage, this));
                }

                // Only the lower bound is clamped here; a negative damage raises health, and the
                // next update clamps it to the maximum.
                this.health -= damage;
                if (this.health < 0)
                {
                    this.health = 0;
                }

                // Order on death: Dies, then Kills, then DiesCritical and KillsCritical if
                // critical, then revenue.
                if (!IsAlive)
                {
                    // dies notification
                    this.notifyUnitEvent(new UnitEvent(UnitEvent.EventName.Dies));
                    if (attacker != null)
                    {
                        // attacker kills
                        attacker.notifyUnitEvent(new UnitEvent(UnitEvent.EventName.Kills));
                    }

                    // critical
                    if (isCritical)
                    {
                        // dies critical
                        this.notifyUnitEvent(new UnitEvent(UnitEvent.EventName.DiesCritical));
                        if (attacker != null)
                        {
                            // attacker kills critical
                            attacker.notifyUnitEvent(new UnitEvent(UnitEvent.EventName.KillsCritical));
                        }
                    }

                    // get revenue for knight kill
                    if (attacker != null && attacker.unitType == BasicUnitType.Skeleton)
                    {
                        // add revenues
                        Manager.GameStateManager.CurrentGameState.modifyMoney((int)(this.getPropertyValue(Property.PropertyName.DropMoney)));
                        // Revenue is granted only when the killer is a skeleton, and the drop
                        // values are truncated: a DropMoney of 12.9 adds 12.
                        Manager.GameStateManager.CurrentGameState.modifyExperience((int)(this.getPropertyValue(Property.PropertyName.DropExperience)));
                    }
                }
            }
        }

        /// <summary>
        /// Starts dealy until resurrect.
        /// </summary>
        public void startResurrection()
        {
            // RespawnTime is read when this is called; calling again while dead restarts the
            // countdown, and calling while alive does nothing.
            if (!IsAlive)
            {
                this.resurrectCounter = this.getPropertyValue(Property.PropertyName.RespawnTime);
            }
        }

        /// <summary>
        /// Resurrects.
        /// </summary>
        private void resurrect(GameTime gameTime)
        {
            // Bosses never come back. healFull must ignore the alive state here because health is
            // 0. Active skills are reapplied only after that, so the unit is already alive for any
            // applyEffect call, which ignores dead units. Resurrecting is sent last, when the
            // event can be cached.
            if (!this.IsAlive && !this.isBoss)
            {
                Manager.SoundManager.play(SoundManagerImpl.SoundNames.Resurrect);

                this.resurrectCounter = 0;
                this.deadCounter = 0;
                this.removeAllEffects(gameTime);
                this.healFull(true);
                this.wasAlive = true;

                // put effects of current active skills to effect bar
                RoomSpawner.applyActiveSkillsToSkeleton(this.Parent, gameTime, this.CurrentRoomId);

                // notify resurrection
                this.notifyUnitEvent(new UnitEvent(UnitEvent.EventName.Resurrecting));
            }
        }

        /// <summary>
        /// Heals by parameter, but keeps max health (if IsAlive = false, it does not heal).
        /// </summary>
        public void heal(float by)
        {
            // quests heal for total
            float healHealth = (float)Math.Min(by, getPropertyValue(Property.PropertyName.Health) - this.health);
            // Reports the amount actually healable, for any unit type: with a maximum of 100,
            // health 90 and by 25, it reports 10.
            Manager.GameStateManager.Quests.notify(QuestManager.QuestType.Heal, (int)Math.Round(healHealth));

            this.heal(by, false);
        }

        /// <summary>
        /// Heals by parameter, but keeps max health (ignores IsAlive).
        /// </summary>
        public void heal(float by, bool ignoreAlive)
        {
            // FullHealth fires whenever health ends at the maximum, even if it was already full,
            // so a full unit raises it on every regeneration tick. FullHealthNow fires only when
            // health actually changed. A negative amount lowers health without a floor here.
            if (IsAlive || ignoreAlive)
            {
                float oldHealth = this.health;

                float max = getPropertyValue(Property.PropertyName.Health);
                this.health += by;
                if (this.health > max)
                {
                    this.health = max;
                }

                if (this.health == max)
                {
                    // was healed full
                    this.notifyUnitEvent(new UnitEvent(UnitEvent.EventName.FullHealth));

                    // is healed full now
                    if (oldHealth != this.health)
                    {
                        this.notifyUnitEvent(new UnitEvent(UnitEvent.EventName.FullHealthNow));
                    }
                }
            }
        }

        /// <summary>
        /// Heals fully (ignores IsAlive).
        /// </summary>
        public void healFull(bool ignoreAlive)
        {
            // Does nothing, and raises no events, when health is already at or above the maximum.
            float max = getPropertyValue(Property.PropertyName.Health);
            if (this.Health < max)
            {
                this.heal(max - this.Health, ignoreAlive);
            }
        }

        /// <summary>
        /// Reloads (parent) game parameters. Should be called when new game is started or loaded.
        /// </summary>
        public void reloadParameters()
        {
            // The local array shadows the properties field; only the base values are replaced, and
            // the loop runs over the length of the parameter table.
            GameParameters gameParams = Manager.GameStateManager.GameParams;
            float[] properties = (this.unitType == BasicUnitType.Skeleton
                ? gameParams.SkeletonBasicProperties
                : gameParams.KnightBasicProperties);
            for (int i = 0; i < properties.Length; i++)
            {
                // Health is only lowered to a smaller maximum, never raised: with health 110, a
                // maximum falling from 120 to 100 sets health to 100, while a rising maximum
                // leaves health as it is.
                this.properties[i].updateBasic(properties[i]);
            }

            // update health
            if (this.health > this.getProperty(Property.PropertyName.Health).Current)
            {
                // if current health is higher, than current, apply the current
                this.health = this.getProperty(Property.PropertyName.Health).Current;
            }
        }

        /// <summary>
        /// Plays a sound apropriate to the event.
        /// </summary>
        private void playSound(UnitEvent unitEvent)
        {
            // die
            if (unitEvent.Name == UnitEvent.EventName.Dies)
            {
                if (unitType == BasicUnitType.Skeleton)
                {
                    // Next(2) returns 0 or 1 with equal chance, and Next(3) below returns 0 to 2,
                    // so each variant plays equally often.
                    int type = UtilRandom.Generator.Next(2);
                    if (type == 0)
                    {
                        Manager.SoundManager.play(SoundManagerImpl.SoundNames.DieSkeleton);
                    }
                    else
                    {
                        Manager.SoundManager.play(SoundManagerImpl.SoundNames.DieSkeleton2);
                    }
                }
                else
                {
                    int type = UtilRandom.Generator.Next(3);
                    if (type == 0)
                    {
                        Manager.SoundManager.play(SoundManagerImpl.SoundNames.DieKnight);
                    }
                    else if (type == 1)
                    {
                        Manager.SoundManager.play(SoundManagerImpl.SoundNames.DieKnight2);
                    }
                    else
                    {
                        Manager.SoundManager.play(SoundManagerImpl.SoundNames.DieKnight3);
                    }
                }
            }
            // miss
            else if (unitEvent.Name == UnitEvent.EventName.DoMiss)
            {
                Manager.SoundManager.play(SoundManagerImpl.SoundNames.Missed);
            }
            // block
            else if (unitEvent.Name == UnitEvent.EventName.DoBlockSuccessful)
            {
                if (unitType == BasicUnitType.Skeleton)
                {
                    Manager.SoundManager.play(SoundManagerImpl.SoundNames.BlockSkeleton);
                }
                else
                {
                    Manager.SoundManager.play(SoundManagerImpl.SoundNames.BlockKnight);
                }
            }
            // get hit, no crit
            else if (unitEvent.Name == UnitEvent.EventName.GetHitNoCritical)
            {
                int type = UtilRandom.Generator.Next(2);
                if (type == 0)
                {
                    Manager.SoundManager.play(SoundManagerImpl.SoundNames.HitSuccess);
                }
                else
                {
                    Manager.SoundManager.play(SoundManagerImpl.SoundNames.HitSuccess2);
                }
            }
            // get hit, crit
            else if (unitEvent.Name == UnitEvent.EventName.GetHitCritical)
            {
                int type = UtilRandom.Generator.Next(2);
                if (type == 0)
                {
                    Manager.SoundManager.play(SoundManagerImpl.SoundNames.HitSuccessCrit);
                }
                else
                {
                    Manager.SoundManager.play(SoundManagerImpl.SoundNames.HitSuccessCrit2);
                }
            }
        }

        /// <summary>
        /// Groups the visible effect instances that share one bar id so the bar shows them as one
        /// entry. Id is read from the first instance, so a wrapper must never be left empty.
        /// </summary>
        public class EffectWrapper
        {
            public List<EffectInstance> Instances;

            public string Id
            {
                get { return generateEffectBarId(Instances.First()); }
            }

            public EffectWrapper(EffectInstance instance)
            {
                this.Instances = new List<EffectInstance>() { instance };
            }

            public static string generateEffectBarId(EffectInstance effect)
            {
                // The id is SkillTemplateId and SharedId joined by a hyphen.
                return effect.SkillTemplateId + "-" + effect.SharedId;
            }
        }
    }
}
