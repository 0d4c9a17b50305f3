/*
 * Bundles one room's inventory, lottery and skill tree with its name and bonus table. reset and
 * resetPrices pass through to those three parts. Bonuses accumulate through registerBonus and
 * unregisterBonus, and Lottery and Unlock changes trigger an immediate recalculation of the
 * lottery cost or the tree's unlock price. getHighscoreData appends the inventory data, then the
 * skill tree data.
 */
using System;
using System.Collections.Generic;
using TheLootCastle.lib.managers.game.skillsystem;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using TheLootCastle.lib.agent.gui.skillmenu;
using LORDELOR.common;

namespace TheLootCastle.lib.managers.game
{
    public class RoomState
    {
        #region Enthält die verschiedenen BonusTypen
        /// <summary>
        /// Order matters: resetBonuses starts every member before RarityWhite at 0 and every later
        /// member at 1, so a new type's starting value depends on which side of RarityWhite it is
        /// placed.
        /// </summary>
        public enum BonusType
        {
            Lottery,
            Unlock,
            Buy,

            RarityWhite,
            RarityGreen,
            RarityBlue,
            RarityPurple,
            RarityOrange,
            RarityRed,
        }
        #endregion

        #region Variablen
        private string roomName;
        private int roomId;
        #endregion

        #region Eigenschaften
        public string RoomName { get { return roomName; } }
        public int RoomId { get { return roomId; } }

        public InventoryState Inventory;
        public LotteryState Lottery;
        public SkillTreeState SkillTree;

        /// <summary>
        /// Raw sums indexed by BonusType; getBonus clamps only when reading, so stored values can
        /// exceed the clamp range.
        /// </summary>
        private float[] bonuses;

        public string EffectTexts { get { return SkillTree.getShortEffectTexts(); } }
        #endregion

        #region Konstruktor & Co.
        public RoomState(int roomId)
        {
            this.roomId = roomId;
            roomName = getRoomName(roomId);
            Inventory = new InventoryState(roomId);
            Lottery = new LotteryState(roomId);
            SkillTree = new SkillTreeState(roomId);
            // Runs after the three parts are built. The lottery cost is not computed here, because
            // that calculation reads this room through the current game state.
            resetBonuses();
        }

        public void reset()
        {
            Inventory.reset();
            Lottery.reset();
            SkillTree.reset();
            resetBonuses();
        }

        public void resetPrices()
        {
            Lottery.resetPrices();
            SkillTree.resetPrices();
        }


        public void resetBonuses()
        {
            // Reallocates the array at the enum's size, so adding a BonusType needs no size change
            // here.
            bonuses = new float[Enum.GetValues(typeof(BonusType)).Length];
            for (int i = 0; i < (int)BonusType.RarityWhite; i++)
            {
                bonuses[i] = 0f;
            }
            for (int i = (int)BonusType.RarityWhite; i < bonuses.Length; i++)
            {
                bonuses[i] = 1f;
            }
        }
        #endregion

        #region Helper

        /// <summary>
        /// Gibt die EffektTexte eines Raums
        /// </summary>
        public List<string> getEffectTextsForRoom(int roomId)
        {
            return SkillTree.getShortEffectTextsForRoom(roomId);
        }

        /// <summary>
        /// Aktiviert einen Effekt in diesem Raum
        /// </summary>
        public void activateRoomSkill(EffectInstance effect, GameTime gameTime)
        {
            effect.wakeUpOnRoom(gameTime, roomId);
        }

        public void deactivateRoomSkill(EffectInstance effect, GameTime gameTime)
        {
            effect.killOnRoom(gameTime, roomId);
        }

        /// <summary>
        /// Gibt den Rückgabewert eines Bonuses des Raums zurück
        /// </summary>
        public float getBonus(BonusType type)
        {
            // Lottery, Unlock and Buy are clamped to 0..0.99, and rarity values pass through
            // unclamped. Two lottery bonuses of 0.6 store 1.2 but read as 0.99; unregistering one
            // restores 0.6, because the raw sum is kept.
            float bonus = bonuses[(int)type];

            switch (type)
            {
                case BonusType.Lottery:
                case BonusType.Unlock:
                case BonusType.Buy:
                    {
                        bonus = Util.forceFloat(bonus, 0f, 0.99f);
                        break;
                    }
            }

            return bonus;
        }

        /// <summary>
        /// Registriert einen Bonus in einem bestimmten Raum.
        /// Zum aktiveren wird bonus positiv zum deaktivieren negativ weitergegeben
        /// </summary>
        public void registerBonus(BonusType type, float bonus)
        {
            // Changes accumulate, so each registration needs a matching unregisterBonus call with
            // the same value to undo it.
            bonuses[(int)type] += bonus;
            updateBonus(type);
        }
        /// <summary>
        /// Deaktiviert einen Bonus
        /// </summary>
        public void unregisterBonus(BonusType type, float bonus)
        {
            bonuses[(int)type] -= bonus;
            updateBonus(type);
        }
        /// <summary>
        /// Wird aufgerufen, wenn ein Bonus aktiviert bzw. deaktiviert wird
        /// </summary>
        private void updateBonus(BonusType type)
        {
            // Only Unlock and Lottery trigger a recalculation; other types cause no update here.
            switch (type)
            {
                case BonusType.Unlock:
                    {
                        SkillTree.calculateUnlockPrice();
                        break;
                    }
                case BonusType.Lottery:
                    {
                        Lottery.calculateRotationCost();
                        break;
                    }
            }
        }

        /// <summary>
        /// Gibt den Namen des Raums zurück
        /// </summary>
        private String getRoomName(int roomId)
        {
            // Ids 0 to 4 have names, and any other id yields "Unknown".
            switch (roomId)
            {
                case 0:
                    return "The Barracks";
                case 1:
                    return "The Kitchen";
                case 2:
                    return "The Laboratory";
                case 3:
                    return "The Altar";
                case 4:
                    return "The Throne";
                default:
                    return "Unknown";
            }
        }
        #endregion

        public string getHighscoreData(string sep)
        {
            // Lottery offerings and bonuses are not part of this data.
            string data = "";
            data += Inventory.getHighscoreData(sep);
            data += SkillTree.getHighscoreData(sep);
            return data;
        }
    }
}
