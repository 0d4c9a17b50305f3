/*
 * Holds the per-wave tuning of the knights: how many come per wave, which waves bring a boss, the
 * time between waves and how the knights' properties grow from wave to wave. applyParameters
 * restores the baselines, applies the ranks of the wave quests and, on a reset, resets the spawner.
 */
using TheLootCastle.lib.agent.map;
using TheLootCastle.lib.managers.game;

namespace TheLootCastle.lib.managers.map
{
    public class WaveParameters
    {
        /// <summary>
        /// The array GameParameters built; it keeps writing slots 13 (experience) and 14 (money)
        /// of it, so it is kept, not copied.
        /// </summary>
        private float[] knightFirstWaveBasicProperties;
        /// <summary>
        /// Share of the first-wave value added per wave after the first, one slot per property.
        /// </summary>
        private float[] knightGrowthPerWave;

        private int knightCount;
        private float timeBetweenWaves;
        private int bossWaveInterval;
        private float bossFactor;
        private int knightSpawnInterval;

        private int knightCountStandard;
        private float timeBetweenWavesStandard;

        public int KnightCount { get { return knightCount; } }
        public float TimeBetweenWaves { get { return timeBetweenWaves; } }
        public int KnightSpawnInterval { get { return knightSpawnInterval; } }

        public WaveParameters(float[] knightFirstWave)
        {
            knightFirstWaveBasicProperties = knightFirstWave;

            knightGrowthPerWave = new float[] {
                0.1f,
                0f,
                0.1f,
                0f,
                0f,
                0f,
                0f,
                0f,
                0.08f,
                0f,
                0f,
                0f,
                0f,
                0.1f,
                0.1f,
                0f
            };

            knightCountStandard = 5;
            knightCount = knightCountStandard;

            timeBetweenWavesStandard = 60000f;
            timeBetweenWaves = timeBetweenWavesStandard;

            bossWaveInterval = 5;
            bossFactor = 5f;
            knightSpawnInterval = 1000;
        }

        public bool isBossWave(int wave)
        {
            return wave % bossWaveInterval == 0;
        }

        /// <summary>
        /// Properties of a knight of the given wave (1 is the first); a boss has bossFactor times
        /// the health, experience and money.
        /// </summary>
        public float[] getKnightProperties(int wave, bool isBoss)
        {
            float[] properties = new float[knightFirstWaveBasicProperties.Length];
            for (int i = 0; i < properties.Length; i++)
            {
                properties[i] = knightFirstWaveBasicProperties[i] * (1f + knightGrowthPerWave[i] * (wave - 1));
            }
            if (isBoss)
            {
                properties[(int)Property.PropertyName.Health] *= bossFactor;
                properties[(int)Property.PropertyName.DropExperience] *= bossFactor;
                properties[(int)Property.PropertyName.DropMoney] *= bossFactor;
            }
            return properties;
        }

        public void applyParameters(bool resetGameState)
        {
            knightCount = knightCountStandard;
            timeBetweenWaves = timeBetweenWavesStandard;

            // Non-story quest 0, Knightmare: +5, +10 or +15 knights per wave.
            if (QuestManager.activeRank(0) >= 0)
            {
                switch (QuestManager.activeRank(0))
                {
                    case 0:
                        knightCount = knightCountStandard + 5;
                        break;
                    case 1:
                        knightCount = knightCountStandard + 10;
                        break;
                    case 2:
                        knightCount = knightCountStandard + 15;
                        break;
                }

            }

            // Non-story quest 12, Tsunami: a wave every 50, 40 or 25 seconds.
            if (QuestManager.activeRank(12) >= 0)
            {
                switch (QuestManager.activeRank(12))
                {
                    case 0:
                        timeBetweenWaves = 50000f;
                        break;
                    case 1:
                        timeBetweenWaves = 40000f;
                        break;
                    case 2:
                        timeBetweenWaves = 25000f;
                        break;
                }

            }

            if (resetGameState)
            {
                Manager.MapManager.resetWaveParameters();
            }
        }
    }
}
