/*
 * Composes a game object from up to six optional parts and drives them each frame. The constructor
 * stores the parts and points every non-null part's Parent back at this agent. Only then does it
 * call initialize on each part, so a part's initialize can already reach its sibling parts. update
 * calls the parts in a fixed order: logic, collision check, movement, visual, audio. draw only
 * reaches the visual part.
 */
using System;
using Microsoft.Xna.Framework;


namespace LORDELOR.agent
{
	// An Agent is a named holder of parts; every part is optional
	public class Agent
	{
		public String Name;
		public int Id { get; set; }

		/// <summary>
		/// Kept behind a property so that assigning a body also sets that body's Parent.
		/// </summary>
		private Bodily bodilyPart;

		public Audible AudiblePart;
		public Collisionable CollisionablePart;
		public Movable MovablePart;
		public Visual VisualPart;
		public Logical LogicalPart;


		public Bodily BodilyPart
		{
			get { return this.bodilyPart; }
			set
			{
				this.bodilyPart = value;

				if (value != null)
					value.Parent = this;
			}
		}


		public Agent (String name, Audible audible, Bodily bodily, Collisionable collisionable, Movable movable, Visual visual, Logical logical)
		{
			this.Name = name;

			this.AudiblePart = audible;
			this.BodilyPart = bodily;
			this.CollisionablePart = collisionable;
			this.MovablePart = movable;
			this.VisualPart = visual;
			this.LogicalPart = logical;

			foreach (var part in this.getParts ())
			{
				if (part != null)
					part.Parent = this;
			}

			foreach (var part in this.getParts ())
			{
				if (part != null)
					part.initialize ();
			}
		}


		private Part[] getParts ()
		{
			return new Part[] { this.AudiblePart, this.BodilyPart, this.CollisionablePart, this.MovablePart, this.VisualPart, this.LogicalPart };
		}


		/// <summary>
		/// Matches subclasses too: an agent with a CollisionableBoxed part answers true for
		/// typeof(Collisionable).
		/// </summary>
		public bool hasPart (Type type)
		{
			foreach (var part in this.getParts ())
			{
				if (part != null && type.IsInstanceOfType (part))
					return true;
			}

			return false;
		}


		// Looks for a part by its base name
		public bool hasPart (String baseName)
		{
			foreach (var part in this.getParts ())
			{
				if (part != null && part.BaseName == baseName)
					return true;
			}

			return false;
		}


		public virtual void update (GameTime gameTime)
		{
			// Logic runs before the collision check, so any change it makes to the movable part's
			// next translation is the one that gets checked.
			if (this.LogicalPart != null)
				this.LogicalPart.update (gameTime);

			// The escape strategies of the Movable read the result of the collision check
			if (this.CollisionablePart != null)
				this.CollisionablePart.checkCollisions ();

			if (this.MovablePart != null)
				this.MovablePart.update (gameTime);

			if (this.VisualPart != null)
				this.VisualPart.update (gameTime);

			if (this.AudiblePart != null)
				this.AudiblePart.update (gameTime);
		}


		public virtual void draw (GameTime gameTime)
		{
			this.doDraw (gameTime);
		}


		public virtual void doDraw (GameTime gameTime)
		{
			if (this.VisualPart != null)
				this.VisualPart.draw (gameTime);
		}
	}
}
