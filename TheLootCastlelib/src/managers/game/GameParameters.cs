/*
 * Holds the fixed tuning values of a run and the quest-adjusted values derived from them. The
 * constructor sets every baseline and builds the skeleton and first-wave knight stat arrays.
 * applyParameters restores each adjustable value from its baseline and then overrides it according
 * to the rank QuestManager reports for the matching quest type. It then either fully resets the
 * current game state and the map's skeleton parameters, or only reapplies cheats and prices, and
 * finally passes the same flag to WaveParams. GameState reads its start values through GameParams,
 * which is why every value is adjusted before that reset is triggered.
 */
using LORDELOR.managers.draw;
using LORDELOR.common;
using Microsoft.Xna.Framework.Input;
using TheLootCastle.lib.managers.map;

namespace TheLootCastle.lib.managers.game
{
    public class GameParameters
    {
        /// <summary>
        /// Built from the knight first-wave array in the constructor, and told to apply parameters
        /// at the end of every applyParameters call.
        /// </summary>
        public WaveParameters WaveParams;

        /// <summary>
        /// Both tutorial flags are set true in the constructor, and nothing in this class changes
        /// them.
        /// </summary>
        private bool showTutorial;
        private bool pausedAtStart;

        /// <summary>
        /// Fraction of a skill's buy price paid out by InventoryState.sell; 0.2 turns a price of 58
        /// into 11.6, which is floored to 11.
        /// </summary>
        private float skillSellFactor;

        /// <summary>
        /// Current skeleton count; applyParameters resets it to skeletonSpawnCountStandard and may
        /// raise it to 6, 7 or 9 by quest rank.
        /// </summary>
        private int skeletonSpawnCount;
        private int knightDespawnTime;

        /// <summary>
        /// Sixteen skeleton stat values. applyParameters rewrites only slot 0 (health), 7 (crit
        /// multiplier), 8 (damage), 10 (block reduction) and the last slot (spawn time); every
        /// other slot keeps its constructor value.
        /// </summary>
        private float[] skeletonBasicProperties;
        /// <summary>
        /// Sixteen stat values for first-wave knights; applyParameters rewrites only slot 13
        /// (experience) and slot 14 (money).
        /// </summary>
        private float[] knightFirstWaveBasicProperties;

        private int startLevel;
        private int startMoney;
        private float skillBuyPriceFactor;
        private int startSkillPoints;
        private int startExperience;
        /// <summary>
        /// Experience needed for the first level-up; GameState multiplies the requirement by
        /// experienceForNextLevelFactor after every level, so 1000 becomes 1090 and then 1188.
        /// </summary>
        private int experienceForNextLevelBase;
        private float experienceForNextLevelFactor;

        private int skillPointsPerLevel;

        /// <summary>
        /// The Standard fields are the baselines applyParameters restores before it applies quest
        /// ranks, so repeated calls never stack one reward on top of another.
        /// </summary>
        private int startMoneyStandard;
        private int startSkillPointsStandard;
        private int skillPointsPerLevelStandard;
        private int skeletonSpawnCountStandard;
        private float skeletonHealthStandard;
        private float skeletonSpawnTimeStandard;
        private float skeletonDamageStandard;
        private float skeletonCritMultStandard;
        private float skeletonBlockReductionStandard;
        private float knightExpStandard;
        private float knightMoneyStandard;

        public bool ShowTutorial { get { return showTutorial; } }
        public bool PausedAtStart { get { return pausedAtStart; } }

        public float SkillSellFactor { get { return skillSellFactor; } }

        /// <summary>
        /// Reads the last array slot, the one applyParameters writes as spawn time, so the value
        /// reflects any SpawnTime quest reward.
        /// </summary>
        public float SkeletonSpawnTime { get { return skeletonBasicProperties[skeletonBasicProperties.Length - 1]; } }
        public int SkeletonSpawnCount { get { return skeletonSpawnCount; } }
        public int KnightDespawnTime { get { return knightDespawnTime; } }

