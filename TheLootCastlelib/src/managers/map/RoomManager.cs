/*
 * Runs the skeletons of one room. Each update starts resurrection of dead skeletons and passes the
 * current count to a RoomSpawner, which returns newly spawned skeletons. It then pairs living
 * skeletons with the knights placed in Knights from outside, updates every skeleton and finds the
 * king by name. checkForKilled separately turns alive-to-dead transitions into effect
 * notifications and quest counts. removeSkeletons lets the spawner trim the room when it holds
 * more skeletons than its target, and the private helper classes hold the marking state and
 * orderings used by setSkeletonTargets.
 */
using System;
using System.Linq;
using LORDELOR.agent;
using LORDELOR.common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TheLootCastle.lib.agent.map;
using TheLootCastle.lib.managers.game;
using TheLootCastle.lib.managers.game.skillsystem;
using System.Collections.Generic;

namespace TheLootCastle.lib.managers.map
{
	/**
	 * This class handles the skeletons, its spawning,
	 * movement and death.
	 */
	public class RoomManager
	{
		private int roomId;
		private RoomSpawner roomSpawner;

		/** King of the skeletons */
		public Agent SkeletonKing;

		/** The skeletons walking in the dungeon */
		public List<Agent> Skeletons;

		/** The knights on the battlefield */
		public List<Agent> Knights;

		/// <summary>
		/// Reads through SkeletonKing, so it needs SkeletonKing to be non-null. That holds only
		/// after an update has found a skeleton with the king's name in this room.
		/// </summary>
		public bool SkeletonKingAlive
		{
			get
			{
				return ((LogicalUnit)SkeletonKing.LogicalPart).IsAlive;
			}
		}

		/// <summary>
		/// Also dereferences SkeletonKing, so it has the same need for an earlier update to have
		/// found the king.
		/// </summary>
		public Vector2 SkeletonKingPosition
		{
			get
			{
				return SkeletonKing.BodilyPart.Position;
			}
		}

		public int RoomId
		{
			get
			{
				return roomId;
			}
		}

		/// <summary>
		/// mapBorders is passed on to the spawner, which adds them to each created skeleton's
		/// collision targets.
		/// </summary>
		public RoomManager(int roomId, List<Agent> mapBorders)
		{
			this.roomId = roomId;
			this.roomSpawner = new RoomSpawner(roomId, this, mapBorders);
			Skeletons = new List<Agent>();
			Knights = new List<Agent>();
		}

		/// <summary>
		/// Returns the room to its start: the spawner re-reads its base count and clears its queue
		/// and flags, both lists are emptied, and the king stays null until an update finds a new
		/// one.
		/// </summary>
		public void reset()
		{
			roomSpawner.resetSpawnCount();
			roomSpawner.reset();
			Skeletons.Clear();
			Knights.Clear();
			SkeletonKing = null;
		}

		public void applyCheats()
		{
			roomSpawner.applyCheats();
			// Runs after the spawner re-reads the game parameters, so each skeleton already in the
			// list also reloads its own parameters.
			foreach (Agent skeleton in Skeletons) {
				((LogicalUnit)skeleton.LogicalPart).reloadParameters();
			}
		}

		/**
		 * xna update
		 */
		public void update(GameTime gameTime)
		{
			// A dead skeleton stays in the list and is started on resurrection; the IsResurrecting
			// check keeps one already under way from being started again each frame.
			foreach (Agent skeleton in Skeletons) {
				if (!((LogicalUnit)skeleton.LogicalPart).IsAlive && !((LogicalUnit)skeleton.LogicalPart).IsResurrecting) {
					((LogicalUnit)skeleton.LogicalPart).startResurrection();
				}
			}

			// The spawner compares this count, which includes dead, resurrecting and king
			// skeletons, with its target, so it must be set before roomSpawner.update. New
			// skeletons join the list only after that update.
			roomSpawner.SkeletonCount = Skeletons.Count;
			roomSpawner.update(gameTime);
			Skeletons.AddRange(roomSpawner.pickupSpawnedSkeletons());

			// Targets are assigned before the skeletons update, so each skeleton moves with this
			// frame's pairing.
			setSkeletonTargets(Skeletons, Knights);
			// Cleared and then re-found by name on each update, so SkeletonKing only points to a
			// king still in this room's list.
			SkeletonKing = null;
			foreach (Agent skeleton in Skeletons) {
				skeleton.update(gameTime);

				if (skeleton.Name == MapManagerImpl.AgentNames.SkeletonKing.ToString()) {
					SkeletonKing = skeleton;
				}
			}
		}

