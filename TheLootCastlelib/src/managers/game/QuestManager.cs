/*
 * Tracks quest progress for the game. The constructor builds a fixed set of story quests and
 * staged side quests, each backed by Condition objects that build up values reported through
 * notify. QuestsPerType maps each QuestType to the quests whose first condition listens to it, so
 * notify only updates quests interested in that event. When a notification moves a quest to
 * another stage, a message is sent to Manager.GuiManager. getQuests and loadQuests turn per-stage
 * progress and best values into QuestData arrays and back, matched by quest identifier, and
 * loadQuests then rebuilds the type lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using TheLootCastle.lib.agent.map;
using TheLootCastle.lib.managers.game.skillsystem;

/// <summary>
/// This class is responsible for handling the quest system.
/// </summary>
namespace TheLootCastle.lib.managers.game
{
    /// <summary>
    /// Owns every Quest instance. The constructor has to finish before notify is called, because
    /// notify indexes QuestsPerType, and the constructor creates it as its last step.
    /// </summary>
    public class QuestManager
    {
        // Verses of the story.
        public string[] StoryTexts;

        // Quests of the story arc. These quests need to be in an array (although the class is the following)
        // to allow easy detection of the current stage.
        public QuestManager.Quest[] StoryQuests;

        // Side quests only accessible from the quest ledger.
        public QuestManager.Quest[] NonStoryQuests;

        // Contains the quests which listen to each quest type.
        public List<QuestManager.Quest>[] QuestsPerType;

        // Initializes all the quests.
        public QuestManager()
        {
            // Twenty-four verse lines kept as plain data; nothing in this class reads them after
            // they are assigned.
            StoryTexts = new string[]{
                "Once upon a time,", "In a land far, far away,", "A vast and ugly slime,", "Made its evil play.",
                "Dropped out of an artifact,", "It spread its evil seed,", "The people now undead,", "A demon made of greed.",
                "The king of our castle,", "Once a man of proud,", "His own greed was a dazzle,", "But no, he is not cowed.",
                "The demon yelled: all is mine,", "To satisfy my greed,", "Richness was his heart,", "And looting was his beat.",
                "Since then, they have to gather,", "As many loot they can,", "Its worth, it doesn't matter,", "They want to break the ban.",
                "The other kingdoms signed,", "So that many risk their health,", "All their kings got wind,", "Of the castle's fabulous wealth."
            };

            // Identifiers 0 to 8 match the array positions, and notify relies on this: any
            // identifier below StoryQuests.Length is treated as a story quest. Each story quest
            // has one condition, so its CurrentStage is only -1 or 0, and its Rewards array holds
            // just the empty string passed here. Entries 1, 4 and 7 bind the wave count to one
            // room with resetOnWrongRoom set, which also makes them listen to RankSkill. Entry 8
            // keeps the largest MaxHealth value reported instead of adding values up.
            StoryQuests = new QuestManager.Quest[]{
                new QuestManager.Quest(0, "Helplessness", 8, new QuestManager.ConditionQuest(
                    QuestManager.QuestType.SurviveWaves, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 25), "Survive some waves in one game.", "", true),
                new QuestManager.Quest(1, "Enliven the Forges", 5, new QuestManager.ConditionQuest(
                    QuestManager.RoomRelation.Barracks, true, QuestManager.QuestType.SurviveWaves, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 20), "Survive waves only using the barracks.", "", true),
                new QuestManager.Quest(2, "Fatten the Slime", 101, new QuestManager.ConditionQuest(
                    QuestManager.QuestType.MoneyGathered, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 500000), "Get a lot of money in one game.", "", true),
                new QuestManager.Quest(3, "Sprouting Courage", 10, new QuestManager.ConditionQuest(
                    QuestManager.QuestType.SurviveWaves, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 50), "Survive many waves in one game.", "", true),
                new QuestManager.Quest(4, "Fire the Kettles", 67, new QuestManager.ConditionQuest(
                    QuestManager.RoomRelation.Laboratory, true, QuestManager.QuestType.SurviveWaves, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 30), "Survive waves only using the laboratory.", "", true),
                new QuestManager.Quest(5, "A Glimmer of Hope", 54, new QuestManager.ConditionQuest(
                    QuestManager.QuestType.ActivateOrangeSkill, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 5), "Activate orange skills.", "", false),
                new QuestManager.Quest(6, "The Resistance", 112, new QuestManager.ConditionQuest(
                    QuestManager.QuestType.SurviveWaves, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 100), "Survive a lot of waves in one game.", "", true),
                new QuestManager.Quest(7, "Flush the Sacrifices", 97, new QuestManager.ConditionQuest(
                    QuestManager.RoomRelation.Altar, true, QuestManager.QuestType.SurviveWaves, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 40), "Survive waves only using the altar.", "", true),
                new QuestManager.Quest(8, "Brim Over", 113, new QuestManager.ConditionQuest(
                    QuestManager.QuestType.MaxHealth, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 50000, QuestManager.ConditionQuest.OverwriteType.Max), "Have a skeleton with a lot of health.", "", false)
            };
            // Identifiers continue from 9 to 34, right after the story quests. Each side quest has
            // three GreaterOrEqual conditions on one QuestType with rising targets. Only the first
            // condition's type is registered, but all three get the same notifications and each
            // keeps its own total. NextReward shows index CurrentStage + 1 of the four reward
            // strings. Index 0 is shown before the first target is met, and index 3 once all three
            // targets are met.
            NonStoryQuests = new QuestManager.Quest[]{
                new QuestManager.Quest(9,
                    "Knightmare",
                    new QuestManager.ConditionQuest(QuestManager.QuestType.KnightDeaths, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 1000),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.KnightDeaths, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 2500),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.KnightDeaths, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 50000),
                    "Knights died",
                    new string[]{"+5 knights per wave (reward)", "+5 knights per wave", "+10 knights per wave", "+15 knights per wave" },
                    false),
                new QuestManager.Quest(10,
                    "And Death",
                    new QuestManager.ConditionQuest(QuestManager.QuestType.SkeletonDeaths, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 500),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.SkeletonDeaths, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 5000),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.SkeletonDeaths, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 25000),
                    "Skeletons died",
                    new string[]{"+1 skeleton per room (reward)", "+1 skeleton per room", "+2 skeletons per room", "+4 skeletons per room" },
                    false),
                new QuestManager.Quest(11,
                    "Big Boys",
                    new QuestManager.ConditionQuest(QuestManager.QuestType.BossDeaths, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 50),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.BossDeaths, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 1000),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.BossDeaths, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 5000),
                    "Knight bosses killed",
                    new string[]{"+100% health for bosses (reward)", "+100% health for bosses", "+200% health for bosses", "+500% health for bosses"},
                    false),
                new QuestManager.Quest(12,
                    "Long live the...",
                    new QuestManager.ConditionQuest(QuestManager.QuestType.KingDeaths, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 10),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.KingDeaths, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 50),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.KingDeaths, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 150),
                    "Lost games",
                    new string[]{"-25% respawn time for skeletons", "-25% respawn time for skeletons", "-50% respawn time for skeletons", "-100% respawn time for skeletons" },
                    false),
                new QuestManager.Quest(13,
                    "Slaughterman",
                    new QuestManager.ConditionQuest(QuestManager.QuestType.Damage, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 10000000),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.Damage, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 100000000),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.Damage, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 500000000),
                    "Damage done",
                    new string[]{"+25% dmg for skeletons (reward)", "+25% dmg for skeletons", "+50% dmg for skeletons", "+75% dmg for skeletons" },
                    false),
                new QuestManager.Quest(14,
                    "7x",
                    new QuestManager.ConditionQuest(QuestManager.QuestType.CritDamage, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 10000000),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.CritDamage, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 100000000),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.CritDamage, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 500000000),
                    "Critical damage done",
                    new string[]{"+100% skeleton crit. mult. (reward)", "+100% skeleton crit. mult.", "+200% skeleton crit. mult.", "+500% skeleton crit. mult." },
                    false),
                new QuestManager.Quest(15,
                    "Wall of Bones",
                    new QuestManager.ConditionQuest(QuestManager.QuestType.BlockDamage, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 100000),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.BlockDamage, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 1000000),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.BlockDamage, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 5000000),
                    "Damage blocked",
                    new string[]{"+25% skeleton reduct. (reward)", "+25% skeleton reduct.", "+50% skeleton reduct.", "+100% skeleton reduct." },
                    false),
                new QuestManager.Quest(16,
                    "Milk is Vital",
                    new QuestManager.ConditionQuest(QuestManager.QuestType.Heal, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 1000000),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.Heal, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 5000000),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.Heal, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 10000000),
                    "Damage healed",
                    new string[]{"+100% skeleton health (reward)", "+100% skeleton health", "+200% skeleton health", "+500% skeleton health" },
                    false),
                new QuestManager.Quest(17,
                    "Nobrainer",
                    new QuestManager.ConditionQuest(QuestManager.QuestType.ExperienceGathered, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 1000000),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.ExperienceGathered, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 5000000),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.ExperienceGathered, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 15000000),
                    "Experience gained",
                    new string[]{"+50% exp. given (reward)", "+50% exp. given", "+100% exp. given", "+200% exp. given" },
                    false),
                new QuestManager.Quest(18,
                    "Death Grant",
                    new QuestManager.ConditionQuest(QuestManager.QuestType.MoneyGathered, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 1000000),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.MoneyGathered, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 2500000),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.MoneyGathered, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 10000000),
                    "Money gained",
                    new string[]{"+50% money given (reward)", "+50% money given", "+100% money given", "+200% money given" },
                    false),
                new QuestManager.Quest(19,
                    "Last Day on Earth",
                    new QuestManager.ConditionQuest(QuestManager.QuestType.MoneySpend, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 500000),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.MoneySpend, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 1000000),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.MoneySpend, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 5000000),
                    "Money spent",
                    new string[]{"+1000 money at start (reward)", "+1000 money at start", "+10000 money at start", "+100000 money at start" },
                    false),
                new QuestManager.Quest(20,
                    "Shake It",
                    new QuestManager.ConditionQuest(QuestManager.QuestType.RankSkill, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 500),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.RankSkill, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 2500),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.RankSkill, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 10000),
                    "Skill points spend",
                    new string[]{"+10 start skill points (reward)", "+10 start skill points", "+50 start skill points", "+100 start skill points" },
                    false),

                // New quests
                new QuestManager.Quest(21,
                    "Tsunami",
                    new QuestManager.ConditionQuest(QuestManager.QuestType.SurviveWaves, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 50),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.SurviveWaves, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 75),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.SurviveWaves, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 100),
                    "Waves survived in a game",
                    new string[]{"wave every 50s (reward)", "wave every 50s", "wave every 40s", "wave every 25s" },
                    true),
                new QuestManager.Quest(22,
                    "Ding!",
                    new QuestManager.ConditionQuest(QuestManager.QuestType.LevelsGathered, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 50),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.LevelsGathered, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 75),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.LevelsGathered, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 110),
                    "Levels gathered in a game",
                    new string[]{"+5 skill p. per l-up (reward)", "+5 skill p. per l-up", "+10 skill p. per l-up", "+20 skill p. per l-up" },
                    true),
                new QuestManager.Quest(23,
                    "Just One More",
                    new QuestManager.ConditionQuest(QuestManager.QuestType.UseLottery, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 10000),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.UseLottery, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 20000),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.UseLottery, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 50000),
                    "Lottery used",
                    new string[]{"+100% lottery price (reward)", "+100% lottery price", "+200% lottery price", "+500% lottery price" },
                    false),
                new QuestManager.Quest(24,
                    "Overpowered",
                    new QuestManager.ConditionQuest(QuestManager.QuestType.UseUnlock, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 100),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.UseUnlock, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 500),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.UseUnlock, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 2000),
                    "Stage unlocking used",
                    new string[]{"+100% unlock price (reward)", "+100% unlock price", "+200% unlock price", "+500% unlock price" },
                    false),
                new QuestManager.Quest(25,
                    "Cash Cow",
                    new QuestManager.ConditionQuest(QuestManager.QuestType.BuySkill, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 500),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.BuySkill, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 1000),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.BuySkill, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 5000),
                    "Skills bought",
                    new string[]{"+50% skill buy cost (reward)", "+50% skill buy cost", "+100% skill buy cost", "+200% skill buy cost" },
                    false),
                new QuestManager.Quest(26,
                    "Crap? Crap! Crap!",
                    new QuestManager.ConditionQuest(QuestManager.QuestType.SoldSkills, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 50),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.SoldSkills, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 100),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.SoldSkills, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 250),
                    "Skills sold",
                    new string[]{"-25% skill buy cost (reward)", "-25% skill buy cost", "-50% skill buy cost", "-100% skill buy cost" },
                    false),
                new QuestManager.Quest(27,
                    "Skilled Player",
                    new QuestManager.ConditionQuest(QuestManager.QuestType.ActivateSkill, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 100),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.ActivateSkill, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 500),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.ActivateSkill, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 2000),
                    "Skills activated",
                    new string[]{"no throne available (reward)", "no throne available", "neither altar nor throne", "barracks only" },
                    false),
                new QuestManager.Quest(28,
                    "Unusual Heights",
                    new QuestManager.ConditionQuest(QuestManager.QuestType.MaxStageLevel, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 25),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.MaxStageLevel, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 50),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.MaxStageLevel, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 110),
                    "Stage level reached in a game",
                    new string[]{"req. lvl -25% (reward)", "req. lvl -25%", "req. lvl -50%", "req. lvl -100%" },
                    true),
                new QuestManager.Quest(29,
                    "Garbage Hunter",
                    new QuestManager.ConditionQuest(QuestManager.QuestType.ActivateWhiteSkill, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 100),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.ActivateWhiteSkill, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 200),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.ActivateWhiteSkill, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 400),
                    "White skills activated",
                    new string[]{"+100% drop chance white (reward)", "+100% drop chance white", "+200% drop chance white", "+1000% drop chance white" },
                    false),
                new QuestManager.Quest(30,
                    "Pensioned Hunter",
                    new QuestManager.ConditionQuest(QuestManager.QuestType.ActivateGreenSkill, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 90),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.ActivateGreenSkill, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 180),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.ActivateGreenSkill, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 360),
                    "Green skills activated",
                    new string[]{"+100% drop chance green (reward)", "+100% drop chance green", "+200% drop chance green", "+1000% drop chance green" },
                    false),
                new QuestManager.Quest(31,
                    "Rarity Hunter",
                    new QuestManager.ConditionQuest(QuestManager.QuestType.ActivateBlueSkill, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 75),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.ActivateBlueSkill, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 150),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.ActivateBlueSkill, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 300),
                    "Blue skills activated",
                    new string[]{"+100% drop chance blue (reward)", "+100% drop chance blue", "+200% drop chance blue", "+1000% drop chance blue" },
                    false),
                new QuestManager.Quest(32,
                    "Epic Hunter",
                    new QuestManager.ConditionQuest(QuestManager.QuestType.ActivatePurpleSkill, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 50),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.ActivatePurpleSkill, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 100),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.ActivatePurpleSkill, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 200),
                    "Purple skills activated",
                    new string[]{"+100% drop chance purple (reward)", "+100% drop chance purple", "+200% drop chance purple", "+1000% drop chance purple" },
                    false),
                new QuestManager.Quest(33,
                    "Artifact Hunter",
                    new QuestManager.ConditionQuest(QuestManager.QuestType.ActivateOrangeSkill, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 10),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.ActivateOrangeSkill, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 20),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.ActivateOrangeSkill, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 40),
                    "Orange skills activated",
                    new string[]{"+100% drop chance orange (reward)", "+100% drop chance orange", "+200% drop chance orange", "+1000% drop chance orange" },
                    false),
                new QuestManager.Quest(34,
                    "Seer of the Unseen",
                    new QuestManager.ConditionQuest(QuestManager.QuestType.ActivateRedSkill, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 1),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.ActivateRedSkill, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 2),
                    new QuestManager.ConditionQuest(QuestManager.QuestType.ActivateRedSkill, QuestManager.ConditionQuest.Comparer.GreaterOrEqual, 4),
                    "Red skills activated",
                    new string[]{"+1000% drop chance red (reward)", "+1000% drop chance red", "+10000% drop chance red", "+100000% drop chance red" },
                    false)
            };

            // Initialize quests
            initializeQuestsPerType();
        }

        // Resets all quests.
        public void reset()
        {
            // Every quest is offered the reset, but each one decides by its ResetPerSession flag.
            // Of the quests built here, the ones that clear are the story quests other than 5 and
            // 8, plus side quests 21, 22 and 28.
            foreach (QuestManager.Quest quest in StoryQuests) quest.reset();
            foreach (QuestManager.Quest quest in NonStoryQuests) quest.reset();
        }

        // Initializes the quest per type array.
        private void initializeQuestsPerType()
        {
            // Reset listened types
            QuestsPerType = new List<Quest>[Enum.GetValues(typeof(QuestManager.QuestType)).Length];
            // One list per QuestType member. Enum members take consecutive values from 0, so
            // (int)qtype is a valid index for every member.
            for (int i = 0; i < QuestsPerType.Length; i++) QuestsPerType[i] = new List<Quest>();
            foreach (QuestManager.Quest quest in StoryQuests)
            {
                // ListeningTypes holds only the types of the quest's first condition. A
                // notification of a type used only by a later stage condition never reaches the
                // quest.
                foreach (QuestManager.QuestType qtype in quest.ListeningTypes)
                {
                    // The Contains check keeps one entry per quest even when a condition lists the
                    // same type twice, for example a ConditionOperator whose two children listen
                    // to the same type. Without it, notify would deliver the value to that quest
                    // twice.
                    if (!QuestsPerType[(int)qtype].Contains(quest)) QuestsPerType[(int)qtype].Add(quest);
                }
            }
            // Same registration for side quests. Within each list, quests appear in array order,
            // story quests first, and that is the order in which notify visits them.
            foreach (QuestManager.Quest quest in NonStoryQuests)
            {
                foreach (QuestManager.QuestType qtype in quest.ListeningTypes)
                {
                    if (!QuestsPerType[(int)qtype].Contains(quest)) QuestsPerType[(int)qtype].Add(quest);
                }
            }
        }

        // Notifies all quests which listen to that type.
        public void notify(QuestManager.QuestType type, long progress)
        {
            // Reports the event with RoomRelation.None. Room-bound conditions with
            // ResetOnWrongRoom still count their own type. However, a RankSkill value sent this
            // way clears their Progress, because None shares no bit with any room.
            notify(QuestManager.RoomRelation.None, type, progress);
        }

        // Notifies all quests which listen to that type.
        public void notify(int roomId, QuestManager.QuestType type, long progress)
        {
            // Room ids 0 to 4 map to the five rooms in declaration order. Any other id, negative
            // ones included, stays RoomRelation.None and is handled as a notification from no
            // room.
            QuestManager.RoomRelation room = QuestManager.RoomRelation.None;
            switch (roomId)
            {
                case 0:
                    room = QuestManager.RoomRelation.Barracks;
                    break;
                case 1:
                    room = QuestManager.RoomRelation.Kitchen;
                    break;
                case 2:
                    room = QuestManager.RoomRelation.Laboratory;
                    break;
                case 3:
                    room = QuestManager.RoomRelation.Altar;
                    break;
                case 4:
                    room = QuestManager.RoomRelation.Throne;
                    break;
            }
            notify(room, type, progress);
        }

        // Notifies all quests which listen to that type.
        public void notify(QuestManager.RoomRelation room, QuestManager.QuestType type, long progress)
        {
            // Only quests registered for this type are visited. QuestsPerType must already exist,
            // which the constructor and loadQuests ensure.
            foreach (QuestManager.Quest quest in QuestsPerType[(int)type])
            {
                // The stage is read before and after the update, so a message is sent only when
                // this notification changes it. The conditions built here use GreaterOrEqual and
                // Best never falls, so a change is always a rise. A jump over several stages at
                // once still produces a single message carrying the new stage.
                int prevStage = quest.CurrentStage;
                quest.notifyProgress(room, type, progress);
                if (prevStage != quest.CurrentStage)
                {
                    // Depends on identifiers being assigned in order, story quests first from 0. A
                    // side quest with an identifier below StoryQuests.Length would be reported as
                    // a story quest.
                    bool isStory = quest.Identifier < StoryQuests.Length;

                    // The last argument uses integer division. For story quest 4 it is 4 / 3 = 1.
                    // For side quest 30 it is (30 - 9) / 16 = 1, and for side quest 20 it is (20 -
                    // 9) / 16 = 0.
                    Manager.GuiManager.showQuestMessage(quest.Name, isStory, quest.CurrentStage, isStory ? quest.Identifier / 3 : (quest.Identifier - StoryQuests.Length) / 16);
                }
            }
        }

        /// <summary>
        /// Gets the EffectInstances of all active quests.
        /// </summary>
        /// <returns>the EffectInstances of all active quests</returns>
        public List<EffectInstance> getUnitEffects(bool isSkeleton, bool isBoss)
        {
            // Holds the percentage for the health effect. It starts at 0 and stays 0 when the rank
            // is not 0, 1 or 2.
            Single val = 0f;

            List<EffectInstance> effects = new List<EffectInstance>();
            // activeRank returns -1 when the quest at index 2 is not activated, so the block runs
            // only for an activated quest. Given the two checks, the list stays empty unless the
            // unit is a boss that is not a skeleton.
            if (activeRank(2) >= 0 && !isSkeleton)
            { // knights
                if (isBoss)
                { // bosses only
                    // Rank 0 gives 1, rank 1 gives 2 and rank 2 gives 5, applied as a percentage
                    // effect; for example, rank 1 yields a Health effect of 2f. activeRank is
                    // called again here and reads the same GuiManager state a second time.
                    switch (activeRank(2))
                    {
                        case 0:
                            val = 1f;
                            break;
                        case 1:
                            val = 2f;
                            break;
                        case 2:
                            val = 5f;
                            break;
                    }
                    // The effect comes from the skill generator held by Manager.GameStateManager,
                    // so that manager must exist whenever a boss asks for effects.
                    effects.Add(Manager.GameStateManager.SkillGen.generateEffect(Property.PropertyName.Health, val, EffectInstance.Percentage.Percentage));
                }
            }
            // An empty list is returned, never null, when no effect applies.
            return effects;
        }

        /// <summary>
        /// Gets the quest progress by index if the quest is active
        /// </summary>
        /// <param name="questIndex"></param>
        /// <returns>the quest progress or -1</returns>
        public static int activeRank(int questIndex)
        {
            // Reads activation and progress from GuiManager's quest data rather than from this
            // instance, which is why the method can be static.
            if (Manager.GuiManager.Quests.Activated[questIndex])
            {
                // getUnitEffects reads this value as a rank counted from 0 upward.
                return Manager.GuiManager.Quests.getQuestProgress(questIndex);
            }
            return -1;
        }

        /// <summary>
        /// Gets quest data for saving.
        /// </summary>
        public QuestManager.QuestData[] getQuests(bool story)
        {
            QuestManager.Quest[] quests;
            // Story and side quests are saved separately; the flag chooses which array is
            // exported.
            if (story) quests = StoryQuests;
            else quests = NonStoryQuests;

            QuestManager.QuestData[] data = new QuestManager.QuestData[quests.Length];
            for (int i = 0; i < data.Length; i++)
            {
                // Each entry stores one Progress and one Best per stage condition, in stage order,
                // plus the identifier that loadQuests matches on. Because of the identifier, the
                // saved order does not have to match the array order on load.
                data[i] = new QuestManager.QuestData(quests[i].Identifier, quests[i].getProgresses(), quests[i].getBests());
            }
            return data;
        }

        // Loads quest data and re-initializes the quest per type array.
        public void loadQuests(bool story, QuestManager.QuestData[] data)
        {
            QuestManager.Quest[] quests;
            if (story) quests = StoryQuests;
            else quests = NonStoryQuests;

            // Each saved entry is compared by identifier against every quest. Entries whose
            // identifier matches no quest are ignored, and quests with no entry keep their current
            // values.
            for (int i = 0; i < data.Length; i++)
            {
                for (int j = 0; j < quests.Length; j++)
                {
                    if (data[i].Identifier == quests[j].Identifier)
                    {
                        // setProgresses and setBests write element by element over the saved
                        // array's length. A shorter array leaves later stages untouched. An array
                        // longer than the quest's stage count throws IndexOutOfRangeException.
                        quests[j].setProgresses(data[i].Progresses);
                        quests[j].setBests(data[i].Bests);
                    }
                }
            }
            // Rebuilds the type lookup from the current quest arrays once the values are in place.
            initializeQuestsPerType();
        }

        /// <summary>
        /// Stores quest data.
        /// </summary>
        public class QuestData
        {
            /// <summary>
            /// Matched against Quest.Identifier by loadQuests.
            /// </summary>
            public int Identifier;
            /// <summary>
            /// One value per stage condition, in CondsPerStage order. After loading, Bests decide
            /// which stages count as met, because isTrue compares Best.
            /// </summary>
            public Int64[] Progresses;
            public Int64[] Bests;

            protected QuestData() { }

            /// <summary>
            /// Keeps the arrays it is given without copying them.
            /// </summary>
            public QuestData(int id, Int64[] progresses, Int64[] bests)
            {
                Identifier = id;
                Progresses = progresses;
                Bests = bests;
            }
        }

        /// <summary>
        /// This class represents a quest with multiple stages.
        /// </summary>
        public class Quest
        {
            /// <summary>
            /// Besides naming the quest, notify uses this value as a position: it separates story
            /// from side quests and computes the message argument.
            /// </summary>
            public int Identifier;
            public string Name;
            /// <summary>
            /// Set only by the single-condition constructor; the other constructors pass 0.
            /// </summary>
            public int IconId;
            public string Description;
            /// <summary>
            /// Read through Reward and NextReward. Side quests pass four strings, story quests a
            /// single one.
            /// </summary>
            public string[] Rewards;

            // A quest is as simple as it seems, we just need to know its problems.
            public QuestManager.Condition[] CondsPerStage;
            /// <summary>
            /// Copied from the first condition when the quest is built; initializeQuestsPerType
            /// reads it to register the quest.
            /// </summary>
            public List<QuestManager.QuestType> ListeningTypes;
            /// <summary>
            /// Checked by reset; when false, reset leaves every condition untouched.
            /// </summary>
            public bool ResetPerSession;

            // This properties are needed in QuestControl to visualize the current progress
            [XmlIgnore]
            public Boolean IsTrue { get { return CondsPerStage[0].isTrue(); } }
            /// <summary>
            /// CurrentStage is the index of the last condition met in an unbroken run from the
            /// first, or -1 when the first is not met. Example with side quest 9, each stage
            /// condition holding Best 3000: 3000 meets 1000 and 2500 but not 50000. The loop stops
            /// at i = 2 and returns 1.
            /// </summary>
            [XmlIgnore]
            public Int32 CurrentStage
            {
                get
                {
                    for (int i = 0; i < CondsPerStage.Length; i++)
                    {
                        // A later condition that is met after an unmet one is not counted, because
                        // the loop stops at the first unmet condition.
                        if (!CondsPerStage[i].isTrue()) return i - 1;
                    }
                    // All conditions are met, so the stage is the last index: 2 for side quests, 0
                    // for story quests.
                    return CondsPerStage.Length - 1;
                }
            }
            /// <summary>
            /// Progress, Best and MaxTarget all report the last stage condition. Converting the
            /// Int64 to decimal and rounding leaves the value unchanged.
            /// </summary>
            [XmlIgnore]
            public Int64 Progress { get { return (Int64)Math.Round((decimal)CondsPerStage[CondsPerStage.Length - 1].Progress); } }
            [XmlIgnore]
            public Int64 Best { get { return (Int64)Math.Round((decimal)CondsPerStage[CondsPerStage.Length - 1].Best); } }
            [XmlIgnore]
            public Int64 MaxTarget { get { return (Int64)Math.Round((decimal)CondsPerStage[CondsPerStage.Length - 1].Target); } }
            /// <summary>
            /// NextTarget clamps the index to the last stage. At stage -1 it shows condition 0's
            /// target. Once all three side-quest stages are met, Min(3, 2) keeps it on the last
            /// target instead of reading past the array.
            /// </summary>
            [XmlIgnore]
            public Int64 NextTarget { get { return (Int64)Math.Round((decimal)CondsPerStage[(int)Math.Min(CurrentStage + 1, Stages - 1)].Target); } }
            [XmlIgnore]
            public Int32 Stages { get { return CondsPerStage.Length; } }
            /// <summary>
            /// NextReward returns Rewards[CurrentStage + 1]. Once every stage is met, it returns
            /// "None" if Rewards is shorter than Stages or has no entry at that index. A story
            /// quest with Rewards {""} shows "" before completion and "None" after, since 1 &gt;=
            /// 1. A side quest with four rewards shows Rewards[3] when complete, since 3 &lt; 4.
            /// While stages remain, Rewards must have an entry at CurrentStage + 1.
            /// </summary>
            [XmlIgnore]
            public String NextReward { get { return CurrentStage + 1 == Stages ? (Rewards.Length < Stages || CurrentStage + 1 >= Rewards.Length ? "None" : Rewards[CurrentStage + 1]) : Rewards[CurrentStage + 1]; } }
            /// <summary>
            /// Always the first reward string, whatever the stage.
            /// </summary>
            [XmlIgnore]
            public String Reward { get { return Rewards[0]; } }

            /// <summary>
            /// Leaves every field unset. CondsPerStage stays null until assigned, and every
            /// computed property indexes it.
            /// </summary>
            protected Quest() { }

            // Sets the quest properties and registers listeners.
            // The first condition in conds is assummed to be the toplevel condition.
            public Quest(int id, string name, int iconId, QuestManager.Condition condition, string description, string reward, bool resetPerSession)
            {
                // Wraps the single condition and reward into one-element arrays, so this form
                // always builds a one-stage quest.
                init(id, name, iconId, new QuestManager.Condition[] { condition }, description, new string[] { reward }, resetPerSession);
            }

            // Sets the quest properties and registers listeners.
            // The first condition in conds is assummed to be the toplevel condition.
            public Quest(int id, string name, QuestManager.Condition condition1, QuestManager.Condition condition2, QuestManager.Condition condition3, string description, string[] rewards, bool resetPerSession)
            {
                // Always builds three stages with icon 0. Conditions are passed in stage order,
                // lowest target first, since CurrentStage counts stages as met only in sequence.
                init(id, name, 0, new QuestManager.Condition[] { condition1, condition2, condition3 }, description, rewards, resetPerSession);
            }

            // Sets the quest properties and registers listeners.
            // The first condition in conds is assummed to be the toplevel condition.
            public Quest(int id, string name, QuestManager.Condition[] conditions, string description, string reward, bool resetPerSession)
            {
                // Accepts any number of stage conditions but only one reward, so NextReward has
                // just index 0 to return before completion. The icon is 0.
                init(id, name, 0, conditions, description, new string[] { reward }, resetPerSession);
            }

            // Inits all fields.
            private void init(int id, string name, int iconId, QuestManager.Condition[] conditions, string description, string[] rewards, bool resetPerSession)
            {
                Identifier = id;
                Name = name;
                IconId = iconId;
                Description = description;
                Rewards = rewards;

                // The array reference is stored as given, so the caller and the quest share the
                // same array and condition objects.
                CondsPerStage = conditions;

                ListeningTypes = new List<QuestManager.QuestType>();
                // Only the first condition's types are copied, and only at construction. Types
                // added to any condition afterwards are not picked up here.
                ListeningTypes.AddRange(CondsPerStage[0].ListeningTypes);
                ResetPerSession = resetPerSession;
            }

            // Notifies the quest about the player notifications.
            public void notifyProgress(QuestManager.RoomRelation room, QuestManager.QuestType type, long progress)
            {
                // While the GUI reports cheats active, notifications change nothing. No stage can
                // change, and notify sends no message.
                if (!Manager.GuiManager.Quests.CheatsActive)
                {
                    // Every stage condition receives every notification, so each keeps its own
                    // total from the same events. When the types are equal, the stages advance
                    // together.
                    foreach (QuestManager.Condition cond in CondsPerStage) cond.notifyProgress(room, type, progress);
                }
            }

            // Resets progess.
            public void reset()
            {
                // Quests built with resetPerSession false are skipped entirely.
                if (ResetPerSession)
                {
                    // Condition.reset clears Progress only. Best, and with it isTrue and
                    // CurrentStage, stays as it was, so a stage already reached remains reached.
                    foreach (QuestManager.Condition cond in CondsPerStage) cond.reset();
                }
            }

            // Returns an array of all progresses.
            public long[] getProgresses()
            {
                long[] progresses = new long[CondsPerStage.Length];
                // Copies the current Progress of each stage condition. For a ConditionOperator or
                // ConditionNot stage this is the wrapper's own field, which notifications never
                // update.
                for (int i = 0; i < progresses.Length; i++) progresses[i] = CondsPerStage[i].Progress;
                return progresses;
            }

            // Loads all progresses.
            public void setProgresses(long[] progresses)
            {
                // Values are assigned directly without touching Best; setBests restores Best
                // separately.
                for (int i = 0; i < progresses.Length; i++) CondsPerStage[i].Progress = progresses[i];
            }

            // Returns an array of all bests.
            public long[] getBests()
            {
                long[] bests = new long[CondsPerStage.Length];
                for (int i = 0; i < bests.Length; i++) bests[i] = CondsPerStage[i].Best;
                return bests;
            }

            // Loads all bests.
            public void setBests(long[] bests)
            {
                // Best drives isTrue, so loading Bests is what restores completed stages.
                for (int i = 0; i < bests.Length; i++) CondsPerStage[i].Best = bests[i];
            }
        }

        // This class represents a condition. It can listen to multiple notifications.
        [XmlInclude(typeof(QuestManager.ConditionOperator))]
        [XmlInclude(typeof(QuestManager.ConditionNot))]
        [XmlInclude(typeof(QuestManager.ConditionQuest))]
        public class Condition
        {
            /// <summary>
            /// Types this condition wants to hear. Subclass constructors add to it, and Quest
            /// copies it from its first condition.
            /// </summary>
            public List<QuestManager.QuestType> ListeningTypes;
            /// <summary>
            /// Progress is the running value, and Best is the highest Progress seen. Base-class
            /// methods never change Best.
            /// </summary>
            public Int64 Progress;
            public Int64 Best;
            /// <summary>
            /// Read by Quest's MaxTarget and NextTarget. Only ConditionQuest sets it, so wrapper
            /// conditions leave it at 0.
            /// </summary>
            public Int64 Target;

            /// <summary>
            /// Gives every subclass an empty listener list before its own constructor adds to it.
            /// </summary>
            protected Condition() { ListeningTypes = new List<QuestManager.QuestType>(); Progress = 0; Best = 0; }

            // Notifies the condition about a player action.
            public virtual void notifyProgress(QuestManager.RoomRelation room, QuestManager.QuestType type, long progress) { }

            // Returns the truth of the condition.
            public virtual bool isTrue() { return true; }

            // Resets the progress.
            public virtual void reset() { Progress = 0; }
        }

        // The recommended implementation root for conditions.
        public class ConditionQuest : QuestManager.Condition
        {
            // Defines how we compare the collected value with our actual target.
            public enum Comparer { Less, LessOrEqual, Equal, Greater, GreaterOrEqual };

            // Defines how progress is collected.
            public enum OverwriteType { None, Replace, Max };

            /// <summary>
            /// A room mask checked with bitwise AND, so a combined value such as Barracks | Kitchen
            /// would accept either room.
            /// </summary>
            public QuestManager.RoomRelation Room;
            /// <summary>
            /// When set, the room no longer filters the condition's own type. Instead, a RankSkill
            /// or ActivateSkill notification from a room outside the mask clears Progress.
            /// </summary>
            public Boolean ResetOnWrongRoom;
            public QuestManager.QuestType Type;
            public QuestManager.ConditionQuest.Comparer Comparison;
            /// <summary>
            /// None adds each reported value, Replace keeps the latest value, and Max keeps the
            /// largest.
            /// </summary>
            public QuestManager.ConditionQuest.OverwriteType OverwriteProgress;

            protected ConditionQuest() { }
            /// <summary>
            /// Room-free condition whose progress adds up; the next overload only changes how
            /// progress is collected.
            /// </summary>
            public ConditionQuest(QuestManager.QuestType type, QuestManager.ConditionQuest.Comparer comparison, Int64 target) { init(QuestManager.RoomRelation.None, false, type, comparison, target, QuestManager.ConditionQuest.OverwriteType.None); }
            public ConditionQuest(QuestManager.QuestType type, QuestManager.ConditionQuest.Comparer comparison, Int64 target, QuestManager.ConditionQuest.OverwriteType overwriteProgress) { init(QuestManager.RoomRelation.None, false, type, comparison, target, overwriteProgress); }
            public ConditionQuest(QuestManager.RoomRelation room, Boolean resetOnWrongRoom, QuestManager.QuestType type, QuestManager.ConditionQuest.Comparer comparison, Int64 target) { init(room, resetOnWrongRoom, type, comparison, target, QuestManager.ConditionQuest.OverwriteType.None); }
            public ConditionQuest(QuestManager.RoomRelation room, Boolean resetOnWrongRoom, QuestManager.QuestType type, QuestManager.ConditionQuest.Comparer comparison, Int64 target, QuestManager.ConditionQuest.OverwriteType overwriteProgress) { init(room, resetOnWrongRoom, type, comparison, target, overwriteProgress); }

            private void init(QuestManager.RoomRelation room, Boolean resetOnWrongRoom, QuestManager.QuestType type, QuestManager.ConditionQuest.Comparer comparison, Int64 target, QuestManager.ConditionQuest.OverwriteType overwriteProgress)
            {
                Room = room;
                ResetOnWrongRoom = resetOnWrongRoom;
                // Registering RankSkill lets room-change resets arrive through QuestsPerType,
                // since notify only reaches quests listening to the notified type.
                if (resetOnWrongRoom) ListeningTypes.Add(QuestManager.QuestType.RankSkill);
                Type = type;
                Comparison = comparison;
                Target = target;
                ListeningTypes.Add(type);
                OverwriteProgress = overwriteProgress;
                Progress = 0;
                Best = 0;
            }

            public override void notifyProgress(QuestManager.RoomRelation room, QuestManager.QuestType type, long progress)
            {
                // With ResetOnWrongRoom set, the middle term is true, so the condition's own type
                // counts from any room. The room test only filters conditions that have a Room but
                // no ResetOnWrongRoom. Example: Progress 300 and a report of 200 gives 300 under
                // Max and 500 under None.
                if ((Room == RoomRelation.None || ResetOnWrongRoom || (Room & room) > 0) && Type == type)
                {
                    // Heard correctly
                    if (OverwriteProgress == QuestManager.ConditionQuest.OverwriteType.Replace) Progress = progress;
                    else if (OverwriteProgress == QuestManager.ConditionQuest.OverwriteType.Max) Progress = Math.Max(Progress, progress);
                    else Progress += progress;
                }
                // Wrong room? reset!
                else if (ResetOnWrongRoom && (Room & room) == 0)
                {
                    // Example for story quest 1, bound to Barracks. A RankSkill report from the
                    // Kitchen gives 1 & 2 = 0, so Progress drops to 0 while Best keeps the earlier
                    // wave count. A RankSkill report from the Barracks leaves Progress alone.
                    if (type == QuestManager.QuestType.ActivateSkill || (type == QuestManager.QuestType.RankSkill)) Progress = 0;
                }

                // Runs on every call, matched or not. Best is therefore the highest Progress ever
                // reached and never drops, even when Progress is cleared.
                Best = Math.Max(Best, Progress);
            }

            public override bool isTrue()
            {
                // Compares Best, not Progress, so a condition stays true once its target has been
                // reached. For example, with GreaterOrEqual and target 25, a Best of 25 is enough.
                return ((Comparison == QuestManager.ConditionQuest.Comparer.GreaterOrEqual && Best >= Target) ||
                    (Comparison == QuestManager.ConditionQuest.Comparer.Greater && Best > Target) ||
                    (Comparison == QuestManager.ConditionQuest.Comparer.Equal && Best == Target) ||
                    (Comparison == QuestManager.ConditionQuest.Comparer.LessOrEqual && Best <= Target) ||
                    (Comparison == QuestManager.ConditionQuest.Comparer.Less && Best < Target)
                    );
            }
        }

        // Consider this class a join of two ConditionQuest
        public class ConditionOperator : QuestManager.Condition
        {
            public enum Operator { And, Or };

            public QuestManager.Condition ConditionA;
            public QuestManager.Condition ConditionB;
            public QuestManager.ConditionOperator.Operator Op;

            protected ConditionOperator() { }
            public ConditionOperator(QuestManager.Condition conditionA, QuestManager.ConditionOperator.Operator op, QuestManager.Condition conditionB)
            {
                ConditionA = conditionA;
                ConditionB = conditionB;
                Op = op;
                // Both children's types are appended, duplicates included; initializeQuestsPerType
                // skips repeats.
                ListeningTypes.AddRange(ConditionA.ListeningTypes);
                ListeningTypes.AddRange(ConditionB.ListeningTypes);
            }

            public override void notifyProgress(QuestManager.RoomRelation room, QuestManager.QuestType type, long progress)
            {
                // Both children are always notified, whatever the operator, so neither misses
                // values.
                ConditionA.notifyProgress(room, type, progress);
                ConditionB.notifyProgress(room, type, progress);
            }

            public override bool isTrue()
            {
                // The result depends only on the children; the operator's own Progress, Best and
                // Target play no part.
                bool a = ConditionA.isTrue();
                bool b = ConditionB.isTrue();
                return ((Op == QuestManager.ConditionOperator.Operator.And && (a && b)) ||
                    (Op == QuestManager.ConditionOperator.Operator.Or && (a || b))
                    );
            }
        }

        // Consider this class a NOT of one ConditionQuest
        public class ConditionNot : QuestManager.Condition
        {
            public QuestManager.Condition Cond;

            protected ConditionNot() { }
            public ConditionNot(QuestManager.Condition condition)
            {
                Cond = condition;
                // Takes over the wrapped condition's types, so the quest registers for the same
                // notifications.
                ListeningTypes.AddRange(condition.ListeningTypes);
            }

            public override void notifyProgress(QuestManager.RoomRelation room, QuestManager.QuestType type, long progress)
            {
                Cond.notifyProgress(room, type, progress);
            }

            /// <summary>
            /// Negates a Best-based child. With GreaterOrEqual, it is true until the child's target
            /// is first reached and false from then on.
            /// </summary>
            public override bool isTrue() { return !Cond.isTrue(); }
        }

        // Defines various types of quests.
        public enum QuestType
        {
            /// <summary>
            /// Each member's integer value indexes QuestsPerType, so the array length follows the
            /// member count. Members used by no quest built here, such as Hit or Paused, keep empty
            /// lists, and notifying them does nothing.
            /// </summary>
            UseLottery, UseUnlock,

            BuySkill, PlaceSkill, ActivateSkill, RankSkill, MaxRankSkill, MaxStageLevel, SoldSkills,
            ActivateWhiteSkill, ActivateGreenSkill, ActivateBlueSkill, ActivatePurpleSkill, ActivateOrangeSkill, ActivateRedSkill,

            SkeletonDeaths, KnightDeaths, KingDeaths, BossDeaths,
            Hit, Block, CritAttack, CritKill,
            BlockDamage, Damage, CritDamage, BlockDamageTotal, DamageTotal, CritDamageTotal,
            MaxHealth, Heal,

            SurviveWaves, MaxWaveSurvived,

            MoneyGathered, MoneySpend, MoneyTotal, SkillPointsGathered, SkillPointsTotal, SellMoney, ExperienceGathered, LevelsGathered, LevelsTotal,

            ChooseWaveModifier, Paused
        };

        // Defines the relation of all rooms as single-flag enum.
        public enum RoomRelation { None = 0x0, Barracks = 0x1, Kitchen = 0x2, Laboratory = 0x4, Altar = 0x8, Throne = 0x10 };
    }

}