        /// <summary>
        /// Returns a fresh copy on each call, so callers can modify the result without changing the
        /// values applyParameters maintains.
        /// </summary>
        public float[] SkeletonBasicProperties
        {
            get
            {
                float[] basicProperties = new float[skeletonBasicProperties.Length];
                for (int i = 0; i < basicProperties.Length; i++)
                {
                    basicProperties[i] = skeletonBasicProperties[i];
                }
                return basicProperties;
            }
        }

        /// <summary>
        /// Copy of the first-wave knight stats, including the experience and money slots set by the
        /// HeroExperience and HeroMoney ranks.
        /// </summary>
        public float[] KnightBasicProperties
        {
            get
            {
                float[] basicProperties = new float[knightFirstWaveBasicProperties.Length];
                for (int i = 0; i < basicProperties.Length; i++)
                {
                    basicProperties[i] = knightFirstWaveBasicProperties[i];
                }
                return basicProperties;
            }
        }

        public float[] KnightAdaptedProperties
        {
            get
            {
                // correct via MapManager
                return Manager.MapManager.AdaptedKnightProperties;
            }
        }

        public int StartLevel { get { return startLevel; } }
        public int StartMoney { get { return startMoney; } }
        public float SkillBuyPriceFactor { get { return skillBuyPriceFactor; } }
        public int StartSkillPoints { get { return startSkillPoints; } }
        public int StartExperience { get { return startExperience; } }
        public int ExperienceForNextLevelBase { get { return experienceForNextLevelBase; } }
        public float ExperienceForNextLevelFactor { get { return experienceForNextLevelFactor; } }

        public int SkillPointsPerLevel { get { return skillPointsPerLevel; } }

        /// <summary>
        /// Sets every baseline and initial value and builds both stat arrays from the baselines
        /// where a matching field exists. WaveParams is created last because it receives the knight
        /// array, which must already be built.
        /// </summary>
        public GameParameters()
        {
            #region Tutorial Parameter

            showTutorial = true;
            pausedAtStart = true;

            #endregion

            #region Main Parameters

            #region Player
            startLevel = 1;

            startMoneyStandard = 1000;
            startMoney = startMoneyStandard;

            skillBuyPriceFactor = 6.1415f;

            startSkillPointsStandard = 25;
            startSkillPoints = startSkillPointsStandard;

            startExperience = 0;
            experienceForNextLevelBase = 1000;
            experienceForNextLevelFactor = 1.09f;

            skillPointsPerLevelStandard = 10;
            skillPointsPerLevel = skillPointsPerLevelStandard;
            #endregion

            #region Inventory
            skillSellFactor = 0.2f;
            #endregion

            #region Skeleton
            skeletonSpawnCountStandard = 5;
            skeletonSpawnCount = skeletonSpawnCountStandard;

            skeletonHealthStandard = 1000f;
            skeletonSpawnTimeStandard = 10000f;
            skeletonDamageStandard = 100f;
            skeletonCritMultStandard = 2f;
            skeletonBlockReductionStandard = 0.5f;

            // The last element must stay the spawn time, because SkeletonSpawnTime and
            // applyParameters both address it through Length - 1; appending an element would move
            // what they read.
            skeletonBasicProperties = new float[] {
                skeletonHealthStandard,
                1f,
                5f,
                20f,
                2000f,
                0.8f,
                0.2f,
                skeletonCritMultStandard,
                skeletonDamageStandard,
                0.1f,
                skeletonBlockReductionStandard,
                2000f,
                55f,
                0f,
                0f,
                skeletonSpawnTimeStandard
            };
            #endregion

            #region Knight
            knightExpStandard = 100f;
            knightMoneyStandard = 100f;
            knightDespawnTime = 120000;

            // Slots 13 and 14 hold the experience and money baselines that the HeroExperience and
            // HeroMoney quest ranks scale.
            knightFirstWaveBasicProperties = new float[] {
                1000f,
                0.5f,
                5f,
                20f,
                2500f,
                0.8f,
                0.2f,
                2f,
                100f,
                0.1f,
                0.5f,
                2000f,
                50f,
                knightExpStandard,
                knightMoneyStandard,
                0f
            };
            #endregion
            #endregion

            WaveParams = new WaveParameters(knightFirstWaveBasicProperties);
        }

