/*
 * Three skill offerings for one room's lottery. rotateSkills charges SkillRotationCost, fills all
 * three slots from the shared SkillGenerator within the room's skill tree range, and recalculates
 * the cost; buy hands out one skill and charges its price. The cost depends on the skill tree
 * minimum, the LotteryPrice quest rank and the room's lottery bonus, so RoomState calls
 * calculateRotationCost whenever that bonus changes. Money always moves through the current game
 * state, which clamps it and reports it.
 */
using System;
using TheLootCastle.lib.managers.game.skillsystem;
using Microsoft.Xna.Framework;
using LORDELOR.managers.draw;
using TheLootCastle.lib.agent.gui.skillmenu;
using Microsoft.Xna.Framework.Graphics;

namespace TheLootCastle.lib.managers.game
{
    /// <summary>
    /// Speichert die aktuelle Belegung der Lotterie eines Raums
    /// </summary>
    public class LotteryState
    {
        #region Variablen
        private Skill[] offerings;
        /// <summary>
        /// Holds the base factor 10 until calculateRotationCost replaces it with the computed cost.
        /// </summary>
        public int SkillRotationCost;

        private int roomId;
        /// <summary>
        /// Fixed multiplier of 10 in the cost formula; calculateRotationCost has a local variable
        /// of the same name for the quest factor and reaches this field through this.
        /// </summary>
        private int lotteryPriceFactor;
        #endregion

        #region Eigenschaften
        /// <summary>
        /// Uses less-or-equal, so a balance exactly equal to the cost still allows a rotation.
        /// </summary>
        public bool CanRotateSkills
        {
            get
            {
                return (SkillRotationCost <= Manager.GameStateManager.CurrentGameState.Money);
            }
        }

        private SkillGenerator skillGenerator
        {
            get
            {
                return Manager.GameStateManager.SkillGen;
            }
        }
        #endregion

        #region Konstruktor und Co.
        public LotteryState(int roomId)
        {
            this.roomId = roomId;
            
            lotteryPriceFactor = 10;
            SkillRotationCost = lotteryPriceFactor;

            offerings = new Skill[3];
        }

        public void reset()
        {
            for (int i = 0; i < offerings.Length; i++)
            {
                offerings[i] = null;
            }
        }
        #endregion

        /// <summary>
        /// Buy-Operation des Skillmodells im gegebenen Slot
        /// </summary>
        public Skill buy(int slotId)
        {
            // Returns null and changes nothing when the price exceeds the player's money. Callers
            // must check hasOffering first, because an empty slot fails at the BuyPrice read.
            Skill skillToReturn = null;

            int buycost = offerings[slotId].BuyPrice;

            if (buycost <= Manager.GameStateManager.CurrentGameState.Money)
            {
                Manager.GameStateManager.Quests.notify(roomId, QuestManager.QuestType.BuySkill, 1);
                Manager.GameStateManager.Quests.notify(roomId, QuestManager.QuestType.MoneySpend, buycost);
                // The skill is captured before clearOffering nulls the slot; reversing these steps
                // would charge the price and return null.
                skillToReturn = offerings[slotId];
                Manager.GameStateManager.CurrentGameState.modifyMoney(-buycost);
                clearOffering(slotId);
            }

            return skillToReturn;
        }

        /// <summary>
        /// Gibt true, falls im gegebenen Slot ein Skill liegt
        /// </summary>
        public bool hasOffering(int slotId)
        {
            return (offerings[slotId] != null);
        }

        public bool canBuyOffering(int slotId)
        {
            // An empty slot returns false here instead of failing, so this is the check to use
            // before buy.
            if (offerings[slotId] == null)
            {
                return false;
            }

            return (offerings[slotId].BuyPrice <= Manager.GameStateManager.CurrentGameState.Money);
        }

        /// <summary>
        /// Gibt den Skill im gegebenen Slot
        /// </summary>
        public Skill getOffering(int slotId)
        {
            return offerings[slotId];
        }