		/**
		 * xna draw
		 */
		public void draw(GameTime gameTime)
		{
			roomSpawner.draw(gameTime);
		}

		public void spawnAllSkeletons()
		{
			roomSpawner.spawnAllSkeletons();
		}

		/**
		 * Check if a skeleton was killed.
		 */
		public void checkForKilled(GameTime gameTime)
		{
			// Alive-to-dead transitions are collected first, and the effect and quest work runs
			// after the scan. swapAliveState is called right at detection.
			List<Agent> killedSkeletons = new List<Agent>();
			foreach (Agent skeleton in Skeletons) {
				if (((LogicalUnit)skeleton.LogicalPart).WasAlive && !((LogicalUnit)skeleton.LogicalPart).IsAlive) {
					killedSkeletons.Add(skeleton);
					((LogicalUnit)skeleton.LogicalPart).swapAliveState();
				}
			}

			foreach (Agent skeleton in killedSkeletons) {
				// Effects are told of the death, including whether it was a critical kill, before
				// removeAllEffects clears them.
				foreach (EffectInstance ei in ((LogicalUnit)skeleton.LogicalPart).Effects) {
					ei.notifyDeath(gameTime, ((LogicalUnit)skeleton.LogicalPart).WasKilledCritical);
				}
				((LogicalUnit)skeleton.LogicalPart).removeAllEffects(gameTime);

				// Every killed skeleton adds one to the skeleton-death quest count, and a boss
				// also adds one to the king-death count.
				Manager.GameStateManager.Quests.notify(QuestManager.QuestType.SkeletonDeaths, 1);
				if (((LogicalUnit)skeleton.LogicalPart).IsBoss) {
					Manager.GameStateManager.Quests.notify(QuestManager.QuestType.KingDeaths, 1);
				}
			}
		}

