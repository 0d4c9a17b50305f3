/*
 * Tracks one room's skill tree: fifteen slots arranged as five lines of three, each slot holding a
 * skill and a rank from 0 to 5. Ranking skills with skill points raises a running rank total, and
 * every five ranks open the next line. Once 25 ranks are invested, the price is affordable and the
 * player level is high enough, unlockNextLevel sells the first line, shifts the other lines down
 * and raises the allowed skill level range by one. Skill points, money, quests, sounds and GUI
 * effects are reached through the global Manager objects.
 */
using System.Collections.Generic;
using System;
using Microsoft.Xna.Framework;
using TheLootCastle.lib.agent.gui.skillmenu;
using LORDELOR.agent;
using TheLootCastle.lib.managers.game.skillsystem;
using TheLootCastle.lib.agent.map;
using LORDELOR.managers.gui.textbox;
using TheLootCastle.lib.managers.game.wavemodifiers;
using TheLootCastle.lib.managers.game.skillsystem.effects;

namespace TheLootCastle.lib.managers.game
{
	public class SkillTreeState
	{
        // Buying of skill tree lines
        private int unlockPriceFactor = 90;
        /// <summary>
        /// Starts equal to unlockPriceFactor and is replaced only when calculateUnlockPrice runs,
        /// either after an unlock or through resetPrices; NextLineBuyable compares against it and
        /// unlockNextLevel deducts it.
        /// </summary>
        private int unlockBuyPrice; // how much does the abilities line cost to buy?

        /// <summary>
        /// Both bounds start at 1 and 5 and rise by one on each unlock, so rangeMax stays rangeMin
        /// + 4, one level per line.
        /// </summary>
        int rangeMin; // Min SkillLevel
        int rangeMax; // Max SkillLevel

        Skill[] slots; // 15 slots, the skills
        /// <summary>
        /// Parallel to slots; rankUp caps each value at 5, and 0 means the skill is slotted but not
        /// activated.
        /// </summary>
        int[] ranks; // ranks of each skill
        /// <summary>
        /// Kept incrementally by rankUp and unlockNextLevel; updateAvailability derives line access
        /// from it.
        /// </summary>
        int rankSum; // sum of all ranks
        /// <summary>
        /// Indexed by line; all entries stay false after construction or reset until
        /// updateAvailability runs.
        /// </summary>
        bool[] lineIsAvailable; // availability of each skill tree line

        /// <summary>
        /// Selects this room's bonus and lottery in the game state and is passed to every quest
        /// notification; room 0 also drives the tutorial hooks.
        /// </summary>
        int roomId; // the room which this skill tree state belongs to

        #region props