        /// <summary>
        /// Restores every quest-adjustable value to its baseline, applies each active quest reward,
        /// then propagates the result. The flag chooses between a full restart and an in-place
        /// update.
        /// </summary>
        public void applyParameters(bool resetGameState)
        {
            // This restore block must come first. Without it, a value raised by an earlier call
            // would survive after its quest stops being active, because a negative rank skips the
            // switch.
            skeletonSpawnCount = skeletonSpawnCountStandard;
            startMoney = startMoneyStandard;
            startSkillPoints = startSkillPointsStandard;
            skeletonBasicProperties[skeletonBasicProperties.Length - 1] = skeletonSpawnTimeStandard;
            skeletonBasicProperties[8] = skeletonDamageStandard;
            skeletonBasicProperties[7] = skeletonCritMultStandard;
            skeletonBasicProperties[10] = skeletonBlockReductionStandard;
            skeletonBasicProperties[0] = skeletonHealthStandard;
            knightFirstWaveBasicProperties[13] = knightExpStandard;
            knightFirstWaveBasicProperties[14] = knightMoneyStandard;
            skillPointsPerLevel = skillPointsPerLevelStandard;

            // An activeRank below zero means no reward for that quest type. Ranks 0, 1 and 2 each
            // pick a tier, and any other rank matches no case and leaves the baseline in place.
            if (QuestManager.activeRank(1) >= 0) // quest "And Death"
            {
                switch (QuestManager.activeRank(1))
                {
                    case 0:
                        skeletonSpawnCount = 6;
                        break;
                    case 1:
                        skeletonSpawnCount = 7;
                        break;
                    case 2:
                        skeletonSpawnCount = 9;
                        break;
                }

            }

            // Adds to the baseline; rank 1 gives 1000 + 10000 = 11000 starting money.
            if (QuestManager.activeRank(10) >= 0) // quest "Last Day on Earth"
            {
                switch (QuestManager.activeRank(10))
                {
                    case 0:
                        startMoney = startMoneyStandard + 1000;
                        break;
                    case 1:
                        startMoney = startMoneyStandard + 10000;
                        break;
                    case 2:
                        startMoney = startMoneyStandard + 100000;
                        break;
                }

            }

            // Adds to the baseline; rank 2 gives 25 + 100 = 125 starting skill points.
            if (QuestManager.activeRank(11) >= 0) // quest "Shake It"
            {
                switch (QuestManager.activeRank(11))
                {
                    case 0:
                        startSkillPoints = startSkillPointsStandard + 10;
                        break;
                    case 1:
                        startSkillPoints = startSkillPointsStandard + 50;
                        break;
                    case 2:
                        startSkillPoints = startSkillPointsStandard + 100;
                        break;
                }

            }

            // Rank 1 gives 10 + 10 = 20 skill points for every level gained.
            if (QuestManager.activeRank(13) >= 0) // quest "Ding!"
            {
                switch (QuestManager.activeRank(13))
                {
                    case 0:
                        skillPointsPerLevel = skillPointsPerLevelStandard + 5;
                        break;
                    case 1:
                        skillPointsPerLevel = skillPointsPerLevelStandard + 10;
                        break;
                    case 2:
                        skillPointsPerLevel = skillPointsPerLevelStandard + 20;
                        break;
                }

            }

            // Ranks 0 and 1 shorten the 10000 baseline to 7500 and 5000.
            if (QuestManager.activeRank(3) >= 0) // quest "Long live the..."
            {
                switch (QuestManager.activeRank(3))
                {
                    case 0:
                        skeletonBasicProperties[skeletonBasicProperties.Length - 1] = 0.75f * skeletonSpawnTimeStandard;
                        break;
                    case 1:
                        skeletonBasicProperties[skeletonBasicProperties.Length - 1] = 0.5f * skeletonSpawnTimeStandard;
                        break;
                    case 2:
                        skeletonBasicProperties[skeletonBasicProperties.Length - 1] = 16f;
                        break;
                }

            }

            // Scales the baseline of 100, so rank 2 sets skeleton damage to 175.
            if (QuestManager.activeRank(4) >= 0) // quest "Slaughterman"
            {
                switch (QuestManager.activeRank(4))
                {
                    case 0:
                        skeletonBasicProperties[8] = 1.25f * skeletonDamageStandard;
                        break;
                    case 1:
                        skeletonBasicProperties[8] = 1.50f * skeletonDamageStandard;
                        break;
                    case 2:
                        skeletonBasicProperties[8] = 1.75f * skeletonDamageStandard;
                        break;
                }

            }

            // Rank 2 multiplies the crit baseline of 2 by 6, giving 12.
            if (QuestManager.activeRank(5) >= 0) // quest "7x"
            {
                switch (QuestManager.activeRank(5))
                {
                    case 0:
                        skeletonBasicProperties[7] = 2f * skeletonCritMultStandard;
                        break;
                    case 1:
                        skeletonBasicProperties[7] = 3f * skeletonCritMultStandard;
                        break;
                    case 2:
                        skeletonBasicProperties[7] = 6f * skeletonCritMultStandard;
                        break;
                }

            }

            // Rank 1 raises block reduction from 0.5 to 0.75.
            if (QuestManager.activeRank(6) >= 0) // quest "Wall of Bones"
            {
                switch (QuestManager.activeRank(6))
                {
                    case 0:
                        skeletonBasicProperties[10] = 1.25f * skeletonBlockReductionStandard;
                        break;
                    case 1:
                        skeletonBasicProperties[10] = 1.50f * skeletonBlockReductionStandard;
                        break;
                    case 2:
                        skeletonBasicProperties[10] = 2f * skeletonBlockReductionStandard;
                        break;
                }

            }

            // Rank 0 doubles skeleton health to 2000.
            if (QuestManager.activeRank(7) >= 0) // quest "Milk is Vital"
            {
                switch (QuestManager.activeRank(7))
                {
                    case 0:
                        skeletonBasicProperties[0] = 2f * skeletonHealthStandard;
                        break;
                    case 1:
                        skeletonBasicProperties[0] = 3f * skeletonHealthStandard;
                        break;
                    case 2:
                        skeletonBasicProperties[0] = 6f * skeletonHealthStandard;
                        break;
                }

            }

            // Writes into the knight array that WaveParams was built from; rank 2 triples
            // experience to 300.
            if (QuestManager.activeRank(8) >= 0) // quest "Nobrainer"
            {
                switch (QuestManager.activeRank(8))
                {
                    case 0:
                        knightFirstWaveBasicProperties[13] = 1.5f * knightExpStandard;
                        break;
                    case 1:
                        knightFirstWaveBasicProperties[13] = 2f * knightExpStandard;
                        break;
                    case 2:
                        knightFirstWaveBasicProperties[13] = 3f * knightExpStandard;
                        break;
                }

            }

            // Uses the same tiers as experience, so rank 0 sets knight money to 150.
            if (QuestManager.activeRank(9) >= 0) // quest "Death Grant"
            {
                switch (QuestManager.activeRank(9))
                {
                    case 0:
                        knightFirstWaveBasicProperties[14] = 1.5f * knightMoneyStandard;
                        break;
                    case 1:
                        knightFirstWaveBasicProperties[14] = 2f * knightMoneyStandard;
                        break;
                    case 2:
                        knightFirstWaveBasicProperties[14] = 3f * knightMoneyStandard;
                        break;
                }

            }

            // A full reset passes initial false, so room prices are recalculated too, and then
            // resets the map's skeleton parameters. Otherwise the current run keeps its level,
            // money and items, and only cheats and prices are reapplied. Both branches run after
            // every quest value is set, because resetGameState reads the start values through
            // Manager.GameStateManager.GameParams.
            if (resetGameState)
            {
                Manager.GameStateManager.CurrentGameState.resetGameState(false);
                Manager.MapManager.resetSkeletonParameters();
            }
            else
            {
                Manager.MapManager.applyCheats();
                Manager.GameStateManager.CurrentGameState.resetPrices();
            }

            // Runs last, so wave parameters are applied with the same flag after the game state
            // has been handled.
            WaveParams.applyParameters(resetGameState);
        }
    }
}
