using Microsoft.Xna.Framework;
using LORDELOR.agent.collision;
using LORDELOR.common;


namespace LORDELOR.agent
{
	// Collides by a box: the body, shrunk by the collision offset on every side
	public class CollisionableBoxed : Collisionable
	{
		public Point CollisionOffset;


		public Rectangle CollisionBox
		{
			get
			{
				Rectangle body = this.Parent.BodilyPart.Body;

				return new Rectangle (body.X + this.CollisionOffset.X, body.Y + this.CollisionOffset.Y,
					body.Width - 2 * this.CollisionOffset.X, body.Height - 2 * this.CollisionOffset.Y);
			}
		}


		public CollisionableBoxed () : base(true)
		{
			this.CollisionOffset = Point.Zero;
		}


		protected override CollisionResult collideGetTarget (Agent target, Vector2 translation)
		{
			if (target.CollisionablePart is CollisionableLine)
				return CollisionBoxLine.collideGetTarget (this.Parent, target, translation, false);

			Rectangle box = this.CollisionBox;
			Rectangle moved = Util.translateRectangle (box, translation);
			Rectangle other = ((CollisionableBoxed)target.CollisionablePart).CollisionBox;

			// A target it already overlaps does not hold it: the agent can always leave it
			if (!moved.Intersects (other) || box.Intersects (other))
				return null;

			// The border of the target that was hit, seen from where this box came from
			Util.Border border;

			if (box.Bottom <= other.Top)
				border = Util.Border.Top;
			else if (box.Top >= other.Bottom)
				border = Util.Border.Bottom;
			else if (box.Right <= other.Left)
				border = Util.Border.Left;
			else
				border = Util.Border.Right;

			return new CollisionResult (target, border);
		}
	}
}
