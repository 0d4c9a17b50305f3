/*
 * Boxed collisionable that treats registered ground tiles as one-way targets. Before a check, it
 * compares each tile holder's Y with the parent's bottom edge after the pending move. Tiles above
 * that edge leave CollisionTargets. Tiles below it are added only when collideGetTargets does not
 * report them as hit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;


namespace LORDELOR.agent.collision
{
	public class CollisionableBoxedSemi : CollisionableBoxed
	{
		private List<LORDELOR.managers.map.Tile> storedGroundTiles;

		private bool ignorePreCollisionCheck;


		public CollisionableBoxedSemi () : base()
		{
			init (Point.Zero);
		}


		public CollisionableBoxedSemi (Point collisionOffset) : base()
		{
			init (collisionOffset);
		}


		private void init (Point collisionOffset)
		{
			this.CollisionOffset = collisionOffset;

			this.storedGroundTiles = new List<LORDELOR.managers.map.Tile>();

			this.ignorePreCollisionCheck = false;
		}


		public void registerGroundAgents (LORDELOR.managers.map.Tile tile)
		{
			this.storedGroundTiles.Add (tile);
		}


		protected override void preCollisionCheck ()
		{
			if (!this.ignorePreCollisionCheck)
			{
				float checkY = this.Parent.BodilyPart.Position.Y + this.Parent.MovablePart.NextTranslation.Y + this.Parent.BodilyPart.Size.Y;

				List<Agent> agentsToCheck = new List<Agent>();
				foreach (var tile in this.storedGroundTiles)
				{
					var tileY = tile.Holder.BodilyPart.Position.Y;

					// A tile exactly at checkY is neither removed nor added, so it keeps its
					// current membership.
					if (this.CollisionTargets.Contains(tile.Holder) && (tileY < checkY))
						this.CollisionTargets.Remove(tile.Holder);

					if (!this.CollisionTargets.Contains(tile.Holder) && (tileY > checkY))
						agentsToCheck.Add(tile.Holder);
				}


				if (agentsToCheck.Count > 0)
				{
					// The flag makes any preCollisionCheck call during the nested
					// collideGetTargets do nothing.
					this.ignorePreCollisionCheck = true;
					var collided = this.collideGetTargets (agentsToCheck);
					this.ignorePreCollisionCheck = false;
					
					// Tiles already reported as hit are dropped, so only non-touching tiles become
					// targets.
					foreach (var item in collided)
						agentsToCheck.Remove(item.Holder);

					this.CollisionTargets.AddRange (agentsToCheck);
				}
			}
		}
	}
}
