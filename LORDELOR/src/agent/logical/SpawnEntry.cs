using Microsoft.Xna.Framework;
using LORDELOR.common;


namespace LORDELOR.agent.logical
{
	// This is a helper class for the SpawnBehavior
	public class SpawnEntry
	{
		// What might spawn as an agent
		private string spawnType;
		public string SpawnType
		{
			get { return this.spawnType; }
		}


		// The probability of the spawn to happen by each interval
		private float spawnChance;
		public float SpawnChance
		{
			get { return this.spawnChance; }
		}


		// How much may be spawned by each interval
		private int spawnCount;
		public int SpawnCount
		{
			get { return this.spawnCount; }
		}


		private int spawnCountMax;
		public int SpawnCountMax
		{
			get { return this.spawnCountMax; }
		}


		// How many already spawned
		private int totalSpawned;
		public int TotalSpawned
		{
			get { return this.totalSpawned; }
		}


		// How long has to be waited between each interval
		private int spawnInterval;
		public int SpawnInterval
		{
			get { return this.spawnInterval; }
		}


		private bool useSpawnCountMax;

		private int nextSpawnCounter;


		public SpawnEntry (object spawnType, float spawnChance, int spawnCount, int spawnInterval)
		{
			this.useSpawnCountMax = false;

			init (spawnType, spawnChance, spawnCount, 0, spawnInterval);
		}
		
		
		public SpawnEntry (object spawnType, float spawnChance, int spawnCount, int spawnCountMax, int spawnInterval)
		{
			this.useSpawnCountMax = true;

			init (spawnType, spawnChance, spawnCount, spawnCountMax, spawnInterval);
		}



		private void init (object spawnType, float spawnChance, int spawnCount, int spawnCountMax, int spawnInterval)
		{
			this.spawnType = spawnType.ToString ();

			this.spawnChance = spawnChance;

			this.spawnCount = spawnCount;
			this.spawnCountMax = spawnCountMax;

			this.spawnInterval = spawnInterval;

			this.nextSpawnCounter = 0;

			this.totalSpawned = 0;
		}


		// Should be spawned in this frame
		public bool shouldSpawn (GameTime gameTime)
		{
			bool spawn = false;

			if (!this.useSpawnCountMax || 
				(this.useSpawnCountMax && this.totalSpawned < this.SpawnCountMax))
			{
				this.nextSpawnCounter += (int)gameTime.ElapsedGameTime.TotalMilliseconds;

				while (this.nextSpawnCounter >= this.spawnInterval)
				{
					// Reset the spawn counter and start again
					this.nextSpawnCounter -= spawnInterval;

					// Decide first if there should be any spawned
					spawn |= UtilRandom.Generator.NextDouble() <= this.spawnChance;

					// One round over
					this.totalSpawned++;
				}
			}
			
			return spawn;
		}

		// For debugging
		public int isGoingToSpawnIn ()
		{
			return Util.forceInt (this.spawnInterval - this.nextSpawnCounter, 0, this.spawnInterval);
		}
	}
}
