/*
 * Tests a boxed agent's box edges against a line agent's collision lines after applying a
 * translation. It returns a CollisionResult for the first crossing pair, or null if no pair
 * crosses.
 */
namespace LORDELOR.agent.collision
{
	public static class CollisionBoxLine
	{
		/// <summary>
		/// The casts require boxHolder's part to be CollisionableBoxed and linesHolder's to be
		/// CollisionableLine, otherwise an InvalidCastException is thrown.
		/// </summary>
		public static CollisionResult collideGetTarget (Agent boxHolder, Agent linesHolder, Microsoft.Xna.Framework.Vector2 translation, bool returnBoxHolder)
		{
			CollisionResult collision = null;


			LORDELOR.common.Line[] thisLines;

			// When returnBoxHolder is false, the box moves and the line holder is reported with
			// its local line. When it is true, the lines move and the box holder is reported with
			// the box edge.
			if (!returnBoxHolder)
				thisLines = LORDELOR.common.Util.rectangleToLines (LORDELOR.common.Util.translateRectangle (((CollisionableBoxed)boxHolder.CollisionablePart).CollisionBox, translation));
			else
				thisLines = LORDELOR.common.Util.rectangleToLines (((CollisionableBoxed)boxHolder.CollisionablePart).CollisionBox);
			
			bool hit = false;
			
			// The hit flag also breaks this outer loop, so only the first intersecting pair is
			// reported.
			foreach (var line_i in thisLines)
			{
				foreach (var line_j in ((CollisionableLine)linesHolder.CollisionablePart).CollisionLines)
				{
					LORDELOR.common.Line line_j_real;

					if (!returnBoxHolder)
						line_j_real = LORDELOR.common.Util.translateLine (line_j, linesHolder.BodilyPart.Position);
					else
						line_j_real = LORDELOR.common.Util.translateLine (line_j, linesHolder.BodilyPart.Position + translation);
					

					if (CollisionableLine.lineCollids (line_i, line_j_real))
					{
						if (returnBoxHolder)
							collision = new CollisionResult (boxHolder, line_i);
						else
							collision = new CollisionResult (linesHolder, line_j);
						
						hit = true;
						
						break;
					}
				}

				if (hit)
					break;
			}

			return collision;
		}
	}
}
