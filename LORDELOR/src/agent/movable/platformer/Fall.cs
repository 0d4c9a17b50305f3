using Microsoft.Xna.Framework;
using LORDELOR.common;
using LORDELOR.agent.collision;


namespace LORDELOR.agent.movable.platformer
{
	public class Fall : MovableComponent
	{
		private bool isFalling, lastIsFalling;
		public bool IsFalling
		{
			get { return this.isFalling; }
		}
		
		private bool isLanding;
		public bool IsLanding
		{
			get { return this.isLanding; }
		}
		
		public Interpolation FallingSpeed;

		private CollisionState currentCollisionState;


		public Fall (Movable holder, CollisionState collisionState, Interpolation speed) : base(holder)
		{
			this.currentCollisionState = collisionState;
			this.isFalling = false;
			this.lastIsFalling = false;
			this.isLanding = false;
			this.FallingSpeed = speed;
		}
		
		
		public override void update (GameTime gameTime)
		{
			base.update (gameTime);

			this.isFalling = !this.currentCollisionState.CollidedBottom;
			
			// landing is detected when isFalling != lastIsFalling, but we only need landing when
			// no longer is falling, e.g. after a jump the agent may fall again, but didn't land 
			this.isLanding = !isFalling && !(this.isFalling == this.lastIsFalling);

			this.lastIsFalling = this.isFalling;

			if (this.isFalling)
			{
				holder.NextTranslation += new Vector2 (0, FallingSpeed.Current);
				FallingSpeed.update (gameTime);
			}
			else
				stopFalling ();
		}
		
		
		public void startFalling ()
		{
			isFalling = true;

			FallingSpeed.reset ();
		}
		
		
		public void stopFalling ()
		{
			isFalling = false;

			FallingSpeed.reset ();
		}
	}
}
