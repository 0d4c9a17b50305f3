/*
 * Draws debug lines, rectangles, crosses and vectors by stretching a 1-pixel-thick rectangle of
 * the debug texture and rotating it to the line's angle. Every overload ends in drawLine(line,
 * position, color), and the default color comes from Manager2D.DebugManager.
 */
using System;
using LORDELOR.managers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LORDELOR.common
{
    public class UtilDraw
    {
        private UtilDraw() { }

        public static void drawLine(Line line)
        {
            drawLine(line, Manager2D.DebugManager.DebugColor);
        }

        public static void drawLine(Line line, Color color)
        {
            // Moves the line so it starts at the origin and passes its start point as the draw
            // position instead.
            UtilDraw.drawLine(new Line(0, 0, line.P2.X - line.P1.X, line.P2.Y - line.P1.Y), new Vector2(line.P1.X, line.P1.Y), color);
        }

        public static void drawLine(Line line, Vector2 position)
        {
            drawLine(line, position, Manager2D.DebugManager.DebugColor);
        }

        public static void drawLine(Line line, Vector2 position, Color color)
        {
            Rectangle rect;
            float rotation = 0f;
            float increase = line.Increase;
            // Length is kept between 1 and 1000 pixels; longer lines are cut at 1000.
            float length = line.Length < 1 ? 1 : line.Length;

            // An infinite Increase is drawn as a vertical strip, which extends downward unless
            // GoesTop turns it by π.
            if (float.IsInfinity(increase))
            {
                rect = new Rectangle(0, 0, 1, (int)Math.Min(length, 1000));
                if (line.GoesTop)
                    rotation = (float)Math.PI;
            }
            else if (increase == 0)
            {
                // A zero Increase gives a horizontal strip that extends right unless GoesLeft
                // turns it by π.
                rect = new Rectangle(0, 0, (int)Math.Min(length, 1000), 1);
                if (line.GoesLeft)
                    rotation = (float)Math.PI;
            }
            else
            {
                rect = new Rectangle(0, 0, (int)Math.Min(length, 1000), 1);
                // Atan returns an angle between -π/2 and π/2, which points right, so GoesLeft adds
                // π.
                rotation = (float)Math.Atan(increase);
                if (line.GoesLeft)
                    rotation += (float)Math.PI;
            }
            
            // Origin Vector2.Zero rotates the strip about its top-left corner, placed at position
            // + P1.
            Manager2D.DrawManager.drawSpriteExt(Manager2D.DebugManager.DebugTexture, position + line.P1, rect, color, rotation,
                Vector2.Zero, Vector2.One, SpriteEffects.None, Manager2D.DrawManager.DebugLayer);
        }

        /// <summary>
        /// Draws a vector as line starting at position with direction and magnitude of vector, marking its tip.
        /// </summary>
        public static void drawVector(Vector2 vector, Vector2 position)
        {
            drawVector(vector, position, Manager2D.DebugManager.DebugColor);
        }

        public static void drawVector(Vector2 vector, Vector2 position, Color color)
        {
            // The vector is truncated to whole pixels, and a 6×6 square with its top-left corner
            // at the tip marks the end.
            drawLine(new Line(0, 0, (int)vector.X, (int)vector.Y), position, color);
            Manager2D.DrawManager.drawSpriteExt(Manager2D.DebugManager.DebugTexture, position + vector, new Rectangle(0, 0, 6, 6), color, 0, Vector2.Zero,
                Vector2.One, SpriteEffects.None, Manager2D.DrawManager.DebugLayer);
        }

        public static void drawRectangle(Rectangle rect)
        {
            drawRectangle(rect, Manager2D.DebugManager.DebugColor);
        }

        public static void drawRectangle(Rectangle rect, Color color)
        {
            foreach (Line line in Util.rectangleToLines(rect))
                UtilDraw.drawLine(line, color);
        }

        public static void drawCross(Vector2 position)
        {
            drawCross(position, Manager2D.DebugManager.DebugColor);
        }

        public static void drawCross(Vector2 position, Color color)
        {
            // Two diagonals reach size pixels each way from the truncated position, e.g. (5.7,
            // 3.2) gives lines from (-5, -7) to (15, 13) and from (-5, 13) to (15, -7).
            int size = 10;
            Point point = new Point((int)position.X, (int)position.Y);
            UtilDraw.drawLine(new Line(point.X - size, point.Y - size, point.X + size, point.Y + size), color);
            UtilDraw.drawLine(new Line(point.X - size, point.Y + size, point.X + size, point.Y - size), color);
        }
    }
}
