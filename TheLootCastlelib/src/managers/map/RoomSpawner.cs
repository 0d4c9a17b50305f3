/*
 * Keeps one room's skeleton count at a target made of a base value from the game parameters plus a
 * bonus. Skeletons are created into a TimedQueue and released one at a time when its timer is
 * ready, or all at once after spawnAllSkeletons. RoomManager sets SkeletonCount before update and
 * then takes the released skeletons through pickupSpawnedSkeletons. When the room holds too many
 * skeletons, update asks RoomManager to remove the extra. The spawner also builds the room's door
 * colliders, draws them, and makes the king's boss effects.
 */
using System;
using System.Linq;
using LORDELOR.agent;
using LORDELOR.common;
using Microsoft.Xna.Framework;
using TheLootCastle.lib.agent.map;
using TheLootCastle.lib.managers.game;
using TheLootCastle.lib.managers.game.skillsystem;
using TheLootCastle.lib.managers.game.skillsystem.effecttemplates;
using System.Collections.Generic;

namespace TheLootCastle.lib.managers.map
{
	/**
	 * This class handles the spawning of the skeletons
	 * of one room.
	 */
	public class RoomSpawner
	{
		/// <summary>
		/// Used to remove skeletons when the room holds more than the target count.
		/// </summary>
		private RoomManager roomManager;

		/** Count of the skeletons walking in the dungeon at the moment */
		public int SkeletonCount;

		/// <summary>
		/// Added to baseSpawnCount to form the target; the setter passes values through
		/// Util.forceInt with bounds 0 and 100.
		/// </summary>
		private int bonusSpawnCount;
		private int baseSpawnCount;
		/// <summary>
		/// Holds skeletons already created but not yet released; its interval comes from the
		/// SkeletonSpawnTime game parameter.
		/// </summary>
		private TimedQueue<Agent> queue;

		/** List the spawned agents (pickedup by the RoomManager) */
		private List<Agent> spawnedSkeletons;

		/** The id of the current room */
		private int roomId;

		private List<Agent> mapBorders;
		private List<Agent> doors;

		/// <summary>
		/// Set by spawnAllSkeletons so one update releases the whole queue; cleared once the queue
		/// is empty.
		/// </summary>
		private bool spawnAll;
		/// <summary>
		/// Keeps the king from being created more than once until reset.
		/// </summary>
		private bool kingSpawned;

		/// <summary>
		/// Target number of skeletons for this room. Example: base 5 and bonus 2 give 7.
		/// </summary>
		private int spawnCount
		{
			get
			{
				return baseSpawnCount + bonusSpawnCount;
			}
		}

		public int BonusSpawnCount
		{
			get
			{
				return bonusSpawnCount;
			}
			set
			{
				bonusSpawnCount = Util.forceInt(value, 0, 100);
			}
		}

		public RoomSpawner(int roomId, RoomManager roomManager, List<Agent> mapBorders)
		{
			this.roomManager = roomManager;
			// Read from the game parameters here and again by reset, applyCheats and
			// resetSpawnCount; none of them changes bonusSpawnCount.
			this.baseSpawnCount = Manager.GameStateManager.GameParams.SkeletonSpawnCount;

			SkeletonCount = 0;
			// The float spawn time is rounded to an int interval, so 2.6 becomes 3.
			queue = new TimedQueue<Agent>((int)Math.Round(Manager.GameStateManager.GameParams.SkeletonSpawnTime));
			spawnedSkeletons = new List<Agent>();

			this.roomId = roomId;
			this.mapBorders = mapBorders;
			// Doors must exist before any skeleton is created, because createSkeleton adds them as
			// collision targets.
			setDoorCollisions();

			spawnAll = false;
			kingSpawned = false;
		}

		public void reset()
		{
			spawnAll = false;
			kingSpawned = false;
			SkeletonCount = 0;
			queue.clear();
			this.baseSpawnCount = Manager.GameStateManager.GameParams.SkeletonSpawnCount;
			spawnedSkeletons.Clear();
		}

		public void applyCheats()
		{
			this.baseSpawnCount = Manager.GameStateManager.GameParams.SkeletonSpawnCount;
			queue.Interval = (int)Math.Round(Manager.GameStateManager.GameParams.SkeletonSpawnTime);
		}

		public void spawnAllSkeletons()
		{
			spawnAll = true;
		}

