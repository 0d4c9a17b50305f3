/*
 * Holds a fixed chain of knight waypoints with a room id per waypoint and answers queries by node
 * index. getRandomConnectedNeighborId and the room-based lookups keep to one room, while
 * getFollower simply returns the next index. Both arrays are built once in the constructor and
 * must stay the same length.
 */
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using LORDELOR.common;
using System.Linq;
using System;

namespace TheLootCastle.lib.managers.map
{
	public class PathManager
	{
		public Vector2[] Nodes;
		public int[] RoomIds;

		public PathManager()
		{
			setKnightPath();
		}

		public void draw(GameTime gameTime)
		{
			if(Manager.DebugManager.ShowKnightsPath)
			{
				drawPaths();
			}
		}

		/// <summary>
		/// Takes the index neighbours that share the node's room and picks one at random. Every
		/// room in setKnightPath has at least three nodes, so the list is never empty.
		/// </summary>
		public int getRandomConnectedNeighborId(int nodeId)
		{
			List<int> ids = new List<int>();

			if(nodeId - 1 >= 0 && RoomIds[nodeId] == RoomIds[nodeId - 1])
			{
				ids.Add(nodeId - 1);
			}
			if(nodeId + 1 < Nodes.Length && RoomIds[nodeId] == RoomIds[nodeId + 1])
			{
				ids.Add(nodeId + 1);
			}

			if(ids.Count == 1)
			{
				return ids.First();
			}
			return ids[Util.randomIntIn(0, 1)];
		}

		/// <summary>
		/// Matches on exact coordinates and returns the next index, not a position; the last node
		/// or an unknown position gives -1.
		/// </summary>
		public int getFollower(Vector2 node)
		{
			for(int i = 0; i < Nodes.Length; i++)
			{
				if(Nodes[i].X == node.X && Nodes[i].Y == node.Y)
				{
					//match! inject next as node
					if(i < Nodes.Length - 1)
					{
						return i + 1;
					}
				}
			}
			//error
			return -1;
		}

		/// <summary>
		/// nodeA and nodeB are index pairs, and nodeB is rewritten in place. The result is a nodeA
		/// endpoint facing nodeB, or -1 when the pairs are identical, a collapsed nodeA lies in
		/// nodeB, or no in-room neighbour exists.
		/// </summary>
		public int getNearestNodeBetween(int roomId, int[] nodeA, Vector2 positionA, int[] nodeB, Vector2 positionB)
		{
			// If exactly nodeB[0] lies outside roomId, it takes nodeB[1]'s value; every other case
			// sets nodeB[1] to nodeB[0].
			if(RoomIds[nodeB[0]] != roomId || RoomIds[nodeB[1]] != roomId)
			{
				if(RoomIds[nodeB[0]] != roomId && RoomIds[nodeB[1]] == roomId)
				{
					nodeB[0] = nodeB[1];
				}
				else
				{
					nodeB[1] = nodeB[0];
				}
			}

			// A collapsed nodeA picks whichever in-room index neighbour is nearer to positionB.
			if(nodeA[0] == nodeA[1])
			{
				//if they are the same, pick whatever node is closer to the position
				if(nodeA[0] == nodeB[0] || nodeA[0] == nodeB[1])
				{
					return -1;
				}

				int bestId = -1;
				float bestDistance = float.MaxValue;

				if(validNode(roomId, nodeA[0] - 1))
				{
					bestId = nodeA[0] - 1;
					bestDistance = (Nodes[nodeA[0] - 1] - positionB).Length();
				}
				if(validNode(roomId, nodeA[0] + 1))
				{
					float candidateDistance = (Nodes[nodeA[0] + 1] - positionB).Length();
					if(candidateDistance < bestDistance)
					{
						bestId = nodeA[0] + 1;
						bestDistance = candidateDistance;
					}
				}

				return bestId;
			}

			if(nodeA[0] == nodeB[0] && nodeA[1] == nodeB[1] || nodeA[0] == nodeB[1] && nodeA[1] == nodeB[0])
			{
				//if they are the same, return -1
				return -1;
			}

			// A shared endpoint is returned directly.
			if(nodeA[0] == nodeB[0] || nodeA[1] == nodeB[0] || nodeA[0] == nodeB[1] || nodeA[1] == nodeB[1])
			{
				if(nodeA[0] == nodeB[0] || nodeA[0] == nodeB[1])
				{
					return nodeA[0];
				}
				else
				{
					return nodeA[1];
				}
			}

			//calculate caps
			int si = 0;
			// For each A end, the nearest B end is found, and the closer of the two becomes the
			// target. The A end with the smaller index gap to the target wins: with A = {7, 8} and
			// B = {10, 11}, the result is 8 whichever B end is the target.
			float sf, sp;
			sf = (Nodes[nodeA[0]] - Nodes[nodeB[0]]).Length();
			sp = (Nodes[nodeA[0]] - Nodes[nodeB[1]]).Length();
			if(sp < sf)
			{
				sf = sp;
				si = nodeB[1];
			}
			else
			{
				si = nodeB[0];
			}

			int ei = nodeB[0];
			float ef, ep;
			ef = (Nodes[nodeA[1]] - Nodes[nodeB[0]]).Length();
			ep = (Nodes[nodeA[1]] - Nodes[nodeB[1]]).Length();
			if(ep < ef)
			{
				ef = ep;
				ei = nodeB[1];
			}
			else
			{
				ei = nodeB[0];
			}

			//pick the one that is closer to you
			int targetNode = -1;
			if(sf < ef)
			{
				targetNode = si;
			}
			else
			{
				targetNode = ei;
			}

			//choose the node ending up not in between
			if(Math.Abs(targetNode - nodeA[0]) < Math.Abs(targetNode - nodeA[1]))
			{
				return nodeA[0];
			}
			else
			{
				return nodeA[1];
			}
		}

