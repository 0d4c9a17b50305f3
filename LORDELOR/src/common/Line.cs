/*
 * Represents a segment between two float points P1 and P2, built from Points, ints, Vector2s or
 * floats, and derives orientation, bounds, slope and length from those endpoints each time they
 * are read. The endpoints are public fields, so every property follows their current values, and
 * shorten changes them in place.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;

namespace LORDELOR.common
{
    public class Line
    {
        public Vector2 P1;
        public Vector2 P2;

        public bool IsHorizontal
        {
            get { return P1.Y == P2.Y; }
        }

        public bool IsVertical
        {
            get { return P1.X == P2.X; }
        }

        public float MinX
        {
            get { return Math.Min(P1.X, P2.X); }
        }

        public float MinY
        {
            get { return Math.Min(P1.Y, P2.Y); }
        }

        public float MaxX
        {
            get { return Math.Max(P1.X, P2.X); }
        }

        public float MaxY
        {
            get { return Math.Max(P1.Y, P2.Y); }
        }

        public bool GoesRight
        {
            get { return P1.X < P2.X; }
        }

        /// <summary>
        /// GoesLeft is the plain negation of GoesRight, so a vertical line (equal X) also reports
        /// GoesLeft true; GoesTop likewise is true for a horizontal line.
        /// </summary>
        public bool GoesLeft
        {
            get { return !GoesRight; }
        }

        public bool GoesBottom
        {
            get { return P1.Y < P2.Y; }
        }

        public bool GoesTop
        {
            get { return !GoesBottom; }
        }

        public float Increase
        {
            // Slope dy/dx. When both X values are equal the division is skipped and
            // PositiveInfinity is returned, whatever the Y direction. Example: (0,0)-(2,4) gives
            // 4/2 = 2.
            get { return (MaxX - MinX == 0) ? float.PositiveInfinity : (((float)P2.Y - (float)P1.Y) / ((float)P2.X - (float)P1.X)); }
        }

        public float Length
        {
            get { return this.toDirection().Length(); }
        }

        public Line(Point p1, Point p2)
        {
            P1 = new Vector2(p1.X, p1.Y);
            P2 = new Vector2(p2.X, p2.Y);
        }

        public Line(int x1, int y1, int x2, int y2)
        {
            P1 = new Vector2(x1, y1);
            P2 = new Vector2(x2, y2);
        }

        public Line(Vector2 p1, Vector2 p2)
        {
            P1 = p1;
            P2 = p2;
        }

        public Line(float x1, float y1, float x2, float y2)
        {
            P1 = new Vector2(x1, y1);
            P2 = new Vector2(x2, y2);
        }

        /// <summary>
        /// Vector from P1 to P2. Length uses its magnitude, so (0,0)-(3,4) has length 5.
        /// </summary>
        public Vector2 toDirection()
        {
            float deltaX = P2.X - P1.X;
            float deltaY = P2.Y - P1.Y;

            return new Vector2(deltaX, deltaY);
        }

        /// <summary>
        /// Moves both endpoints toward each other by pixel on each axis where they differ. A
        /// diagonal line therefore loses pixel on both X and Y at each end: (0,0)-(10,10) shortened
        /// by 2 becomes (2,2)-(8,8). A pixel value above half the span makes the endpoints pass
        /// each other.
        /// </summary>
        public void shorten(int pixel)
        {
            if(P1.X != P2.X)
            {
                if (P1.X < P2.X)
                {
                    P1 = new Vector2(P1.X + pixel, P1.Y);
                    P2 = new Vector2(P2.X - pixel, P2.Y);
                }
                else
                {
                    P1 = new Vector2(P1.X - pixel, P1.Y);
                    P2 = new Vector2(P2.X + pixel, P2.Y);
                }
            }

            if (P1.Y != P2.Y)
            {
                if (P1.Y < P2.Y)
                {
                    P1 = new Vector2(P1.X, P1.Y + pixel);
                    P2 = new Vector2(P2.X, P2.Y - pixel);
                }
                else
                {
                    P1 = new Vector2(P1.X, P1.Y - pixel);
                    P2 = new Vector2(P2.X, P2.Y + pixel);
                }
            }
        }

        /// <summary>
        /// Treats lines as undirected: they are equal when the endpoints match in either order,
        /// using exact float comparison.
        /// </summary>
        public bool isEqual(Line other)
        {
            return (P1 == other.P1 && P2 == other.P2) || (P1 == other.P2 && P2 == other.P1);
        }
    }
}
