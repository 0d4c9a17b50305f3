using Microsoft.Xna.Framework;


namespace LORDELOR.agent
{
	// The Audible part holds the sounds of an agent; subclasses bring their own
	public class Audible : Part
	{
		public Audible () : base(typeof (Audible).ToString())
		{
		}


		public virtual void update (GameTime gameTime)
		{
		}


		public virtual Audible clone ()
		{
			return (Audible)this.MemberwiseClone ();
		}
	}
}
