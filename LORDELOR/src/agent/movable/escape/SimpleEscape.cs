using Microsoft.Xna.Framework;


namespace LORDELOR.agent.movable.escape
{
	// This class prevents the escape of one agent from another
	public class SimpleEscape : EscapeComponent
	{
		public SimpleEscape (Movable movable, DelegateIsBlockedBy isBlockedBy, bool hasGravitation)
			: base(movable, isBlockedBy, hasGravitation)
		{
		}


		// Update the position without collision
		public override void escape (GameTime gameTime)
		{
			if (this.parent.hasPart(typeof(Collisionable).ToString()))
			{
				if (!this.parent.CollisionablePart.Collided)
					this.updatePosition ();
			}
			else
				this.updatePosition ();
		}
	}
}
