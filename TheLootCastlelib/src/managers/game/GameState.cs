/*
 * Holds the player's progress for one run: level, skill points, money, experience, play time, the
 * five rooms and the wave modifiers. Money, skill points and experience change only through the
 * modify methods, which clamp or level up, inform the GUI and report to the quest manager.
 * resetGameState copies start values from GameParams, so that parameters object must exist before
 * a GameState is built. getHighscoreData flattens everything, including each room's data, into one
 * separator-delimited string.
 */
using System;
using System.Globalization;
using Microsoft.Xna.Framework;
using TheLootCastle.lib.managers.game.skillsystem;
using LORDELOR.common;
using Microsoft.Xna.Framework.Input;
using TheLootCastle.lib.agent.gui.skillmenu;
using TheLootCastle.lib.managers.game.wavemodifiers;

namespace TheLootCastle.lib.managers.game
{
    /// <summary>
    /// Konkrete Daten, die im Spielbildschirm bearbeitet werden können
    /// </summary>
    public class GameState
    {
        #region Variablen
        private int playerLevel;
        private int skillPoints;
        private int money;

        private int experience;
        private int experienceForNextLevel;

        /// <summary>
        /// Seconds played, summed in update and rounded for highscore data.
        /// </summary>
        private float played;
        #endregion

        #region Eigenschaften
        public int PlayerLevel { get { return playerLevel; } }
        public int SkillPoints { get { return skillPoints; } }
        public int Money { get { return money; } }
        public int Experience { get { return experience; } }
        public int ExperienceForNextLevel { get { return experienceForNextLevel; } }

        public string ExperienceLabel { get { return experience + "/" + experienceForNextLevel; } }
        public int WaveNumber { get { return Manager.MapManager.WaveNumber; } }

        public RoomState[] Rooms;
        public WaveModifierManager WaveModifiers;
        #endregion

        #region Konstruktor & Co.
        /// <summary>
        /// Creates rooms with ids 0 to 4, matching the names RoomState knows, then performs an
        /// initial reset.
        /// </summary>
        public GameState()
        {
            played = 0f;
               
            Rooms = new RoomState[5];
            for (int i = 0; i < Rooms.Length; i++)
            {
                Rooms[i] = new RoomState(i);
            }

            WaveModifiers = new WaveModifierManager();


            // Passes true so room prices are not recalculated here; price calculation looks rooms
            // up through Manager.GameStateManager.CurrentGameState rather than through this
            // object.
            resetGameState(true);
        }

        public void update(GameTime gameTime)
        {
            // Converts the frame's elapsed milliseconds to seconds; a 16 ms frame adds 0.016.
            played += (float)gameTime.ElapsedGameTime.TotalMilliseconds / 1000f;
        }

        /// <summary>
        /// Variablen erhalten die Anfangswerte
        /// </summary>
        public void resetGameState(bool initial)
        {
            // With initial false, each room also recalculates its prices after its reset.
            foreach (RoomState room in Rooms)
            {
                room.reset();
                if (!initial)
                {
                    room.resetPrices();
                }
            }


            
            GameParameters parameters = Manager.GameStateManager.GameParams;

            playerLevel = parameters.StartLevel;
            skillPoints = parameters.StartSkillPoints;
            money = parameters.StartMoney;

            experience = parameters.StartExperience;
            experienceForNextLevel = parameters.ExperienceForNextLevelBase;
            
            WaveModifiers.reset();

            played = 0f;
        }

        public void resetPrices()
        {
            foreach (RoomState room in Rooms)
            {
                room.resetPrices();
            }
        }
        #endregion


