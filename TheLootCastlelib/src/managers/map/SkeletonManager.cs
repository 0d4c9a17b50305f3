/*
 * Owns one RoomManager per room id 0 to 4 and forwards update, draw, spawning, kill checks, reset
 * and cheats to each in index order. The king is read from room 4's manager only.
 * setAttackableKnights rebuilds each room's knight list from the knights' positions, and the rooms
 * use those lists when picking targets.
 */
using LORDELOR.agent;
using LORDELOR.common;
using Microsoft.Xna.Framework;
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
	public class SkeletonManager
	{
		/** The five room managers of the game */
		private RoomManager[] roomManagers;

		/** The skeletons walking in the dungeon */
		public List<Agent> Skeletons
		{
			get
			{
				// Builds a fresh combined list on each read, so changing it does not affect any
				// room, unlike getSkeletonsOfRoom, which returns the room's own list.
				List<Agent> allSkeletons = new List<Agent>();
				foreach (RoomManager rm in roomManagers) {
					allSkeletons.AddRange(rm.Skeletons);
				}
				return allSkeletons;
			}
		}

		public Agent SkeletonKing
		{
			get
			{
				// The king lives only in room 4's manager, matching RoomSpawner, which creates it
				// only there.
				return this.roomManagers[4].SkeletonKing;
			}
		}

		public bool SkeletonKingAlive
		{
			get
			{
				return this.roomManagers[4].SkeletonKingAlive;
			}
		}

		public Vector2 SkeletonKingPosition
		{
			get
			{
				return this.roomManagers[4].SkeletonKingPosition;
			}
		}

		public SkeletonManager(List<Agent> mapBorders)
		{
			// Each room id equals its array index.
			roomManagers = new RoomManager[5];
			for (int i = 0; i < roomManagers.Length; i++) {
				roomManagers[i] = new RoomManager(i, mapBorders);
			}
		}

		/**
		 * xna update
		 */
		public void update(GameTime gameTime)
		{
			foreach (RoomManager rm in roomManagers) {
				rm.update(gameTime);
			}
		}

		/**
		 * xna draw
		 */
		public void draw(GameTime gameTime)
		{
			foreach (RoomManager rm in roomManagers) {
				rm.draw(gameTime);
			}
		}

		public void spawnAllSkeletons()
		{
			foreach (RoomManager rm in roomManagers) {
				rm.spawnAllSkeletons();
			}
		}

		/**
		* Check if a skeleton was killed.
		*/
		public void checkForKilled(GameTime gameTime)
		{
			foreach (RoomManager rm in roomManagers) {
				rm.checkForKilled(gameTime);
			}
		}

		public void setAttackableKnights(List<Agent> knights)
		{
			// Knight lists are rebuilt from scratch on every call.
			foreach (RoomManager rm in roomManagers) {
				rm.Knights.Clear();
			}

			foreach (Agent knight in knights) {
				foreach (RoomManager rm in roomManagers) {
					// A knight is placed by its body's center. If that center lies in several room
					// areas, the knight is added to each, and CurrentRoomId keeps the last match.
					if (Util.isPositionInRectangle(knight.BodilyPart.Center, Manager.MapManager.getAreaOf(rm.RoomId))) {
						rm.Knights.Add(knight);
						((LogicalKnight)knight.LogicalPart).CurrentRoomId = rm.RoomId;
					}
				}
			}
		}

		/**
		* get the list of skeletons from the given roomId
		*/
		public List<Agent> getSkeletonsOfRoom(int roomId)
		{
			return roomManagers[roomId].Skeletons;
		}

		public void reset()
		{
			foreach (RoomManager rm in roomManagers) {
				rm.reset();
			}
		}

		public void applyCheats()
		{
			foreach (RoomManager rm in roomManagers) {
				rm.applyCheats();
			}
		}
	}
}