        /// <summary>
        /// Returns every non-empty slot in slot order, ranked or not, as a new list on each call.
        /// </summary>
        public List<Skill> SlottedSkills
        {
            get
            {
                List<Skill> ret = new List<Skill>();
                for (int i = 0; i < slots.Length; i++)
                {
                    if (slots[i] != null)
                    {
                        ret.Add(slots[i]);
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// Only slotted skills with rank 1 or more, which are the ones rankUp has activated.
        /// </summary>
        public List<Skill> ActiveSkills
        {
            get
            {
                List<Skill> ret = new List<Skill>();
                for (int i = 0; i < slots.Length; i++)
                {
                    if (slots[i] != null && ranks[i] >= 1)
                    {
                        ret.Add(slots[i]);
                    }
                }
                return ret;
            }
        }

        public bool NextLineUnlockable
        {
            get
            {
                // All three conditions must hold; 25 ranks give rankSum / 5 = 5, so every line is
                // already open.
                return NextLineUnlockableByLevel && NextLineBuyable && !(rankSum < 25);
            }
        }

        public bool NextLineUnlockableByLevel
        {
            get
            {
                // Quest rank 19 lowers the fraction of RangeMax the player level must exceed:
                // ranks 0, 1 and 2 give 0.75, 0.5 and 0, and any other value keeps 1. Example:
                // with RangeMax 5 and no reduction the level must exceed 5; at 0.75 it must exceed
                // 3.75, so level 4 passes; at 0 any level above 0 passes.
                float unlockDurancePercent = 1.0f;
                if (QuestManager.activeRank(19) >= 0)
                {
                    switch (QuestManager.activeRank(19))
                    {
                        case 0: unlockDurancePercent += -0.25f; break;
                        case 1: unlockDurancePercent += -0.50f; break;
                        case 2: unlockDurancePercent += -1.00f; break;
                    }
                }

                return unlockDurancePercent * RangeMax < Manager.GameStateManager.CurrentGameState.PlayerLevel;
            }
        }

        public bool NextLineBuyable
        {
            // Money equal to the price is enough.
            get { return unlockBuyPrice <= Manager.GameStateManager.CurrentGameState.Money; }
        }

        /// <returns>price for unlocking the next line</returns>
        public int UnlockBuyPrice 
        {
            get { return unlockBuyPrice; }
        }

        /// <returns>lowest unlockable level in this tree</returns>
        public int RangeMin
        {
            get
            {
                return rangeMin;
            }
        }

        /// <returns>highest unlockable level in this tree</returns>
        public int RangeMax
        {
            get
            {
                return rangeMax;
            }
        }

        /// <returns>highest line which can be played (based on the current rank of the skillTreeState)</returns>
        public int MaxAvailableLineLevel
        {
            get
            {
                int maxAvailableLine = 0;
                for (int i = 0; i < 5; i++)
                {
                    if (lineIsAvailable[i]) maxAvailableLine = i;
                }
                return rangeMin + maxAvailableLine;
            }
        }

        /// <returns>sum of all ranks</returns>
        public int RankSum
        {
            get
            {
                return rankSum;
            }
        }  

        /// <returns>sum of all ranks</returns>
        public int RankProgress
        {
            get
            {
                // Recomputes the total from the ranks array instead of reading the incrementally
                // kept rankSum.
                int ret = 0;
                for (int i = 0; i < ranks.Length; i++)
                {
                    ret += ranks[i];
                }
                return ret;
            }
        }

        public int RoomId { get { return roomId; } }

        #endregion

        #region methods

        /// <summary>
        /// Creates an empty tree for levels 1 to 5 with every line closed.
        /// </summary>
        public SkillTreeState(int roomId)
        {
            this.roomId = roomId;

            rangeMin = 1;
            rangeMax = 5;
            slots = new Skill[15];
            ranks = new int[15];
            rankSum = 0;
            lineIsAvailable = new Boolean[5];

            // Overrides the field initializer, so the factor in effect is 100.
            unlockPriceFactor = 100;
            unlockBuyPrice = unlockPriceFactor;
        }

        /// <summary>
        /// Empties slots and ranks and closes every line without deactivating skills or touching
        /// money or skill points; unlockBuyPrice keeps its old value until resetPrices runs.
        /// </summary>
        public void reset()
        {
            rangeMin = 1;
            rangeMax = 5;
            for (int i = 0; i < slots.Length; i++)
            {
                slots[i] = null;
            }
            for (int i = 0; i < ranks.Length; i++)
            {
                ranks[i] = 0;
            }
            rankSum = 0;
            for (int i = 0; i < lineIsAvailable.Length; i++)
            {
                lineIsAvailable[i] = false;
            }
        }

        public void resetPrices()
        {
            // calculate unlock price...
            calculateUnlockPrice();
        }

        public string getShortEffectTexts()
        {
            string retText = "";
            // Includes every slotted skill, ranked or not, and appends the [br] marker after each
            // description, the last one included; with no effects the result is empty.
            foreach (Skill slottedSkill in slots)
            {
                if (slottedSkill != null && slottedSkill.Effects != null)
                {
                    foreach (SkillEffect effect in slottedSkill.Effects)
                    {
                        retText += effect.Description + "[br]";
                    }
                }
            }
            return retText;
        }

        public List<string> getShortEffectTextsForRoom(int roomId)
        {
            List<string> retText = new List<string>();
            // The roomId parameter shadows the field, so the argument picks which TargetRooms
            // entry is tested and must be a valid index into it; only skills with a rank above 0
            // are listed.
            for (int i = 0; i < slots.Length; i++)
            {
                if (slots[i] != null && slots[i].Effects != null)
                {
                    if (slots[i].TargetRooms[roomId] && ranks[i] > 0)
                    {
                        foreach (SkillEffect effect in slots[i].Effects)
                        {
                            retText.Add(effect.Description);
                        }
                    }
                }
            }
            return retText;
        }

        public bool hasSlotContent(int slotId)
        {
            // slotId must lie in 0 to 14, otherwise the array access throws; the same holds for
            // the two getters below.
            return !(slots[slotId] == null);
        }

        public Skill getSlotContent(int slotId)
        {
            return slots[slotId];
        }

        public int getSlotRank(int slotId)
        {
            return ranks[slotId];
        }

        public void addSlotContent(int slotId, Skill skill)
        {
            Manager.SoundManager.play(SoundManagerImpl.SoundNames.SocketItem);
            // Replaces any skill already there without checking line availability or skill level
            // and without touching ranks[slotId], so the slot keeps its previous rank.
            slots[slotId] = skill;

            // When a skill is socketed in the first three slots, the tutorial for leveling skills 
            // will drop, as it is assumed the player understood the way it works.
            if (roomId == 0 && (slotId >= 0 && slotId <= 2))
            {
                Manager.GuiManager.Tutorial.notifySkillSlotted();
            }
        }

        /// <param name="slotId">the slot of the skill which should be ranked up</param>
        public void rankUp(int slotId, GameTime gameTime)
        {
            // Does nothing unless the slot's line is open, it holds a skill, a skill point is left
            // and its rank is below 5; isAvailable also refreshes line availability first.
            if (isAvailable(slotId) && hasSlotContent(slotId) && Manager.GameStateManager.CurrentGameState.SkillPoints > 0 && ranks[slotId] < 5)
            {
                Manager.SoundManager.play(SoundManagerImpl.SoundNames.Rank);

                // rank skill quest
                Manager.GameStateManager.Quests.notify(roomId, QuestManager.QuestType.RankSkill, 1);

                // activate/deactivate quest
                if (ranks[slotId] == 0)
                {
                    // ranks still holds the old value here, so 0 marks the rank-up that activates
                    // the skill; only the six listed rarities send an extra rarity-specific
                    // notification.
                    Manager.GameStateManager.Quests.notify(roomId, QuestManager.QuestType.ActivateSkill, 1);
                    switch (this.getSlotContent(slotId).SkillRarity)
                    {
                        case Skill.Rarity.White: Manager.GameStateManager.Quests.notify(roomId, QuestManager.QuestType.ActivateWhiteSkill, 1); break;
                        case Skill.Rarity.Green: Manager.GameStateManager.Quests.notify(roomId, QuestManager.QuestType.ActivateGreenSkill, 1); break;
                        case Skill.Rarity.Blue: Manager.GameStateManager.Quests.notify(roomId, QuestManager.QuestType.ActivateBlueSkill, 1); break;
                        case Skill.Rarity.Purple: Manager.GameStateManager.Quests.notify(roomId, QuestManager.QuestType.ActivatePurpleSkill, 1); break;
                        case Skill.Rarity.Orange: Manager.GameStateManager.Quests.notify(roomId, QuestManager.QuestType.ActivateOrangeSkill, 1); break;
                        case Skill.Rarity.Red: Manager.GameStateManager.Quests.notify(roomId, QuestManager.QuestType.ActivateRedSkill, 1); break;
                    }
                } 
                else if (ranks[slotId] == 4)
                {
                    // An old rank of 4 means this rank-up reaches the cap of 5.
                    Manager.GameStateManager.Quests.notify(roomId, QuestManager.QuestType.MaxRankSkill, 1);
                }


                // When a skill is ranked to level 5, the tutorial for the blue dots (level 5 room) will be shown!
                if (roomId == 0 && (slotId >= 0 && slotId <= 2) && ranks[slotId] == 4)
                {
                    Manager.GuiManager.Tutorial.notifySkillRankedTo5();
                }

                Manager.GuiManager.increasedRank();

                // The point is spent and the rank raised before updateAvailability, so reaching a
                // new multiple of five ranks opens the next line at once, and before activate,
                // which receives the new rank.
                Manager.GameStateManager.CurrentGameState.modifySkillPoints(-1);
                ranks[slotId]++;
                getSlotContent(slotId).Rank = ranks[slotId];
                rankSum++;

                updateAvailability();

                // reactivate the slotted skill
                getSlotContent(slotId).activate(true, ranks[slotId], gameTime);

                // update tooltip to reflect the skill rank up
                Manager.GuiManager.Tooltips.showSkillTooltip(getSlotContent(slotId), Manager.GuiManager.CursorPosition + TheLootCastle.lib.managers.gui.TooltipManager.TooltipOffset, true, getSlotRank(slotId), false);

                // Particles start at the slot's position in the skill menu, offset by 15, 15 from
                // its origin.
                Manager.DrawManager.Particles.getEmitter(DrawManagerImpl.ParticleEmitterName.Skillpoints).emitAt(GuiSkillMenu.TargetPosition + new Vector2(0, GuiSkillMenuManager.AdditionalOffset) + GuiSkillMenu.SkillOriginsTree[slotId]
                    + new Vector2(15, 15), 17);
            }
        }

        public bool isAvailable(int slotId) 
        {
            updateAvailability();
            return lineIsAvailable[slotId/3]; 
        }

        public bool skillLevelAllowedInSlot(int skillLevel, int slotId)
        {
            return skillLevelAllowedInLine(skillLevel, slotId / 3);
        }

        /// <param name="line">index of the skill tree line, starting with 0 for the first line</param>
        public bool skillLevelAllowedInLine(int skillLevel, int line)
        {
            return skillLevel <= (rangeMin) + line;
        }

        public void unlockNextLevel(GameTime gameTime)
        {
            if (NextLineUnlockable)
            {
                Manager.SoundManager.play(SoundManagerImpl.SoundNames.GenerateSkill);
                // Captured before the deduction and before calculateUnlockPrice overwrites
                // unlockBuyPrice, so the MoneySpend quest gets the amount actually paid.
                int spentPrice = unlockBuyPrice;
                Manager.GameStateManager.CurrentGameState.modifyMoney(-unlockBuyPrice);
                // Raising both bounds lifts every line's allowed level by one and raises the
                // player level the next unlock requires.
                rangeMin++;
                rangeMax++;

                // level up quest
                Manager.GameStateManager.Quests.notify(roomId, QuestManager.QuestType.ActivateSkill, 1);
                
                // Deactivate and sell the skills of the first line
                for (int i = 0; i < 3; i++)
                {
                    // Only ranked skills were activated, so only they are deactivated; every
                    // first-line skill, ranked or not, is sold for its SellPrice and its rank
                    // removed from rankSum.
                    if (hasSlotContent(i))
                    {
                        if (ranks[i] > 0) slots[i].deactivate(true, ranks[i], gameTime);
                        Manager.GameStateManager.CurrentGameState.modifyMoney(slots[i].SellPrice);

                        // reset ranks
                        rankSum -= ranks[i];
                    }
                }

                // Shift down all skills to the next level
                for (int i = 3; i < slots.Length; i++)
                {
                    slots[i - 3] = slots[i];
                    ranks[i - 3] = ranks[i];
                }

                // clear the last line
                for (int i = 12; i < slots.Length; i++)
                {
                    slots[i] = null;
                    ranks[i] = 0;
                }

                updateAvailability();
                calculateUnlockPrice();

                // The room's lottery rotation cost is recalculated once the tree has moved up.
                Manager.GameStateManager.CurrentGameState.Rooms[roomId].Lottery.calculateRotationCost();

                Manager.GameStateManager.Quests.notify(roomId, QuestManager.QuestType.UseUnlock, 1);
                Manager.GameStateManager.Quests.notify(roomId, QuestManager.QuestType.MoneySpend, spentPrice);
                Manager.GameStateManager.Quests.notify(roomId, QuestManager.QuestType.MaxStageLevel, 1);


                // do the animation, yo!
                Manager.DrawManager.Particles.getEmitter(DrawManagerImpl.ParticleEmitterName.Unlock).emitAt(new Vector2(271, 437 + GuiSkillMenuManager.AdditionalOffset));
                Manager.GuiManager.addIconFadeEffect(new Vector2(335, 415 + GuiSkillMenuManager.AdditionalOffset), 0.3f);
                Manager.GuiManager.addIconFadeEffect(new Vector2(400, 415 + GuiSkillMenuManager.AdditionalOffset), 0.3f);
                Manager.GuiManager.addIconFadeEffect(new Vector2(465, 415 + GuiSkillMenuManager.AdditionalOffset), 0.3f);
            }
            else
            {
                // Counts the failing conditions so the warnings stack upward 20 pixels apart: with
                // all three failing, the rank warning sits 40 above pos, the money warning 20
                // above and the level warning at pos.
                int neededSlideTexts = 0;
                if (rankSum < 25) neededSlideTexts++;
                if (!NextLineBuyable) neededSlideTexts++;
                if (!NextLineUnlockableByLevel) neededSlideTexts++;

                Vector2 pos = new Vector2(271, 437 + GuiSkillMenuManager.AdditionalOffset);
                if (rankSum < 25)
                {
                    Manager.GuiManager.showSlideText(GuiManagerImpl.SlideTextType.Warning, "At least 25 invested skills points required!", pos + new Vector2(0, (neededSlideTexts - 1) * -20));
                    neededSlideTexts--;
                }
                if (!NextLineBuyable)
                {
                    Manager.GuiManager.showSlideText(GuiManagerImpl.SlideTextType.Warning, "Not enough money!", pos + new Vector2(0, (neededSlideTexts - 1) * -20));
                    neededSlideTexts--;
                }
                if (!NextLineUnlockableByLevel)
                {
                    // Names RangeMax + 1, for example Level 6 while rangeMax is 5.
                    Manager.GuiManager.showSlideText(GuiManagerImpl.SlideTextType.Warning, "Level " + (RangeMax + 1) +" required!", pos + new Vector2(0, (neededSlideTexts - 1) * -20));
                    neededSlideTexts--;
                }
            }
        }

        public void calculateUnlockPrice()
        {
            // Quest rank 15 multiplies the price: ranks 0, 1 and 2 give 2, 3 and 6, and any other
            // value keeps 1. The result is floor(multiplier × rangeMin × unlockPriceFactor × (1 −
            // the room's Unlock bonus)); multiplier 2, rangeMin 3, factor 100 and a bonus of 0.5
            // give 300.
            float priceIncreasePercent = 1.0f;
            if (QuestManager.activeRank(15) >= 0)
            {
                switch (QuestManager.activeRank(15))
                {
                    case 0: priceIncreasePercent = 2.0f; break;
                    case 1: priceIncreasePercent = 3.0f; break;
                    case 2: priceIncreasePercent = 6.0f; break;
                }
            }


            this.unlockBuyPrice = (int)Math.Floor((double)(priceIncreasePercent * rangeMin * unlockPriceFactor * (1 - Manager.GameStateManager.CurrentGameState.Rooms[roomId].getBonus(RoomState.BonusType.Unlock))));
        }

        /// <summary>
        /// updates the array 'lineIsAvailable' so it contains information about which level is available at the current state
        /// </summary>
        private void updateAvailability()
        {
            int lineGotAvailableAtLevel = rankSum / 5;
            
            for (int i = 0; i < lineIsAvailable.Length; i++)
            {
                lineIsAvailable[i] = (i <= lineGotAvailableAtLevel);
            }
        }

        /// <summary>
        /// Builds one display entry per property visible for the unit kind. Without a unit, values
        /// start from the basic property tables and the given effects are added; with a unit, its
        /// current logical property value is used and effects is never read.
        /// </summary>
        public static AccumulatedInfo[] getAccumulatedInfo(List<EffectInstance> effects, bool unitIsSkeleton, LORDELOR.agent.Agent unit)
        {
            List<AccumulatedInfo> ret = new List<AccumulatedInfo>();

            Property.PropertyName[] properties = (Property.PropertyName[])Enum.GetValues(typeof(Property.PropertyName));
            foreach (Property.PropertyName propertyName in properties)
            {
                // && binds tighter than ||, so this reads (skeleton and visible for skeletons) or
                // (knight and visible for knights).
                if (unitIsSkeleton && Property.visibleForSkeletons(propertyName) || !unitIsSkeleton && Property.visibleForKnights(propertyName))
                {
                    AccumulatedInfo info = new AccumulatedInfo();
                    info.RealPropertyName = propertyName.ToString();
                    info.Name = Property.translate(propertyName);
                    
                    float value = 0;
                    if (unitIsSkeleton)
                    {
                        if (unit == null)
                        {
                            // The enum value's integer is the index into the basic property table.
                            value = Manager.GameStateManager.GameParams.SkeletonBasicProperties[(int)propertyName];
                        }
                        else
                        {
                            value = ((LogicalUnit)(unit.LogicalPart)).getPropertyValue(propertyName);
                        }
                    }
                    else
                    {
                        if (unit == null)
                        {
                            value = Manager.GameStateManager.GameParams.KnightBasicProperties[(int)propertyName];
                        }
                        else
                        {
                            value = ((LogicalUnit)(unit.LogicalPart)).getPropertyValue(propertyName);
                        }
                    }

                    if (unit == null)
                    {
                        float modificationValue = 0;
                        // Look for effects managing this property. If there is any, add its modification value to the modification value of this property.
                        foreach (EffectInstance effect in effects)
                        {
                            // Effects match by their TypeName string against the full type name.
                            // Each delta is apply(value) − value on the unmodified base, so deltas
                            // add instead of compounding: if two effects each map 100 to 110, the
                            // total is 120, not 121.
                            if (effect.TypeName == (typeof(PropertyModifierEffect).ToString()) && ((PropertyModifierEffect)effect).PropertyName == propertyName)
                            {
                                modificationValue += ((PropertyModifierEffect)effect).apply(value) - value;
                            }
                        }

                        // The summed value is passed through a new Property and its Current value
                        // read, just as the unit's value is below.
                        value = (new Property(propertyName, value + modificationValue)).Current;
                    }
                    else
                    {
                        value = (new Property(propertyName, value)).Current;
                    }

                    info.RealValue = value;
                    info.FormattedValue = Property.format(propertyName, value);
                    info.LightColor = Property.getFormatLightColor(propertyName);
                    info.DarkColor = Property.getFormatDarkColor(propertyName);
                    ret.Add(info);
                }
            }

            if (!unitIsSkeleton)
            {
                // Knight lists are passed through WaveModifierManager.addBindingHealth, and its
                // returned list replaces ret.
                ret = WaveModifierManager.addBindingHealth(ret);
            }

            return ret.ToArray();
        }

        public string getHighscoreData(string sep)
        {
            string ret = "";
            // Each field is followed by sep: rangeMin, rangeMax, the 15 ranks, then 15 slot
            // fields, where an empty slot gives only sep and a filled one its own data plus sep;
            // with sep ";" a fresh tree starts "1;5;0;0;".
            ret += rangeMin + sep + rangeMax + sep;
            foreach (int rank in ranks) ret += rank + sep;
            for (int i = 0; i < slots.Length; i++)
            {
                if (slots[i] != null) ret += slots[i].getHighscoreData(sep) + sep;
                else ret += sep;
            }
            return ret;
        }

        #endregion
    }
}