        #region Money & SkillPoints & Experience
        /// <summary>
        /// Applies a money change clamped at zero. Gains play a sound and count toward
        /// MoneyGathered, and every nonzero change reports the new balance to MoneyTotal. The GUI
        /// receives the requested offset rather than the applied one: with 30 money and an offset
        /// of -50, the balance becomes 0 while the GUI is told -50. A zero offset does nothing.
        /// </summary>
        public void modifyMoney(int offset)
        {
            if (offset != 0)
            {
                if (offset > 0)
                {
                    Manager.SoundManager.play(SoundManagerImpl.SoundNames.GenerateSkill);
                }

                money += offset;

                if (money < 0)
                {
                    money = 0;
                }

                Manager.GuiManager.notifyAddedMoney(offset);

                if (offset > 0)
                {
                    Manager.GameStateManager.Quests.notify(QuestManager.QuestType.MoneyGathered, offset);
                }
                Manager.GameStateManager.Quests.notify(QuestManager.QuestType.MoneyTotal, money);
            }
        }

        /// <summary>
        /// Follows modifyMoney but has no zero clamp and plays no sound; positive offsets count
        /// toward SkillPointsGathered, and the new total is always reported.
        /// </summary>
        public void modifySkillPoints(int offset)
        {
            if (offset != 0)
            {
                skillPoints += offset;
                Manager.GuiManager.notifyAddedSkillpoints(offset);
                if (offset > 0)
                {
                    Manager.GameStateManager.Quests.notify(QuestManager.QuestType.SkillPointsGathered, offset);
                }
                Manager.GameStateManager.Quests.notify(QuestManager.QuestType.SkillPointsTotal, skillPoints);
            }
        }
        /// <summary>
        /// Adds the experience, then lets validateExperience clamp it and process any level-ups
        /// before the quest manager is told about the gain.
        /// </summary>
        public void modifyExperience(int offset)
        {
            experience += offset;
            validateExperience();
            if (offset > 0)
            {
                Manager.GameStateManager.Quests.notify(QuestManager.QuestType.ExperienceGathered, offset);
            }
        }
        /// <summary>
        /// Each pass spends one level's requirement, grants SkillPointsPerLevel through the current
        /// game state, raises the level and grows the requirement by ExperienceForNextLevelFactor,
        /// floored. With base 1000 and factor 1.09, 2500 experience at level 1 first gives level 2
        /// with 1500 left and a requirement of 1090, then level 3 with 410 left and a requirement
        /// of 1188.
        /// </summary>
        private void validateExperience()
        {
            if (experience < 0)
            {
                experience = 0;
            }

            while (experience >= experienceForNextLevel)
            {
                Manager.SoundManager.play(SoundManagerImpl.SoundNames.LevelUp);
                experience -= experienceForNextLevel;
                Manager.GameStateManager.CurrentGameState.modifySkillPoints(Manager.GameStateManager.GameParams.SkillPointsPerLevel);
                playerLevel++;
                Manager.GameStateManager.Quests.notify(QuestManager.QuestType.LevelsGathered, 1);
                Manager.GameStateManager.Quests.notify(QuestManager.QuestType.LevelsTotal, playerLevel);

                experienceForNextLevel = (int)Math.Floor(
                    experienceForNextLevel * Manager.GameStateManager.GameParams.ExperienceForNextLevelFactor);

                Manager.GuiManager.notifyLevelUp();
            }
        }
        #endregion



        /// <summary>
        /// Fields come in this order, each followed by sep: rounded seconds played, wave number,
        /// level, skill points, money and experience. Each room's data follows in id order, then
        /// the wave modifiers' data. Readers depend on this order, so new fields belong at the end.
        /// </summary>
        public string getHighscoreData(string sep)
        {
            string data = "";
            data += ((int)Math.Round(played)).ToString(CultureInfo.InvariantCulture) + sep;
            data += WaveNumber.ToString() + sep;
            data += playerLevel.ToString() + sep;
            data += skillPoints.ToString() + sep;
            data += money.ToString() + sep;
            data += experience.ToString() + sep;
            foreach(RoomState room in Rooms){
                data += room.getHighscoreData(sep);
            }

            data += WaveModifiers.getHighscoreData(sep);

            return data;
        }
    }
}