		/// <summary>
		/// Pairs skeletons with knights in this room, preferring one-to-one pairs by distance, then
		/// hands each eligible skeleton its PrimaryTarget. Example: skeletons S1 and S2 stand at
		/// distances 3 and 8 from a single knight K. The nearer S1 claims K in the greedy pass, so
		/// the knight pass skips the marked K. The last pass then sends the unmarked S2 to its
		/// nearest knight, K, so both attack K.
		/// </summary>
		private void setSkeletonTargets(List<Agent> skeletonsInRoom, List<Agent> knightsInRoom)
		{
			// Sorting by Id fixes the order of the fighting pass below. When two fighting
			// skeletons hold the same knight, the one with the lower Id keeps it.
			skeletonsInRoom.Sort(new AgentIdComparer());
			if (skeletonsInRoom.Count > 0 && knightsInRoom.Count > 0) {
				List<Agent> usedSkeletonsInRoom = new List<Agent>();
				foreach (Agent skeleton in skeletonsInRoom) {
					if (((LogicalUnit)skeleton.LogicalPart).IsAlive) {
						MovableSkeleton.State state = ((MovableSkeleton)skeleton.MovablePart).CurrentState;
						// Only skeletons that are waiting, walking to an enemy or fighting take
						// part; skeletons in other states keep whatever target they have.
						if (state == MovableSkeleton.State.Waiting || state == MovableSkeleton.State.WalkingToEnemy || state == MovableSkeleton.State.Fighting) {
							usedSkeletonsInRoom.Add(skeleton);
						}
					}
				}
				// The same MarkableAgent wrappers are shared by every AgentTargets list built from
				// these arrays, so setting Marked through one list is seen by all of them.
				MarkableAgent[] skeletonMarkables = new MarkableAgent[usedSkeletonsInRoom.Count];
				for (int i = 0; i < skeletonMarkables.Length; i++) {
					skeletonMarkables[i] = new MarkableAgent(usedSkeletonsInRoom.ElementAt(i));
				}

				List<Agent> usedKnightsInRoom = new List<Agent>();
				foreach (Agent knight in knightsInRoom) {
					if (((LogicalUnit)knight.LogicalPart).IsAlive) {
						MovableKnight.State state = ((MovableKnight)knight.MovablePart).CurrentState;
						// Any living knight not in the None state can be targeted.
						if (state != MovableKnight.State.None) {
							usedKnightsInRoom.Add(knight);
						}
					}
				}
				MarkableAgent[] knightMarkables = new MarkableAgent[usedKnightsInRoom.Count];
				for (int i = 0; i < knightMarkables.Length; i++) {
					knightMarkables[i] = new MarkableAgent(usedKnightsInRoom.ElementAt(i));
				}

				// Both sides must be non-empty, because AgentTargets reads the first element of
				// its target list.
				if (skeletonMarkables.Length > 0 && knightMarkables.Length > 0) {
					List<AgentTargets> skeletonLists = new List<AgentTargets>();
					for (int i = 0; i < skeletonMarkables.Length; i++) {
						// A fighting skeleton keeps its current knight if no earlier skeleton has
						// claimed that knight yet. If one has, its target is reset, and it stays
						// unmarked so the later passes pair it again.
						if (((MovableSkeleton)skeletonMarkables[i].MarkedAgent.MovablePart).CurrentState == MovableSkeleton.State.Fighting) {
							foreach (MarkableAgent ma in knightMarkables) {
								if (ma.MarkedAgent.Id == ((MovableSkeleton)skeletonMarkables[i].MarkedAgent.MovablePart).TargetKnight.Id) {
									if (ma.Marked) {
										((MovableSkeleton)skeletonMarkables[i].MarkedAgent.MovablePart).resetTargetKnight();
										break;
									}
									ma.Marked = true;
									skeletonMarkables[i].Marked = true;
									skeletonMarkables[i].PrimaryTarget = ma.MarkedAgent;
									break;
								}
							}
						}
						skeletonLists.Add(new AgentTargets(skeletonMarkables[i], knightMarkables));
					}

					List<AgentTargets> knightLists = new List<AgentTargets>();
					for (int i = 0; i < knightMarkables.Length; i++) {
						knightLists.Add(new AgentTargets(knightMarkables[i], skeletonMarkables));
					}

					if (skeletonLists.Count > 0 && knightLists.Count > 0) {
						// Sorted by each skeleton's distance to its nearest knight, so the closest
						// pairs claim knights first in the next pass.
						skeletonLists.Sort(new AgentTargetsComparer());

						foreach (AgentTargets agentTargets in skeletonLists) {
							// Greedy pass: a skeleton is paired with its nearest knight only if
							// both are still free; otherwise it waits for the later passes.
							if (!agentTargets.OriginAgent.Marked && !agentTargets.TargetAgents.First().Marked) {
								agentTargets.TargetAgents.First().Marked = true;
								agentTargets.OriginAgent.Marked = true;
								agentTargets.OriginAgent.PrimaryTarget = agentTargets.TargetAgents.First().MarkedAgent;
							}
						}

						// Knight pass, in Knights list order: each unclaimed knight takes the
						// nearest unclaimed skeleton and becomes that skeleton's PrimaryTarget.
						foreach (AgentTargets agentTargets in knightLists) {
							if (!agentTargets.OriginAgent.Marked) {
								foreach (MarkableAgent ma in agentTargets.TargetAgents) {
									if (!ma.Marked) {
										ma.Marked = true;
										agentTargets.OriginAgent.Marked = true;
										ma.PrimaryTarget = agentTargets.OriginAgent.MarkedAgent;
										break;
									}
								}
							}
						}

						// Skeletons still unmarked, as happens when there are more skeletons than
						// knights, go to their nearest knight even if it is already claimed, so
						// several skeletons can share one knight.
						foreach (AgentTargets agentTargets in skeletonLists) {
							if (!agentTargets.OriginAgent.Marked) {
								agentTargets.OriginAgent.Marked = true;
								agentTargets.OriginAgent.PrimaryTarget = agentTargets.TargetAgents.First().MarkedAgent;
							}
						}

						// By now every skeleton in the lists has a PrimaryTarget, since each step
						// above that marks a skeleton also sets its target.
						foreach (AgentTargets agentTargets in skeletonLists) {
							((MovableSkeleton)agentTargets.OriginAgent.MarkedAgent.MovablePart).assignTargetKnight(agentTargets.OriginAgent.PrimaryTarget);
						}
					}
				}
			}
		}

