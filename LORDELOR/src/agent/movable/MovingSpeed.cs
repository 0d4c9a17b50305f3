using System;
using Microsoft.Xna.Framework;


namespace LORDELOR.agent.movable
{
	/* Used in pixel per millisecond because in pixel per second the updates are lost, thy client does an update
	 * frame rate depending, the collision ain't perfect that may deliver an real exception. If movements are supposed
	 * to be perform with less speed then the frame rate, we have to wait or re-queue, so this class calculates the rest
	 * end reserves it for the next update. The rest of each tick has to be collected. How much is allowed to take
	 * each tick? If any rests are collected, simultaneous the step number is too, andthat may lead to an exception, so the max
	 * number of maxMovePerTick will keep the number secure. If for example pixel per second should be performed lower than 2,
	 * the agent has to stand still sometimes, even if for example pixel per second is 10, that would mean 60fps * 10 = 600 millis,
	 * that means, if for several ticks are rest collected 10 pixel may result, without the implemented guard 10 pixels moved in one frame.
	 * With it, just 2 may result, however the rest is not forgotten, all eight pixels may performed by the next 4 updates to move
	 * the intermediate 8 pixel.
	 * */
	public class MovingSpeed
	{
		private int currentStep;
		public int CurrentStep
		{
			get {return this.currentStep;}
		}


		private double pixelPerMillisecond;

		public double PixelPerSecond
		{
			get { return this.pixelPerMillisecond * 1000; }
		}

		public double PixelPerMillisecond
		{
			get { return this.pixelPerMillisecond; }
		}
		
		
		private double counter;



		private static int maxMovePerTick = 2;


		public MovingSpeed (double pixelPerSecond)
		{
			this.currentStep = 0;
			this.counter = 0;

			this.changeMovingSpeed (pixelPerSecond);
		}


		public void update (GameTime gameTime)
		{

			this.currentStep = 0;
			this.counter += gameTime.ElapsedGameTime.TotalMilliseconds * this.pixelPerMillisecond;
			
			int steps = 0;
			
			if (this.counter >= 1)
			{
				// How many updates do we give back?
				steps = (int)Math.Floor (this.counter);

				if (steps > maxMovePerTick)
					steps = maxMovePerTick;

				// The steps the agent can move in this tick
				this.currentStep += steps;

				// If steps = 9 e.g.; then that would be forget if we jump to 8 -> 9 will be lost and just 8 moved
				// With substract, the 9 remains in the counter and is completed on the next tick
				this.counter -= steps;
			}
		}


		public void changeMovingSpeed (double pixelPerSecond)
		{
			this.pixelPerMillisecond = pixelPerSecond / 1000.0;
		}
	}
}
