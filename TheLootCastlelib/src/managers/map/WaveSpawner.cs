/*
 * Counts down to the next wave while the map updates. At zero the wave number goes up and the
 * wave's knights are queued at path node 0; the queue lets them out one by one, and the
 * KnightManager picks them up. The wave modifiers are applied as a knight leaves the queue, so the
 * modifier notifyNextWave activates at the wave's start reaches this wave's knights.
 */
using System.Collections.Generic;
using System.Linq;
using LORDELOR.agent;
using LORDELOR.common;
using Microsoft.Xna.Framework;
using TheLootCastle.lib.agent.map;
using TheLootCastle.lib.managers.game;
using TheLootCastle.lib.managers.game.skillsystem;

namespace TheLootCastle.lib.managers.map
{
    public class WaveSpawner
    {
        public int WaveNumber;
        /// <summary>
        /// Milliseconds until the next wave.
        /// </summary>
        public int NextWaveTimeLeft;
        /// <summary>
        /// Properties of a knight of the current wave (of the first one before it comes), one slot
        /// per Property.PropertyName.
        /// </summary>
        public float[] KnightProperties;

        private List<Agent> mapBorders;
        private TimedQueue<Agent> queue;

        /** List the spawned agents (pickedup by the KnightManager) */
        private List<Agent> spawnedKnights;

        private WaveParameters waveParams
        {
            get
            {
                return Manager.GameStateManager.GameParams.WaveParams;
            }
        }

        public WaveSpawner(List<Agent> mapBorders)
        {
            this.mapBorders = mapBorders;
            queue = new TimedQueue<Agent>(waveParams.KnightSpawnInterval);
            spawnedKnights = new List<Agent>();

            resetWaveProperties();
        }

        public void reset()
        {
            resetWaveProperties();
        }

        public void resetWaveProperties()
        {
            WaveNumber = 0;
            NextWaveTimeLeft = (int)waveParams.TimeBetweenWaves;
            KnightProperties = waveParams.getKnightProperties(1, false);
            queue.clear();
            spawnedKnights.Clear();
        }

        public void update(GameTime gameTime)
        {
            NextWaveTimeLeft -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
            if (NextWaveTimeLeft <= 0)
            {
                startNextWave(gameTime);
            }

            queue.update(gameTime);
            if (queue.Ready)
            {
                spawnedKnights.Add(queue.pop());
                Manager.GameStateManager.CurrentGameState.WaveModifiers.applyModifierEffects(spawnedKnights.Last(), gameTime);
            }
        }

        public List<Agent> pickupSpawnedKnights()
        {
            List<Agent> agents = new List<Agent>(spawnedKnights);
            spawnedKnights.Clear();

            return agents;
        }

        private void startNextWave(GameTime gameTime)
        {
            WaveNumber++;
            NextWaveTimeLeft = (int)waveParams.TimeBetweenWaves;
            KnightProperties = waveParams.getKnightProperties(WaveNumber, false);

            int knightCount = waveParams.KnightCount;
            for (int i = 0; i < knightCount; i++)
            {
                queue.Elements.Add(createKnight(waveParams.isBossWave(WaveNumber) && i == knightCount - 1, gameTime));
            }

            Manager.GameStateManager.CurrentGameState.WaveModifiers.notifyNextWave();
            Manager.GameStateManager.Quests.notify(QuestManager.QuestType.SurviveWaves, 1);
            Manager.SoundManager.play(SoundManagerImpl.SoundNames.NewWave);
            Manager.GuiManager.Messages.showMessage((int)GuiManagerImpl.MessageLabels.NextWave,
                "Wave " + WaveNumber + " Is Coming!", 3000, new Color(210, 177, 165), -200f);
        }

        private Agent createKnight(bool isBoss, GameTime gameTime)
        {
            Vector2 knightPosition = Manager.MapManager.PathManager.Nodes[0];

            Agent knight = new Agent(
                isBoss ? MapManagerImpl.AgentNames.KnightBoss.ToString() : MapManagerImpl.AgentNames.Knight.ToString(),
                null,
                new Bodily(knightPosition.X, knightPosition.Y, 35, 62),
                new CollisionableBoxed(),
                new MovableKnight(knightPosition),
                new VisualKnight(isBoss),
                new LogicalKnight(isBoss, isBoss ? waveParams.getKnightProperties(WaveNumber, true) : KnightProperties)
            );
            knight.Id = Manager.MapManager.NextCreationId;

            knight.CollisionablePart.CollisionTargets.AddRange(mapBorders);

            foreach (EffectInstance questEffect in Manager.GameStateManager.Quests.getUnitEffects(false, isBoss))
            {
                ((LogicalUnit)knight.LogicalPart).applyEffect(questEffect, gameTime);
            }

            return knight;
        }
    }
}
