/*
 * Tracks which of an agent's four borders collided and which agent caused each one. Borders are
 * kept as a Util.Borders flag set, and the agents sit in a four-slot array. Callers reset the
 * state, then mark borders through collideTop and its siblings or through setCollidedBorders. The
 * Collided properties read the result back.
 */
using LORDELOR.common;


namespace LORDELOR.agent.collision
{
	public class CollisionState
	{
		private Util.Borders collidedBorders;
		
		/// <summary>
		/// setCollidedBorders writes slots 0 to 3 directly for Top, Right, Bottom and Left. The
		/// single-border methods instead go through Util.borderToIndex.
		/// </summary>
		private Agent[] collidedAgents;


		public bool NotCollided
		{
			get { return this.collidedBorders == Util.Borders.None; }
		}


		public bool CollidedTop
		{
			get { return this.isCollidedBorder (Util.Border.Top); }
		}
		
		public bool CollidedRight
		{
			get { return this.isCollidedBorder (Util.Border.Right); }
		}
		
		public bool CollidedBottom
		{
			get { return this.isCollidedBorder (Util.Border.Bottom); }
		}
		
		public bool CollidedLeft
		{
			get { return this.isCollidedBorder (Util.Border.Left); }
		}


		public bool CollidedLeftOrRight
		{
			get { return this.isCollidedBorder (Util.Border.Left) || this.isCollidedBorder (Util.Border.Right); }
		}


		public bool CollidedTopOrBottom
		{
			get { return this.isCollidedBorder (Util.Border.Top) || this.isCollidedBorder (Util.Border.Bottom); }
		}


		public CollisionState ()
		{
			this.collidedBorders = Util.Borders.None;

			this.collidedAgents = new Agent[4];
		}


		/// <summary>
		/// Returns null for a border that has not been hit since the last reset.
		/// </summary>
		public Agent getCollidedAgent (Util.Border border)
		{
			return this.collidedAgents [Util.borderToIndex (border)];
		}


		public void resetCollidedBorders ()
		{
			this.collidedBorders = Util.Borders.None;

			for (int i = 0; i < 4; i++)
			{
				this.collidedAgents[i] = null;
			}		
		}


		public bool isCollidedBorder (Util.Border border)
		{
			Util.Borders borders = Util.translateFromBorderToBorders (border);
			// Masking and comparing means every requested flag must be set.
			return (this.collidedBorders & borders) == borders;
		}
		
		
		public bool isCollidedBorders (Util.Borders borders)
		{
			// Asking for Top|Left is true only if both were hit, and asking for None is always
			// true.
			return (this.collidedBorders & borders) == borders;
		}
		
		
		public void setCollidedBorder (Util.Border border, Agent collidedAgent)
		{
			this.collidedBorders |= Util.translateFromBorderToBorders (border);

			this.collidedAgents[Util.borderToIndex (border)] = collidedAgent;
		}
		
		
		/// <summary>
		/// With overwriting, the flags are replaced and all agent slots are cleared first; without
		/// it, the flags are OR'd in. Either way, each border named in borders gets collidedAgent,
		/// replacing any earlier agent on that border.
		/// </summary>
		public void setCollidedBorders (Util.Borders borders, bool overwriting, Agent collidedAgent)
		{
			if (overwriting)
			{
				for (int i = 0; i < 4; i++)
				{
					this.collidedAgents[i] = null;
				}

				this.collidedBorders = borders;
			}
			else
				this.collidedBorders |= borders;


			if ((borders & Util.Borders.Top) == Util.Borders.Top)
				this.collidedAgents[0] = collidedAgent;

			if ((borders & Util.Borders.Right) == Util.Borders.Right)
				this.collidedAgents[1] = collidedAgent;

			if ((borders & Util.Borders.Bottom) == Util.Borders.Bottom)
				this.collidedAgents[2] = collidedAgent;

			if ((borders & Util.Borders.Left) == Util.Borders.Left)
				this.collidedAgents[3] = collidedAgent;
		}


		public void collideTop (Agent collidedAgent)
		{
			this.setCollidedBorder (Util.Border.Top, collidedAgent);
		}


		public void collideRight (Agent collidedAgent)
		{
			this.setCollidedBorder (Util.Border.Right, collidedAgent);
		}


		public void collideBottom (Agent collidedAgent)
		{
			this.setCollidedBorder (Util.Border.Bottom, collidedAgent);
		}


		public void collideLeft (Agent collidedAgent)
		{
			this.setCollidedBorder (Util.Border.Left, collidedAgent);
		}
	}
}