		public void update(GameTime gameTime)
		{
			// Only room 4 creates the king, once after each reset and only while MapManager does
			// not report it dead. The king goes straight into the spawned list, bypassing the
			// queue and its timer.
			if (roomId == 4 && !kingSpawned && !Manager.MapManager.KingDied) {
				spawnedSkeletons.Add(createSkeleton(true, new GameTime()));
				kingSpawned = true;
			}

			queue.update(gameTime);

			// Gap between target and current count. Example: a target of 7 with 4 skeletons gives
			// 3, so the queue is topped up to 3. With 9 skeletons it gives -2, and two non-boss
			// skeletons are removed.
			int skeletonAmount = spawnCount - SkeletonCount;

			if (skeletonAmount >= 0) {
				// Queued skeletons are fully created at once, so their Id and quest effects are
				// set now, while room skills are applied only when they leave the queue.
				while (queue.Elements.Count < skeletonAmount) {
					queue.Elements.Add(createSkeleton(false, gameTime));
				}
				do {
					// Without spawnAll at most one skeleton leaves per update, when the queue
					// reports Ready. With spawnAll the loop pops one per pass until the queue is
					// empty.
					if (queue.Ready || (spawnAll && queue.Elements.Count > 0)) {
						spawnedSkeletons.Add(queue.pop());
						applyActiveSkillsToSkeleton(spawnedSkeletons.Last(), gameTime, roomId);
					}
					// Drops queued skeletons from the end when the target falls below the queue
					// size.
					while (queue.Elements.Count > skeletonAmount) {
						queue.Elements.RemoveAt(queue.Elements.Count - 1);
					}
					if (queue.Elements.Count == 0) {
						spawnAll = false;
					}
				} while (spawnAll);
			} else {
				roomManager.removeSkeletons(-skeletonAmount);
			}
		}

		/**
		 * apply all active skills of all completed quests that
		 * are applicable in the target room to a newly spawned skeleton
		 * immediatelly
		 */
		public static void applyActiveSkillsToSkeleton(Agent skeleton, GameTime gameTime, int roomId)
		{
			// Checks the skill tree of every room, so a skill owned by one room applies here
			// whenever its TargetRooms entry for this roomId is true; each of its effects is
			// activated at the skill's rank.
			for (int j = 0; j < Manager.GameStateManager.CurrentGameState.Rooms.Length; j++) {
				SkillTreeState sts = Manager.GameStateManager.CurrentGameState.Rooms[j].SkillTree;
				foreach (Skill s in sts.ActiveSkills) {
					if (s.TargetRooms[roomId]) {
						foreach (SkillEffect se in s.Effects) {
							Manager.MapManager.activateSkill(skeleton, se, s.Rank, gameTime);
						}
					}
				}
			}
		}

		/**
		 * xna draw
		 */
		public void draw(GameTime gameTime)
		{
			// Only the door colliders are drawn here.
			foreach (Agent door in doors) {
				door.doDraw(gameTime);
			}
		}

		public List<Agent> pickupSpawnedSkeletons()
		{
			// Returns a new list and empties the internal one, so each spawned skeleton is handed
			// over only once.
			List<Agent> agents = new List<Agent>();
			foreach (Agent a in spawnedSkeletons) {
				agents.Add(a);
			}
			spawnedSkeletons.Clear();

			return agents;
		}

		private Agent createSkeleton(bool isKing, GameTime gameTime)
		{
			// The skeleton starts on a random path node of its room.
			int pathNodeId = Manager.MapManager.PathManager.getRandomNodeInRoom(roomId);
			Vector2 skeletonPosition = Manager.MapManager.PathManager.Nodes[pathNodeId];
			DrawManagerImpl.TextureName textureName = DrawManagerImpl.TextureName.SkeletonBarracks;
			// Room ids outside 0 to 4 keep the SkeletonBarracks default; in room 4 the king uses a
			// different texture from the other skeletons.
			switch (roomId) {
				case 0:
					textureName = DrawManagerImpl.TextureName.SkeletonBarracks;
					break;
				case 1:
					textureName = DrawManagerImpl.TextureName.SkeletonKitchen;
					break;
				case 2:
					textureName = DrawManagerImpl.TextureName.SkeletonLaboratory;
					break;
				case 3:
					textureName = DrawManagerImpl.TextureName.SkeletonAltar;
					break;
				case 4:
					textureName = isKing ? DrawManagerImpl.TextureName.SkeletonKing : DrawManagerImpl.TextureName.SkeletonThrone;
					break;
			}

			Agent skeleton = new Agent(
				isKing ? MapManagerImpl.AgentNames.SkeletonKing.ToString() : MapManagerImpl.AgentNames.Skeleton.ToString(),
				null,
				new Bodily(skeletonPosition.X, skeletonPosition.Y + (isKing ? 2 : 0), 35, 62),
				new CollisionableBoxed(),
				new MovableSkeleton(skeletonPosition, pathNodeId, roomId),
				new VisualSkeleton(textureName),
				new LogicalSkeleton(isKing, roomManager)
			);
			// Ids come from MapManager's creation counter; RoomManager sorts skeletons by them.
			skeleton.Id = Manager.MapManager.NextCreationId;

			// Each skeleton collides with the shared map borders and with this room's doors.
			skeleton.CollisionablePart.CollisionTargets.AddRange(mapBorders);
			skeleton.CollisionablePart.CollisionTargets.AddRange(doors);

			// The king gets its boss effects first, then every skeleton gets the quest unit
			// effects for its kind.
			if (isKing) {
				EffectInstance[] bossEffects = generateSkeletonKingEffects();
				foreach (EffectInstance bossEffect in bossEffects) {
					((LogicalUnit)skeleton.LogicalPart).applyEffect(bossEffect, gameTime);
				}
			}

			List<EffectInstance> questEffects = Manager.GameStateManager.Quests.getUnitEffects(true, isKing);
			foreach (EffectInstance questEffect in questEffects) {
				((LogicalUnit)skeleton.LogicalPart).applyEffect(questEffect, gameTime);
			}

			return skeleton;
		}

