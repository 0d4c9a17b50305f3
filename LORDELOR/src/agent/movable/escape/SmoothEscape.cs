using System.Collections.Generic;
using Microsoft.Xna.Framework;
using LORDELOR.agent.collision;


namespace LORDELOR.agent.movable.escape
{
	// This class prevents the escape of one agent from another
	// The agent slides along the border instead of serving as an absolutely even surface
    public class SmoothEscape : EscapeComponent
    {
        private CollisionState currentCollisionState;
        public CollisionState CurrentCollisionState
        {
            get { return this.currentCollisionState; }
        }


		public SmoothEscape (Movable movable, DelegateIsBlockedBy isBlockedBy, CollisionState collisionState, bool hasGravitation)
			: base(movable, isBlockedBy, hasGravitation)
		{
			this.currentCollisionState = collisionState;
		}


		public SmoothEscape (Movable movable, DelegateIsBlockedBy isBlockedBy, bool hasGravitation)
			: base(movable, isBlockedBy, hasGravitation)
		{
			this.currentCollisionState = new CollisionState ();
		}


		public override void escape (GameTime gameTime)
        {
            // Reset collision data
            this.currentCollisionState.resetCollidedBorders();

			if (hasGravitation)
				this.gravityCollisionCheck ();


			if (this.parent.hasPart(typeof(Collisionable).ToString()))
			{
				if (this.parent.CollisionablePart.Collided)
				{
					// make a list of all collisions that the isBlockedBy delegate accepts
					List<CollisionResult> relevantCollisions = new List<CollisionResult>();
					List<Agent> relevantAgents = new List<Agent>();
					
					foreach (var collision in this.parent.CollisionablePart.CollidedTargets)
					{
						if (this.isBlockedBy (collision.Holder))
						{
							relevantCollisions.Add (collision);
							relevantAgents.Add (collision.Holder);
						}
					}
					
					// Now check all relevant collisions
					
					foreach (var collision in relevantCollisions)
					{
						if (collision.IsHorizontal)
						{
							// If the other holder is on bottom of this up collides
							if (collision.Holder.BodilyPart.Center.Y > this.parent.BodilyPart.Center.Y)
								this.currentCollisionState.collideBottom (collision.Holder);
							// Otherwise on top down collides
							else
								this.currentCollisionState.collideTop (collision.Holder);
						}
						// Vertical lines
						else if (collision.IsVertical)
						{
							/* check right left depending on which obj is further to the left */
							if (collision.Holder.BodilyPart.Center.X < this.parent.BodilyPart.Center.X)
								this.currentCollisionState.collideLeft (collision.Holder);
							else
								this.currentCollisionState.collideRight (collision.Holder);
						}
					}

					// If the agent collided on top or bottom, do not move vertically (there might be additional horizontal movement)
					if (this.currentCollisionState.CollidedTopOrBottom)
					{
						this.nextTranslation = new Vector2 (this.nextTranslation.X, 0);
					}

					/* If the agent had already collided on top or right,
					 * particle update until it doesn't fit anymore
					 * decrement x or y into direction of nextTranslation
					 * Example: nextTranslation.X = 5, decrement until Position.X + 5 is valid for x direction
					 * If nextTranslation.X = 1, nextTranslation.X = 0;
					 * If the agent had also collided on left or right, neglect horizontal movement
					 * 
					 * loop while the collidedBorders are unchanged, at the next enumeration of the loop, the update doesn't fit anymore,
					 * because last translation collided and remained however already particle updated translation doesn't collide further!
					 * */


					// reduction method helper variables - has nothing to work with the particle update into the direction
					int horizontalDirection =   this.nextTranslation.X >= 1 ?
												1 :
												this.nextTranslation.X <= -1 ?
												-1 : 
												0;

					// same here - nothing to work with the particle update in vertical direction
					int verticalDirection = 	this.nextTranslation.Y >= 1 ?
												1 :
												this.nextTranslation.Y <= -1 ?
												-1 :
												0;


					// saves directional movement - a bug fix variable - if the particle update were already finished
					// new Vector2 - because there is only reference copy of struct
					bool horizontalGuard = false;

					Vector2 currentNextTranslation = new Vector2 (this.nextTranslation.X, this.nextTranslation.Y);

					while (this.parent.CollisionablePart.collideTargets (relevantAgents, this.nextTranslation))
					{
						// It's critical to change between the not particle updated directions and the pseudo particle updated directions
						if (this.nextTranslation.X > -1 && this.nextTranslation.X < 1)
							this.nextTranslation = new Vector2 (0, this.nextTranslation.Y);
						else
							this.nextTranslation = new Vector2 (this.nextTranslation.X - horizontalDirection, this.nextTranslation.Y);
							
						if (this.nextTranslation.Y > -1 && this.nextTranslation.Y < 1)
							this.nextTranslation = new Vector2 (this.nextTranslation.X, 0);
						else
							this.nextTranslation = new Vector2 (this.nextTranslation.X, this.nextTranslation.Y - verticalDirection);


						if (!horizontalGuard && this.nextTranslation.X == 0 && this.nextTranslation.Y == 0)
						{
							horizontalGuard = true;
							this.nextTranslation = new Vector2 (0, currentNextTranslation.Y);
						}
						else if (this.nextTranslation.X == 0 && this.nextTranslation.Y == 0)
							break;
					}
				}
			}
			
			// The agent can update by the computed translation value
			this.updatePosition ();
		}


		// Check only the bottom area
		// allow the agent to fall
		private void gravityCollisionCheck ()
		{
			Vector2 translation = new Vector2 (0, 2);

			var collisionResults = this.parent.CollisionablePart.collideGetTargets (this.parent.CollisionablePart.CollisionTargets, translation);

			foreach (var result in collisionResults)
			{
				if (result.IsHorizontal)
				{
					if (this.parent.BodilyPart.Center.Y < result.Holder.BodilyPart.Center.Y)
					{
						this.currentCollisionState.collideBottom (result.Holder);

						// Do it only once
						break;
					}
				}
			}
		}
    }
}
