/*
 * Part with a virtual per-frame update that does nothing unless a subclass overrides it.
 */
using Microsoft.Xna.Framework;


namespace LORDELOR.agent
{
	public class Logical : Part
	{
		public Logical () : base(typeof (Logical).ToString())
		{
		}

		
		public virtual void update (GameTime gameTime)
		{
		}
	}
}
