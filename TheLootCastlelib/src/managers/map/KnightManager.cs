/*
 * Keeps the live knight list. Each update steps the wave spawner, appends the knights it hands
 * over, updates every knight and drops those whose DeadCounter has reached
 * GameParams.KnightDespawnTime. checkForKilled finds knights that have just died, notifies and
 * then strips their effects, and reports each death to the quests, plus a boss death for bosses.
 */
using System.Collections.Generic;
using System.Linq;
using LORDELOR.agent;
using LORDELOR.common;
using Microsoft.Xna.Framework;
using qList = TheLootCastle.lib.managers.game.QuestManager.QuestType;
using TheLootCastle.lib.agent.map;
using static TheLootCastle.lib.managers.DrawManagerImpl;
using Microsoft.Xna.Framework.Graphics;

namespace TheLootCastle.lib.managers.map
{
	public class KnightManager
	{
		private WaveSpawner waveSpawner;

		public List<Agent> Knights;
		public int WaveNumber { get { return waveSpawner.WaveNumber; } }
		public int NextWaveIn { get { return waveSpawner.NextWaveTimeLeft; } }
		public float[] KnightProperties { get { return waveSpawner.KnightProperties; } }	//PUBLIC FOR DEBUG

		public KnightManager(List<Agent> mapBorders)
		{
			Knights = new List<Agent>();
			waveSpawner = new WaveSpawner(mapBorders);
		}

		/// <summary>
		/// Clears the knights as well; resetWaveParameters below calls waveSpawner.reset and keeps
		/// them.
		/// </summary>
		public void reset()
		{
			Knights.Clear();
			waveSpawner.resetWaveProperties();
		}

		public void update(GameTime gameTime)
		{
			//Spawners
			waveSpawner.update(gameTime);

			//Check for added ones
			Knights.AddRange(waveSpawner.pickupSpawnedKnights());

			// The loop walks backwards so that RemoveAt(i) only shifts elements already visited.
			for(int i = Knights.Count - 1; i >= 0; i--)
			{
				Knights.ElementAt(i).update(gameTime);
				int killedTime = ((LogicalUnit)Knights.ElementAt(i).LogicalPart).DeadCounter;
				if(killedTime >= Manager.GameStateManager.GameParams.KnightDespawnTime)
				{
					Knights.RemoveAt(i);
				}
			}
		}

		public void checkForKilled(GameTime gameTime)
		{
			//Inform quest streams
			List<Agent> deadKnights = new List<Agent>();
			foreach(Agent knight in Knights)
			{
				// A true WasAlive with a false IsAlive marks a fresh death, and swapAliveState is
				// then called on that knight. Deaths are collected first, so effects and quests
				// are handled after this loop.
				if(((LogicalUnit)knight.LogicalPart).WasAlive && !((LogicalUnit)knight.LogicalPart).IsAlive)
				{
					deadKnights.Add(knight);
					((LogicalUnit)knight.LogicalPart).swapAliveState();
				}
			}
			foreach(Agent knight in deadKnights)
			{
				//Inform effects about the death
				foreach(lib.managers.game.skillsystem.EffectInstance effect in ((LogicalUnit)knight.LogicalPart).Effects)
				{
					effect.notifyDeath(gameTime, ((LogicalUnit)knight.LogicalPart).WasKilledCritical);
				}

				//Remove all effects
				((LogicalUnit)knight.LogicalPart).removeAllEffects(gameTime);

				//Stats
				Manager.GameStateManager.Quests.notify(qList.KnightDeaths, 1);
				if(((LogicalUnit)knight.LogicalPart).IsBoss)
				{
					Manager.GameStateManager.Quests.notify(qList.BossDeaths, 1);
				}
			}
		}

		//PUBLIC FOR DEBUG
		public void resetWaveParameters()
		{
			waveSpawner.reset();
		}
	}
}