		private bool validNode(int roomId, int node)
		{
			return node >= 0 && node < Nodes.Length && RoomIds[node] == roomId;
		}

		/// <summary>
		/// Returns index 0 when no node has roomId.
		/// </summary>
		public int getNearestNode(Vector2 position, int roomId)
		{
			int bestId = 0;
			float bestDistance = float.MaxValue;

			for(int i = 0; i < Nodes.Length; i++)
			{
				if(RoomIds[i] != roomId)
				{
					continue;
				}

				float candidateDistance = (Nodes[i] - position).Length();
				if(candidateDistance < bestDistance)
				{
					bestDistance = candidateDistance;
					bestId = i;
				}
			}
			return bestId;
		}

		/// <summary>
		/// A roomId with no nodes leaves the list empty, and ElementAt throws.
		/// </summary>
		public int getRandomNodeInRoom(int roomId)
		{
			List<int> nodeIds = new List<int>();
			for(int i = 0; i < Nodes.Length; i++)
			{
				if(RoomIds[i] == roomId)
				{
					nodeIds.Add(i);
				}
			}
			return nodeIds.ElementAt(Util.randomIntIn(0, nodeIds.Count - 1));
		}

		private void setKnightPath()
		{
			Nodes = new Vector2[] {
				new Vector2(378f, 124f), new Vector2(554f, 35f), new Vector2(661f, 98f), new Vector2(669f, 226f), new Vector2(691f, 257f), new Vector2(689f, 390f),
				new Vector2(382f, 381f),
				new Vector2(332f, 383f), new Vector2(251f, 361f), new Vector2(244f, 282f),
				new Vector2(66f, 285f),
				new Vector2(60f, 481f), new Vector2(67f, 522f), new Vector2(69f, 648f),
				new Vector2(283f, 646f), new Vector2(284f, 586f),
				new Vector2(340f, 586f), new Vector2(392f, 585f), new Vector2(463f, 559f), new Vector2(555f, 535f), new Vector2(646f, 556f)
			};
			// For example, (378, 124) becomes (388, 144).
			for(int i = 0; i < Nodes.Length; i++)	//Center with TMX offset
			{
				Nodes[i] = new Vector2(Nodes[i].X + 10f, Nodes[i].Y + 20f);
			}
			// One entry per node (21 each): rooms 0 to 4 cover indices 0-3, 4-6, 7-11, 12-16 and
			// 17-20.
			RoomIds = new int[] {
				0, 0, 0, 0, 1, 1,
				1,
				2, 2, 2,
				2,
				2, 3, 3,
				3, 3,
				3, 4, 4, 4, 4
			};
		}

		/// <summary>
		/// Segments are drawn between every consecutive index pair, including pairs that cross a
		/// room change.
		/// </summary>
		private void drawPaths()
		{
			for(int i = 0; i < Nodes.Length - 1; i++)
			{
				UtilDraw.drawCross(Nodes[i]);
				UtilDraw.drawLine(Util.vector2ToLine(Nodes[i + 1] - Nodes[i]), Nodes[i + 1]);
			}
			UtilDraw.drawCross(Nodes[Nodes.Length - 1]);
		}
	}
}
