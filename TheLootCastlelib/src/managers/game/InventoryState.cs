/*
 * Ten skill slots for one room, where null marks an empty slot. Skills go into the first free slot
 * or a chosen one. Selling credits the floored share of the buy price without touching the slots,
 * so the caller clears the slot itself. The room id is used only in quest notifications.
 */
using System;
using TheLootCastle.lib.managers.game.skillsystem;
using TheLootCastle.lib.agent.gui.skillmenu;

namespace TheLootCastle.lib.managers.game
{
    /// <summary>
    /// Speichert die aktuelle Belegung des Inventars eines Raums
    /// </summary>
    public class InventoryState
    {
        private Skill[] slots;
        private int roomId;

        /// <summary>
        /// True only when no slot is null; a single gap makes it false.
        /// </summary>
        public bool IsFull
        {
            get
            {
                foreach (Skill skill in slots)
                {
                    if (skill == null)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public bool IsEmpty
        {
            get
            {
                foreach (Skill skill in slots)
                {
                    if (skill != null)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public InventoryState(int roomId)
        {
            this.roomId = roomId;
            slots = new Skill[10];
        }

        public void reset()
        {
            for (int i = 0; i < slots.Length; i++)
            {
                slots[i] = null;
            }
        }


        /// <summary>
        /// true, falls im Inventarslot mit der übergebenen Id etwas liegt
        /// </summary>
        public bool hasSlotContent(int slotId)
        {
            // Slot ids run from 0 to 9; any other id throws IndexOutOfRangeException here and in
            // the other slot methods.
            return (slots[slotId] != null);
        }

        /// <summary>
        /// Gibt den Inhalt des Inventarslots mit der übergebenen Id zurück
        /// </summary>
        public Skill getSlotContent(int slotId)
        {
            return slots[slotId];
        }


        /// <summary>
        /// Legt das übergebene Skillmodell in den ersten freien Inventarslot
        /// </summary>
        public void addSlotContent(Skill skill)
        {
            // When every slot is taken, the skill is not stored and nothing signals it, so callers
            // should check IsFull first.
            for (int i = 0; i < slots.Length; i++)
            {
                if (slots[i] == null)
                {
                    slots[i] = skill;
                    return;
                }
            }
        }

        /// <summary>
        /// Legt das übergebene Skillmodell in einen bestimmten Inventarslot
        /// </summary>
        public void addSlotcontent(int slotId, Skill skill)
        {
            // Overwrites whatever the slot held.
            slots[slotId] = skill;
        }


        /// <summary>
        /// Sell-Operation des Skillmodells im Raum
        /// </summary>
        public void sell(Skill skill)
        {
            // The money credited is floored while SellMoney receives the rounded value: a buy
            // price of 58 gives 11.6, so 11 money is added and 12 is reported.
            float sellPriceDouble = skill.BuyPrice * Manager.GameStateManager.GameParams.SkillSellFactor;
            int sellPrice = (int)Math.Floor(sellPriceDouble);
            Manager.GameStateManager.CurrentGameState.modifyMoney(sellPrice);
            Manager.GameStateManager.Quests.notify(roomId, QuestManager.QuestType.SoldSkills, 1);
            Manager.GameStateManager.Quests.notify(roomId,QuestManager.QuestType.SellMoney, (long) Math.Round(sellPriceDouble));
        }

        /// <summary>
        /// Leert einen Inventarslot
        /// </summary>
        public void clearSlotContent(int slotId)
        {
            slots[slotId] = null;
        }


        public string getHighscoreData(string sep)
        {
            string data = "";
            // Every slot adds a trailing separator, and an empty slot adds only the separator, so
            // empty slots still appear in the output.
            for (int i = 0; i < slots.Length; i++)
            {
                if (slots[i] != null)
                {
                    data += slots[i].getHighscoreData(sep) + sep;
                }
                else
                {
                    data += sep;
                }
            }
            return data;
        }
    }
}
