using Microsoft.Xna.Framework;


namespace LORDELOR.agent.movable.escape
{
	public abstract class EscapeComponent
	{
	    
	    public Movable Movable;

		// This is a function that determines if the agent to escape is blocked by another agent
		public delegate bool DelegateIsBlockedBy (Agent other);
		protected DelegateIsBlockedBy isBlockedBy;


		protected bool hasGravitation;


		protected Agent parent
		{
			get { return this.Movable.Parent; }
		}

		protected Vector2 nextTranslation
		{
			get { return this.Movable.NextTranslation; }
			set { this.Movable.NextTranslation = value; }
		}

		protected Vector2 lastTranslation
		{
			get { return this.Movable.LastTranslation; }
			set { this.Movable.LastTranslation = value; }
		}


		protected EscapeComponent (Movable movable, DelegateIsBlockedBy isBlockedBy, bool hasGravitation)
		{
			this.Movable = movable;

			this.isBlockedBy = isBlockedBy;

			this.hasGravitation = hasGravitation;
		}


		public abstract void escape (GameTime gameTime);


		// Update the pieces position fitting to the given next translation
		protected void updatePosition ()
		{
			this.Movable.Parent.BodilyPart.Position += this.Movable.NextTranslation;

			// Save all remaining locations for a next update
			this.Movable.LastTranslation = new Vector2 (this.Movable.NextTranslation.X, this.Movable.NextTranslation.Y);

			// Clear the next translation
			this.Movable.NextTranslation = Vector2.Zero;
		}
	}
}
