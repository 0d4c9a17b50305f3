/*
 * Base for per-frame add-ons that the owning Movable updates after its own movement step.
 */
using Microsoft.Xna.Framework;


namespace LORDELOR.agent.movable
{
	public class MovableComponent
	{
		protected Movable holder;
		
		
		public MovableComponent (Movable holder)
		{
			this.holder = holder;
		}
		
		
		public virtual void update (GameTime gameTime)
		{
		}
	}
}
