using System.Collections.Generic;
using Microsoft.Xna.Framework;
using LORDELOR.agent.collision;


namespace LORDELOR.agent
{
	// The Collisionable part checks the agent against its collision targets
	// The result of the last check is read by the escape strategies of the Movable part
	public abstract class Collisionable : Part
	{
		public List<Agent> CollisionTargets;

		public bool Collided;
		public List<CollisionResult> CollidedTargets;

		// Indicates if a collision result with this part's holder can tell which border was hit
		public bool SupportsBorderInCollisionResult;


		protected Collisionable (bool supportsBorderInCollisionResult) : base(typeof (Collisionable).ToString())
		{
			this.CollisionTargets = new List<Agent> ();
			this.CollidedTargets = new List<CollisionResult> ();
			this.Collided = false;
			this.SupportsBorderInCollisionResult = supportsBorderInCollisionResult;
		}


		// Checks the targets against the translation the agent is about to make
		public void checkCollisions ()
		{
			this.preCollisionCheck ();

			Vector2 translation = this.Parent.MovablePart != null ? this.Parent.MovablePart.NextTranslation : Vector2.Zero;

			this.CollidedTargets = this.collideGetTargets (this.CollisionTargets, translation);
			this.Collided = this.CollidedTargets.Count > 0;
		}


		public bool collideTargets (List<Agent> targets, Vector2 translation)
		{
			return this.collideGetTargets (targets, translation).Count > 0;
		}


		public List<CollisionResult> collideGetTargets (List<Agent> targets)
		{
			return this.collideGetTargets (targets, Vector2.Zero);
		}


		public List<CollisionResult> collideGetTargets (List<Agent> targets, Vector2 translation)
		{
			List<CollisionResult> results = new List<CollisionResult> ();

			foreach (var target in targets)
			{
				if (target == this.Parent || target.CollisionablePart == null)
					continue;

				CollisionResult result = this.collideGetTarget (target, translation);

				if (result != null)
					results.Add (result);
			}

			return results;
		}


		// Returns the collision with the target after this agent moved by translation, or null
		protected abstract CollisionResult collideGetTarget (Agent target, Vector2 translation);


		// For subtype specifics before each check
		protected virtual void preCollisionCheck ()
		{
		}
	}
}
