/*
 * Node in a probabilistic behavior graph. Each frame it decides whether the behavior is active
 * (Signal) and whether to leave it (MakeTransition). It runs in one of three modes: timer-driven
 * with an optional count limit, count-driven, or always on. BehaviorSet finds nodes by Name,
 * updates the current one and resets nodes when switching.
 */
using Microsoft.Xna.Framework;
using LORDELOR.common.graph;
using LORDELOR.common;
using static LORDELOR.common.Delegates;


namespace LORDELOR.agent.logical
{
	public class Behavior : ProbNode
	{
		protected bool signal;

		public bool MakeTransition;


		public bool Signal
		{
			get { return this.signal; }
		}
		

		private string name;
		public string Name
		{
			get { return this.name; }
		}


		private Agent holder;


		private bool useTimes;
		private int times;
		private int remainingTimes;

		private bool useTimer;
		private Timer timer;


		public Behavior (object identifier, Agent holder)
		{
			init (identifier, holder, null, -1, null);
		}


		public Behavior (object identifier, Agent holder, int times)
		{
			init (identifier, holder, null, times, null);
		}


		public Behavior (object identifier, Agent holder, Timer timer)
		{
			init (identifier, holder, timer, -1, null);
		}


		public Behavior (object identifier, Agent holder, Timer timer, int times)
		{
			init (identifier, holder, timer, times, null);
		}


		public Behavior (object identifier, Agent holder, BooleanDelegate condition)
		{
			init (identifier, holder, null, -1, condition);
		}


		public Behavior (object identifier, Agent holder, int times, BooleanDelegate condition)
		{
			init (identifier, holder, null, times, condition);
		}


		public Behavior (object identifier, Agent holder, Timer timer, BooleanDelegate condition)
		{
			init (identifier, holder, timer, -1, condition);
		}


		public Behavior (object identifier, Agent holder, Timer timer, int times, BooleanDelegate condition)
		{
			init (identifier, holder, timer, times, condition);
		}


		private void init (object identifier, Agent holder, Timer timer, int times, BooleanDelegate condition)
		{
			if (timer == null)
				this.useTimer = false;
			else
				this.useTimer = true;

			// A negative times disables counting, so -1 means unlimited. Zero enables counting but
			// allows no counted signals.
			if (times < 0)
				this.useTimes = false;
			else
				this.useTimes = true;

			this.signal = false;

			this.MakeTransition = false;

			// Because Name comes from ToString, an enum value and its name string match the same
			// node.
			this.name = identifier.ToString ();

			this.holder = holder;

			this.timer = timer;

			this.times = times;
			this.remainingTimes = times;

			this.condition = condition;
		}


		/// <summary>
		/// MakeTransition is left as it is here; only the next update changes it.
		/// </summary>
		public void reset ()
		{
			this.signal = false;

			if (this.useTimer)
				this.timer.reset ();

			if (this.useTimes)
				this.remainingTimes = this.times;
		}


		// Update timer (if any) and behavior signal
		public void update (GameTime gameTime)
		{
			if (this.useTimer)
			{
				this.timer.update (gameTime);
				this.signal = this.timer.Tick;
				this.MakeTransition = this.signal;

				// Ticks use up the count. With times 2, two ticks signal, and the third tick is
				// swallowed, so it neither signals nor triggers a transition.
				if (useTimes && this.signal)
				{
					if (this.remainingTimes > 0)
						this.remainingTimes--;
					else
					{
						this.signal = false;
						this.MakeTransition = false;
					}
				}
			}
			else if (useTimes)
			{
				// With times 2, frames 1 and 2 signal, then frame 3 has Signal false and
				// MakeTransition true.
				this.signal = this.remainingTimes > 0;
				this.MakeTransition = this.remainingTimes <= 0;

				if (this.remainingTimes > 0)
					this.remainingTimes--;
			}
			else
			{
				// Without a timer or a count, the behavior signals and requests a transition every
				// frame.
				this.signal = true;
				this.MakeTransition = true;
			}
				
		}
	}
}
