using System.Collections.Generic;
using Microsoft.Xna.Framework;
using LORDELOR.agent.movable;
using LORDELOR.agent.movable.escape;
using LORDELOR.common;


namespace LORDELOR.agent
{
	// The Movable part brings not much functionality on its own
	// It's for creating possibilities of complex movable types
	public class Movable : Part
	{
		// Stores the computed next location
		private Vector2 nextTranslation;
		// The last applied translation
		public Vector2 LastTranslation;

		public List<MovableComponent> MovableComponents;

		public EscapeComponent escapeStrategy;


		public Vector2 NextTranslation
		{
			get {return nextTranslation;}
			set { this.nextTranslation = Util.roundVector2 (value); }
		}


		// The constructors are protected; a child class has to be instantiated
		// that automatically calls one of the below constructors
		protected Movable () : base(typeof (Movable).ToString())
		{
			init (null, new List<MovableComponent> ());
		}

		
		protected Movable (EscapeComponent escapeStrategy) : base(typeof (Movable).ToString())
		{
			init (escapeStrategy, new List<MovableComponent> ());
		}
		
		protected Movable (EscapeComponent escapeStrategy, List<MovableComponent> movableComponents) : base(typeof (Movable).ToString())
		{
			init (escapeStrategy, movableComponents);
		}
		
		
		private void init (EscapeComponent escapeStrategy, List<MovableComponent> movableComponents)
		{
			this.NextTranslation = Vector2.Zero;
			this.LastTranslation = Vector2.Zero;

			this.escapeStrategy = escapeStrategy;
			
			if (escapeStrategy != null)
				escapeStrategy.Movable = this;

			MovableComponents = movableComponents;
		}


		// Update the position based on nextTranslation
		public void update (GameTime gameTime)
		{
			// Let the escape strategy do its own moving
			if (this.escapeStrategy != null)
				this.escapeStrategy.escape (gameTime);
			// Or move as desired
			else
			{
				// rounding translation to int
				this.NextTranslation = Util.roundVector2 (this.NextTranslation);

				// Move to the computed location
				this.Parent.BodilyPart.Position += this.NextTranslation;
				
				// The translation will be saved, all additional entities can perform some computation in time
				this.LastTranslation = new Vector2(this.NextTranslation.X, this.NextTranslation.Y);

				// Clear the next translation
				this.NextTranslation = Vector2.Zero;
			}

			// For subtype agent specifics
			this.additionalUpdate (gameTime);

			// Update all movable components
			foreach (var movableComponent in MovableComponents)
				movableComponent.update (gameTime);
		}


		// Update nextTranslation based on input (should be overridden in subtype)
		protected virtual void additionalUpdate (GameTime gameTime)
		{
		}


		// Indicate if there is any collision object to prevent the agent from moving further in the nextTranslation direction
		protected virtual bool isBlockedBy (Agent other)
		{
			return false;
		}
	}
}
