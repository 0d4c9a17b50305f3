/*
 * Movable that moves in fixed steps: each move call adds MoveSpeed along one axis to
 * NextTranslation, which the base update or the escape strategy later applies and clears.
 */
using Microsoft.Xna.Framework;
using LORDELOR.common;
using LORDELOR.agent.movable;
using LORDELOR.agent.movable.escape;


namespace LORDELOR.agent
{
	public class MovableSimple : Movable
	{
		public float MoveSpeed;
		/// <summary>
		/// Goes through the protected parameterless Movable constructor, so there is no escape
		/// strategy and the component list starts empty.
		/// </summary>
		public MovableSimple (float moveSpeed)
		{
			init (moveSpeed);
		}
		
		
		public MovableSimple (float moveSpeed, EscapeComponent escape) : base(escape)
		{
			init (moveSpeed);
		}
		
		
		public MovableSimple (float moveSpeed, EscapeComponent escape, System.Collections.Generic.List<MovableComponent> movableComponents) : base(escape, movableComponents)
		{
			init (moveSpeed);
		}
		
		
		private void init (float moveSpeed)
		{
			this.MoveSpeed = moveSpeed;
		}
		
		
		/// <summary>
		/// Up is negative Y. Calls in one frame add up, so moveUp then moveRight at speed 3 gives
		/// (3, -3); the setter rounds each sum.
		/// </summary>
		public void moveUp ()
		{
			this.NextTranslation += new Vector2 (0, -this.MoveSpeed);
		}
		
		public void moveRight ()
		{
			this.NextTranslation += new Vector2 (this.MoveSpeed, 0);
		}
		
		public void moveDown ()
		{
			this.NextTranslation += new Vector2 (0, this.MoveSpeed);
		}
		
		public void moveLeft ()
		{
			this.NextTranslation += new Vector2 (-this.MoveSpeed, 0);
		}
	}
}