		/// <summary>
		/// Each room id gets its own door boxes, given as x, y, width and height. Rooms 1 and 2
		/// share one box, as do rooms 3 and 4; each copy is built as a separate agent.
		/// </summary>
		private void setDoorCollisions()
		{
			switch (roomId) {
				case 0:
					doors = new List<Agent> {
						createDoor(377, 113, 12, 98),
						createDoor(622, 252, 12, 66),
						createDoor(622, 306, 114, 12),
						createDoor(724, 252, 12, 66)
					};
					break;
				case 1:
					doors = new List<Agent> {
						createDoor(634, 235, 90, 17),
						createDoor(378, 378, 10, 101)
					};
					break;
				case 2:
					doors = new List<Agent> {
						createDoor(378, 378, 10, 101),
						createDoor(22, 507, 12, 66),
						createDoor(22, 561, 114, 12),
						createDoor(124, 507, 12, 66)
					};
					break;
				case 3:
					doors = new List<Agent> {
						createDoor(34, 490, 90, 17),
						createDoor(378, 586, 10, 99)
					};
					break;
				case 4:
					doors = new List<Agent> {
						createDoor(378, 586, 10, 99),
					};
					break;
			}
		}

		/// <summary>
		/// A door has only a body and a box collider; its movable, visual and logical parts are
		/// null.
		/// </summary>
		private Agent createDoor(int x, int y, int width, int height)
		{
			return new Agent(
				MapManagerImpl.AgentNames.Door.ToString(),
				null,
				new Bodily(x, y, width, height),
				new CollisionableBoxed(),
				null,
				null,
				null
			);
		}

		/// <summary>
		/// Builds five property modifiers plus one descriptive template, and takes element [0] of
		/// each template's generate(0) result.
		/// </summary>
		public EffectInstance[] generateSkeletonKingEffects()
		{
			EffectTemplate[] massiveEffects = new EffectTemplate[]
			{
				new PropertyModifierEffectTemplate(
					"Skeleton King: Health",
					"...",
					117,
					EffectInstance.VisibleInEffectBar.NotVisible,
					Property.PropertyName.Health,
					new EffectTemplateBounds(2.0f),
					EffectInstance.Percentage.Percentage
				),
				new PropertyModifierEffectTemplate(
					"Skeleton King: Damage",
					"...",
					117,
					EffectInstance.VisibleInEffectBar.NotVisible,
					Property.PropertyName.Damage,
					new EffectTemplateBounds(0.1f),
					EffectInstance.Percentage.Percentage
				),
				new PropertyModifierEffectTemplate(
					"Skeleton King: Hit Chance",
					"...",
					117,
					EffectInstance.VisibleInEffectBar.NotVisible,
					Property.PropertyName.HitChance,
					new EffectTemplateBounds(0.1f),
					EffectInstance.Percentage.Percentage
				),
				new PropertyModifierEffectTemplate(
					"Skeleton King: Block Chance",
					"...",
					117,
					EffectInstance.VisibleInEffectBar.NotVisible,
					Property.PropertyName.BlockingChance,
					new EffectTemplateBounds(0.1f),
					EffectInstance.Percentage.Percentage
				),
				new PropertyModifierEffectTemplate(
					"Skeleton King: Critical Hit Multiplier",
					"...",
					117,
					EffectInstance.VisibleInEffectBar.NotVisible,
					Property.PropertyName.CriticalMultiplier,
					new EffectTemplateBounds(2.0f),
					EffectInstance.Percentage.Static
				),
				new EffectTemplate(
					"Skeleton King", "Increased health by 200%, damage, hit chance and block chance by 10% and the critical hit multiplier by 100% (all percentaged). Press 'Q' to select the king directly. Hail to the king!",
					117
				)
			};

			EffectInstance[] ret = new EffectInstance[massiveEffects.Length];
			for (int i = 0; i < ret.Length; i++) {
				ret[i] = massiveEffects[i].generate(0)[0];
			}

			return ret;
		}

		/// <summary>
		/// Re-reads only the base count; bonusSpawnCount is unchanged.
		/// </summary>
		public void resetSpawnCount()
		{
			this.baseSpawnCount = Manager.GameStateManager.GameParams.SkeletonSpawnCount;
		}
	}
}
