/*
 * Stores an agent's float position and integer size and derives its integer rectangle, half size
 * and center from them; the derived properties read the virtual Position and Size, so overrides
 * flow through.
 */
using Microsoft.Xna.Framework;


namespace LORDELOR.agent
{
	// The Bodily part gives an agent its place and size in the world
	public class Bodily : Part
	{
		private Vector2 position;
		private Point size;


		public virtual Vector2 Position
		{
			get { return this.position; }
			set { this.position = value; }
		}

		public virtual Point Size
		{
			get { return this.size; }
			set { this.size = value; }
		}

		public virtual Rectangle Body
		{
			// Truncates the position: (10.7, 3.2) with size (20, 8) gives the rectangle (10, 3,
			// 20, 8).
			get { return new Rectangle ((int)this.Position.X, (int)this.Position.Y, this.Size.X, this.Size.Y); }
		}

		public virtual Vector2 HalfSize
		{
			get { return new Vector2 (this.Size.X / 2f, this.Size.Y / 2f); }
		}

		public virtual Vector2 Center
		{
			get { return this.Position + this.HalfSize; }
		}


		public Bodily (float x, float y, int width, int height) : base(typeof (Bodily).ToString())
		{
			this.position = new Vector2 (x, y);
			this.size = new Point (width, height);
		}


		public Bodily (Vector2 position, Point size) : this(position.X, position.Y, size.X, size.Y)
		{
		}
	}
}
