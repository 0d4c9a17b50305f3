namespace LORDELOR.common.graph
{
	/* Represents a node in a probabilistic automate. Every node has a certain chance
	 * for each follower node to be chosen.
	 * */
	public class ProbNode : Node
	{
		ProbNode[] followers;
		
		double[] followerChances;

		protected Delegates.BooleanDelegate condition;

		
		// If this node has no condition delegate set or the condition delegate will return true
		public bool ConditionIsTrue
		{
			get { return this.condition == null || this.condition (); }
		}


		protected ProbNode ()
		{
		}


		public ProbNode (ProbNode follower)
		{
			var followers = new ProbNode[1] {follower};
			
			init (followers, null, null);
		}
		
		public ProbNode (ProbNode follower, Delegates.BooleanDelegate condition)
		{
			var followers = new ProbNode[1] {follower};
			
			init (followers, null, condition);
		}
		
		
		public ProbNode (ProbNode[] followers)
		{
			this.followers = followers;
			init (followers, getEqualChances(), null);
		}
		
		public ProbNode (ProbNode[] followers, Delegates.BooleanDelegate condition)
		{
			this.followers = followers;
			init (followers, getEqualChances(), condition);
		}
		
		
		public ProbNode (ProbNode[] followers, double[] followerChances)
		{
			init (followers, followerChances, null);
		}
		
		public ProbNode (ProbNode[] followers, double[] followerChances, Delegates.BooleanDelegate condition)
		{
			init (followers, followerChances, condition);
		}
		
		
		private void init (ProbNode[] followers, double[] followerChances, Delegates.BooleanDelegate condition)
		{
			this.followers = followers;
			
			this.followerChances = followerChances;
			
			this.condition = condition;
		}


		public void setFollower (ProbNode follower)
		{
			this.followers = new ProbNode[1] {follower};
			this.followerChances = new double[1] {1};
		}
		
		public void setFollowers (ProbNode[] followers)
		{
			this.followers = followers;
			this.followerChances = this.getEqualChances ();
		}
		
		public void setFollowers (ProbNode[] followers, double[] followerChances)
		{
			this.followers = followers;
			this.followerChances = followerChances;
		}
		
		// Picks one of the followers based on the followerChances
		public ProbNode getOneFollower ()
		{
			
			ProbNode chosenNode = null;

			// Without follower chances only the first follower can be chosen
			if (this.followerChances == null)
			{
				if (this.followers[0].ConditionIsTrue)
					chosenNode = this.followers[0];
				else
					chosenNode = this;
			}
			else
			{

				double randomNumber = UtilRandom.Generator.NextDouble ();
				
				// The first chance interval is (0, 0-th chance]
				
				// So this is the upper bound of the 0-th chance interval
				double chanceSum = this.followerChances[0];
				
				for (int followerIndex = 0; followerIndex < this.followerChances.Length - 1; followerIndex++)
				{
					// The random number has to be smaller or equal to the upper bound of the i-th chance interval
					if (randomNumber <= chanceSum && this.followers[followerIndex].ConditionIsTrue)
					{
						chosenNode = this.followers[followerIndex];
						break;
					}
					
					// Add the upper bound of the (i + 1)-th chance interval
					// Example:
					// There are three chances 20%, 30%, 50%
					// So the intervals would be
					// (0, 20], (20, 20 + 30], (20 + 30, 20 + 30 + 50]
					chanceSum += this.followerChances[followerIndex + 1];
				}
				
				// the last chance interval is not in the loop (see explanation above)
				// if the number hasn't been found yet, choose the last node
				if (chosenNode == null)
				{
					// If the condition is true -> transition should be made
					if (this.followers[this.followers.Length - 1].ConditionIsTrue)
						chosenNode = this.followers[this.followers.Length - 1];
					else
						chosenNode = this;
				}
			}
			
			return chosenNode;
		}
		
		// Return equal chances for all followers
		private double[] getEqualChances ()
		{
			double[] chances = new double[this.followers.Length];
			
			for (int followerIndex = 0; followerIndex < chances.Length; followerIndex++)
			{
				chances [followerIndex] = 1.0 / (float)chances.Length;
			}
			
			return chances;
		}
	}
}