        /// <summary>
        /// Generiert bei Ausführung drei frische
        /// Angebote für den aktuellen Raum
        /// </summary>
        public void rotateSkills()
        {
            // There are two guards: the generator must be able to produce skills for this room,
            // and the player must afford the cost. Each failure shows its own warning at the
            // lottery position and changes nothing else.
            if (skillGenerator.canGenerateSkill(roomId))
            {
                if (CanRotateSkills)
                {
                    Manager.GuiManager.resetDraggedSkill();
                    Manager.SoundManager.play(SoundManagerImpl.SoundNames.GenerateSkill);

                    if (roomId == 0)
                    {
                        Manager.GuiManager.Tutorial.notifyLotteryClick();
                    }

                    for (int i = 0; i < offerings.Length; i++)
                    {
                        // All three offerings are replaced, whether or not they were bought; only
                        // the first is generated with maxAvailable set.
                        offerings[i] = generateSkill(i == 0);
                    }

                    // Charges and reports the cost that was shown before the rotation.
                    // calculateRotationCost runs only afterwards, so the next rotation may cost a
                    // different amount.
                    Manager.GameStateManager.CurrentGameState.modifyMoney(-SkillRotationCost);

                    Manager.GameStateManager.Quests.notify(roomId, QuestManager.QuestType.UseLottery, 1);
                    Manager.GameStateManager.Quests.notify(roomId, QuestManager.QuestType.MoneySpend, SkillRotationCost);

                    calculateRotationCost();

                    // The effects sit at fixed screen positions shifted by
                    // GuiSkillMenuManager.AdditionalOffset, the same vertical shift the warnings
                    // use.
                    Manager.DrawManager.Particles
                        .getEmitter(DrawManagerImpl.ParticleEmitterName.Lottery)
                        .emitAt(new Vector2(482, 518 + GuiSkillMenuManager.AdditionalOffset));

                    Manager.GuiManager.addIconFadeEffect(new Vector2(272, 504 + GuiSkillMenuManager.AdditionalOffset), 0.3f);
                    Manager.GuiManager.addIconFadeEffect(new Vector2(335, 504 + GuiSkillMenuManager.AdditionalOffset), 0.3f);
                    Manager.GuiManager.addIconFadeEffect(new Vector2(398, 504 + GuiSkillMenuManager.AdditionalOffset), 0.3f);


                }
                else
                {
                    Manager.GuiManager.showSlideText(GuiManagerImpl.SlideTextType.Warning,
                                                     "Not enough money!",
                                                     new Vector2(482, 518 + GuiSkillMenuManager.AdditionalOffset));
                }
            }
            else
            {
                Manager.GuiManager.showSlideText(GuiManagerImpl.SlideTextType.Warning,
                                                 "No skills available in this room!",
                                                 new Vector2(482, 518 + GuiSkillMenuManager.AdditionalOffset));
            }

        }

        /// <summary>
        /// Wird zu Spielstart ausgeführt, nachdem einmalig ein Raum ausgewählt wurde
        /// </summary>
        public void resetPrices()
        {
            calculateRotationCost();
        }

        /// <summary>
        /// The cost is floor(questFactor × RangeMin × 10 × (1 − lottery bonus)). The quest factor
        /// is 1 without an active LotteryPrice rank and 2, 3 or 6 for ranks 0 to 2. With RangeMin 3
        /// and a bonus of 0.5, the cost is 15, or 45 at rank 1. getBonus caps the bonus at 0.99, so
        /// at least a hundredth of the price remains before flooring.
        /// </summary>
        public void calculateRotationCost()
        {
            RoomState currentRoom = Manager.GameStateManager.CurrentGameState.Rooms[roomId];
            float lotteryPriceFactor = 1f;
            if (QuestManager.activeRank(14) >= 0) // quest "Just One More"
            {
                switch (QuestManager.activeRank(14))
                {
                    case 0:
                        lotteryPriceFactor = 2f;
                        break;
                    case 1:
                        lotteryPriceFactor = 3f;
                        break;
                    case 2:
                        lotteryPriceFactor = 6f;
                        break;
                }

            }
            SkillRotationCost = (int)Math.Floor(lotteryPriceFactor * currentRoom.SkillTree.RangeMin * this.lotteryPriceFactor * (1 - currentRoom.getBonus(RoomState.BonusType.Lottery)));
        }

        /// <summary>
        /// Generiert ein frisches Skillmodell für eine Anzeige in der Lotterie
        /// </summary>
        private Skill generateSkill(bool maxAvailable)
        {
            // Reads the tree's range and its highest available line level at generation time, so
            // changes to the tree affect the next rotation.
            SkillTreeState tree = Manager.GameStateManager.CurrentGameState.Rooms[roomId].SkillTree;
            return skillGenerator.generateSkill(
                roomId,
                tree.RangeMin,
                tree.RangeMax,
                tree.MaxAvailableLineLevel,
                maxAvailable);
        }


        /// <summary>
        /// Entfernt das Skillmodell im Angebotsslot mit der übergebenen Id
        /// </summary>
        public void clearOffering(int slotId)
        {
            offerings[slotId] = null;
        }

        /// <summary>
        /// Fügt einem Angebotsslot ein Angebot hinzu
        /// </summary>
        public void addOffering(int slotId, Skill skill)
        {
            offerings[slotId] = skill;
        }
    }
}
