/*
 * Tests an agent's collisions as a set of line segments held relative to its body position.
 * Against a boxed target it hands off to CollisionBoxLine with the two agents swapped. Against
 * another line part it checks every pair of segments and returns on the first crossing. Passing
 * false to the base marks its results as carrying no border.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using LORDELOR.agent.collision;
using LORDELOR.common;


namespace LORDELOR.agent
{
	// Collides by lines, given relative to the body's position
	public class CollisionableLine : Collisionable
	{
		public List<Line> CollisionLines;


		public CollisionableLine (List<Line> collisionLines) : base(false)
		{
			this.CollisionLines = collisionLines;
		}


		protected override CollisionResult collideGetTarget (Agent target, Vector2 translation)
		{
			if (target.CollisionablePart is CollisionableBoxed)
				return CollisionBoxLine.collideGetTarget (target, this.Parent, translation, true);

			foreach (var line_i in this.CollisionLines)
			{
				// Only this agent's lines are shifted by the pending translation; the target's
				// lines stay at the target's current position.
				Line thisLine = Util.translateLine (line_i, this.Parent.BodilyPart.Position + translation);

				foreach (var line_j in ((CollisionableLine)target.CollisionablePart).CollisionLines)
				{
					if (lineCollids (thisLine, Util.translateLine (line_j, target.BodilyPart.Position)))
						return new CollisionResult (target, line_j);
				}
			}

			return null;
		}


		// Whether the two line segments intersect
		public static bool lineCollids (Line a, Line b)
		{
			float d1 = cross (b.P1, b.P2, a.P1);
			float d2 = cross (b.P1, b.P2, a.P2);
			float d3 = cross (a.P1, a.P2, b.P1);
			float d4 = cross (a.P1, a.P2, b.P2);

			// Proper crossing: each segment's endpoints lie strictly on opposite sides of the
			// other segment's line.
			if (((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0)))
				return true;

			return (d1 == 0 && onSegment (b, a.P1)) || (d2 == 0 && onSegment (b, a.P2))
				|| (d3 == 0 && onSegment (a, b.P1)) || (d4 == 0 && onSegment (a, b.P2));
		}


		private static float cross (Vector2 o, Vector2 a, Vector2 b)
		{
			return (a.X - o.X) * (b.Y - o.Y) - (a.Y - o.Y) * (b.X - o.X);
		}


		private static bool onSegment (Line line, Vector2 p)
		{
			return p.X >= line.MinX && p.X <= line.MaxX && p.Y >= line.MinY && p.Y <= line.MaxY;
		}
	}
}
