using Microsoft.Xna.Framework;


namespace LORDELOR.agent.logical
{
	public class BehaviorSet
	{
		private Behavior currentBehavior;

		// Stores all behaviors
		private Behavior[] behaviors;



		public Behavior CurrentBehavior 
		{
			get { return this.currentBehavior; }
		}


		public BehaviorSet (Behavior[] behaviors)
		{
			this.behaviors = behaviors;

			// Always start with the first behavior
			this.currentBehavior = behaviors[0];
		}


		// update current behavior
		public void update (GameTime gameTime)
		{
			// Makes a node transition (if possible) to the next node
			this.propagate ();

			// Update the current node
			this.currentBehavior.update (gameTime);
		}


		// Makes a transition to the next node if possible
		private void propagate ()
		{
			// If there is a transition that is possible 
			// Let's take that transition
			if (this.currentBehavior.MakeTransition)
			{
				Behavior nextBehavior = (Behavior)this.currentBehavior.getOneFollower ();

				this.changeTo (nextBehavior.Name);
			}
		}


		// manually changes the current behavior
		public void changeTo (object behaviorId)
		{
			string nodeId = behaviorId.ToString ();

			// search for the fitting node and change to that node
			foreach (var behavior in this.behaviors)
			{
				if (behavior.Name == nodeId)
				{
					this.currentBehavior = behavior;
					behavior.reset ();
					break;
				}
				else
					behavior.reset ();
			}
		}


		// returns a node of the set
		public Behavior get (object behaviorId)
		{

			string nodeId = behaviorId.ToString ();
			
			Behavior searchedNode = null;
			
			// search for the fitting node and return that node
			foreach (var behavior in this.behaviors)
			{
				if (behavior.Name == nodeId)
				{
					searchedNode = behavior;
					break;
				}
			}
			
			return searchedNode;
		}
	}
}