		/// <summary>
		/// Holds one agent and all opposing agents sorted nearest first, and caches the distance to
		/// the nearest for sorting.
		/// </summary>
		private class AgentTargets
		{
			public MarkableAgent OriginAgent;
			public List<MarkableAgent> TargetAgents;
			private float closestDistance;
			public float ClosestDistance
			{
				get
				{
					return closestDistance;
				}
			}
			public AgentTargets(MarkableAgent originAgent, MarkableAgent[] targetAgents)
			{
				OriginAgent = originAgent;
				TargetAgents = new List<MarkableAgent>();
				foreach (MarkableAgent ta in targetAgents) {
					TargetAgents.Add(ta);
				}
				// The list is a copy, so this per-origin sort does not reorder the shared arrays.
				// It needs at least one target because First() is read next.
				TargetAgents.Sort(new AgentDistanceComparer(OriginAgent.MarkedAgent.BodilyPart.Position));
				closestDistance = (TargetAgents.First().MarkedAgent.BodilyPart.Position - originAgent.MarkedAgent.BodilyPart.Position).Length();
			}
		}

		/// <summary>
		/// Orders AgentTargets by ascending distance to the nearest opponent; equal distances
		/// compare as 0.
		/// </summary>
		private class AgentTargetsComparer : IComparer<AgentTargets>
		{
			public int Compare(AgentTargets a, AgentTargets b)
			{
				if (a.ClosestDistance > b.ClosestDistance) {
					return 1;
				} else if (a.ClosestDistance < b.ClosestDistance) {
					return -1;
				} else {
					return 0;
				}
			}
		}

		private class AgentDistanceComparer : IComparer<MarkableAgent>
		{
			private Vector2 origin;
			public AgentDistanceComparer(Vector2 origin)
			{
				this.origin = origin;
			}
			/// <summary>
			/// Distances are recomputed on every comparison and ordered ascending, nearest first.
			/// </summary>
			public int Compare(MarkableAgent a, MarkableAgent b)
			{
				Vector2 v = (origin - a.MarkedAgent.BodilyPart.Position);
                float dA = v.Length();
				float dB = (origin - b.MarkedAgent.BodilyPart.Position).Length();
				if (dA > dB) {
					return 1;
				} else if (dA < dB) {
					return -1;
				} else {
					return 0;
				}
			}
		}

		/// <summary>
		/// Orders agents by ascending Id.
		/// </summary>
		private class AgentIdComparer : IComparer<Agent>
		{
			public int Compare(Agent a, Agent b)
			{
				if (a.Id > b.Id) {
					return 1;
				} else if (a.Id < b.Id) {
					return -1;
				} else {
					return 0;
				}
			}
		}

		/// <summary>
		/// Wraps an agent with a claim flag and the agent chosen for it during one
		/// setSkeletonTargets call.
		/// </summary>
		private class MarkableAgent
		{
			public Agent MarkedAgent;
			public bool Marked;
			public Agent PrimaryTarget;
			public MarkableAgent(Agent markableAgent)
			{
				MarkedAgent = markableAgent;
				Marked = false;
			}
		}

		/// <summary>
		/// Removes up to count non-boss skeletons, scanning from the end of the list each time;
		/// after setSkeletonTargets that end holds the highest Ids. Example: count 2 on [A, King,
		/// B] removes B, then A. Bosses are never removed, so once only bosses remain the extra
		/// passes remove nothing.
		/// </summary>
		public void removeSkeletons(int count)
		{
			for (int i = 0; i < count; i++) {
				for (int j = Skeletons.Count - 1; j >= 0; j--) {
					if (!((LogicalUnit)Skeletons.ElementAt(j).LogicalPart).IsBoss) {
						Skeletons.RemoveAt(j);
						break;
					}
				}
			}
		}
	}
}
