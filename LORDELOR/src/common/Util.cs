/*
 * Static helpers shared by the game: orientation and border enums, clamping and wrap-around of
 * numbers, angle and vector conversion, rectangle and line geometry, thumbstick reading, interval
 * lookup, random values, invariant-culture formatting, colour interpolation and entropy. The angle
 * helpers share one screen convention: angle 0 points up along (0,-1) and grows clockwise, so
 * angleToVector and vectorToAngle undo each other. The random helpers draw from
 * UtilRandom.Generator, which Game2D.init prepares by calling UtilRandom.initialize.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace LORDELOR.common
{
    public static class Util    //Math functions; vector calculations; colors; rectangles; thumbstick; numbers
    {
        public enum Direction         //orientation
        {
            Up,
            Right,
            Down,
            Left,
        };
        public enum Bearing         //orientation
        {
            North,
            East,
            South,
            West
        };
        public enum Axis            //orientation
        {
            X,
            Y
        };
        public enum Border          //rectangle
        {
            Top,
            Right,
            Bottom,
            Left
        }
        /// <summary>
        /// None is 0x1 rather than 0, so it is a real bit that can be combined with the others, and
        /// a value of 0 matches no named member.
        /// </summary>
        [Flags]
        public enum Borders
        {
            None = 0x1,
            Top = 0x2,
            Right = 0x4,
            Bottom = 0x8,
            Left = 0x10
        }
        /// <summary>
        /// Any value outside the four defined borders falls back to Top.
        /// </summary>
        public static Borders translateFromBorderToBorders(Border border)
        {
            switch (border)
            {
                case Border.Top:
                    return Borders.Top;
                case Border.Right:
                    return Borders.Right;
                case Border.Bottom:
                    return Borders.Bottom;
                case Border.Left:
                    return Borders.Left;
                default:
                    return Borders.Top;
            }
        }
        public static Border mirrorBorder(Border border)
        {
            switch (border)
            {
                case Border.Top:
                    return Border.Bottom;
                case Border.Right:
                    return Border.Left;
                case Border.Bottom:
                    return Border.Top;
                case Border.Left:
                    return Border.Right;
                default:
                    return Border.Top;
            }
        }
        /// <summary>
        /// For the four defined borders this equals (int)border; any other value gives 0.
        /// </summary>
        public static int borderToIndex(Border border)
        {
            switch (border)
            {
                case Border.Top:
                    return 0;
                case Border.Right:
                    return 1;
                case Border.Bottom:
                    return 2;
                case Border.Left:
                    return 3;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Lower bound first, then upper, so with min greater than max the result is max; a NaN
        /// value fails the first test and becomes min.
        /// </summary>
        public static float forceFloat(float value, float min, float max)   //force the value into the range [min;max]
        {
            value = (value >= min) ? value : min;
            value = (value <= max) ? value : max;
            return value;
        }
        public static int forceInt(int value, int min, int max)     //force the value into the range [min;max]
        {
            value = (value >= min) ? value : min;
            value = (value <= max) ? value : max;
            return value;
        }
        /// <summary>
        /// Wraps value by offset inside the inclusive range [min, max], e.g. rotateInt(3, 2, 0, 4):
        /// range 5, 3+2=5 &gt; 4, result 0; rotateInt(0, -1, 0, 3): -1 &lt; 0, result 3. The offset
        /// is reduced modulo the range (C# % keeps its sign), so one correction is enough while
        /// value starts inside the range.
        /// </summary>
        public static int rotateInt(int value, int offset, int min, int max)    //rotate the given value
        {
            int offsetRange = max - min + 1;
            offset = offset % offsetRange;
            int newValue = value + offset;

            if (newValue < min)
            {
                newValue += offsetRange;
            }
            else if (newValue > max)
            {
                newValue -= offsetRange;
            }
            return newValue;
        }

        public enum Corner
        {
            TopLeft,
            TopRight,
            BottomRight,
            BottomLeft
        }

        public enum Grid
        {
            TopLeft,
            TopMiddle,
            TopRight,
            MiddleLeft,
            MiddleMiddle,
            MiddleRight,
            BottomLeft,
            BottomMiddle,
            BottomRight
        }

        /// <summary>
        /// Ids 0 to 3 map to players One to Four; any other id gives One.
        /// </summary>
        public static PlayerIndex idToPlayerIndex(int id)
        {
            switch (id)
            {
                case 0:
                    return PlayerIndex.One;
                case 1:
                    return PlayerIndex.Two;
                case 2:
                    return PlayerIndex.Three;
                case 3:
                    return PlayerIndex.Four;
                default:
                    return PlayerIndex.One;
            }
        }

        public enum LeftOrRight
        {
            Left,
            Right
        }

        public enum LeftOrMidOrRight
        {
            Left,
            Middle,
            Right
        }

        public enum RightOrDown
        {
            Right,
            Down
        }

        public enum YesOrNo
        {
            Yes,
            No
        }

        /// <summary>
        /// Each nonzero axis moves toward zero by pixel independently, not along the vector's
        /// direction, and can pass zero, e.g. (2,-10) shortened by 5 gives (-3,-5); zero components
        /// stay zero.
        /// </summary>
        public static Vector2 shorten(Vector2 v, int pixel)
        {
            if (v.X > 0)
            {
                v = new Vector2(v.X - pixel, v.Y);
            }
            else if (v.X < 0)
            {
                v = new Vector2(v.X + pixel, v.Y);
            }

            if (v.Y > 0)
            {
                v = new Vector2(v.X, v.Y - pixel);
            }
            else if (v.Y < 0)
            {
                v = new Vector2(v.X, v.Y + pixel);
            }

            return v;
        }

        private static Vector2 getCorrectStickVector(Vector2 stickVector)
        {            
            // Thumbstick Y is positive upward while screen Y grows downward, so Y is flipped to
            // match the screen convention.
            return stickVector*new Vector2(1, -1);
        }

        /// <summary>
        /// Example: stick (1,0) stays (1,0) and gives 90 degrees; stick (0,1) becomes (0,-1) and
        /// gives 0 degrees.
        /// </summary>
        public static float stickToDegree(Vector2 stickVector)
        {
            stickVector = getCorrectStickVector(stickVector);
            stickVector.Normalize();
            return MathHelper.ToDegrees(vectorToAngle(stickVector));
        }

        /// <summary>
        /// Unsigned angle in radians from screen-up, in [0, π], so left and right give the same
        /// value: (1,0) and (-1,0) both give π/2.
        /// </summary>
        public static float getAngle(Vector2 vector)
        {
            return angleBetweenVectors(new Vector2(0, -1), vector);
        }

        public static float angleBetweenVectors(Vector2 v1, Vector2 v2)
        {
            // Cosine formula dot/(|v1|·|v2|); a zero-length vector divides by zero and yields NaN.
            return (float)Math.Acos(Vector2.Dot(v1,v2)/ (v1.Length() * v2.Length()));
        }

        /// <summary>
        /// Unit vector for the screen-up clockwise convention: 0 gives (0,-1), π/2 gives (1,0), π
        /// gives (0,1).
        /// </summary>
        public static Vector2 angleToVector(float angle)        //angle in radians
        {          
            return new Vector2((float)Math.Sin(angle), -(float)Math.Cos(angle));
        }

        public static float vectorToAngle(Vector2 vector)       //angle in radians
        {
            vector.Normalize();
            // Atan2(x, -y) measures from up and returns values in (-π, π], so (-1,0) gives -π/2
            // rather than 3π/2.
            return (float)Math.Atan2(vector.X, -vector.Y);
        }

        //distance based on rectangle center
        public static float distance(Rectangle rect1, Rectangle rect2)
        {
            Vector2 pos1 = new Vector2(rect1.X + rect1.Width / 2f, rect1.Y + rect1.Height / 2f);
            Vector2 pos2 = new Vector2(rect2.X + rect2.Width / 2f, rect2.Y + rect2.Height / 2f);

            float distanceAbsX = (float)Math.Abs(pos1.X - pos2.X);
            float distanceAbsY = (float)Math.Abs(pos1.Y - pos2.Y);

            return (float)Math.Sqrt(distanceAbsX * distanceAbsX + distanceAbsY * distanceAbsY);
        }

        public static Rectangle[] clone(Rectangle[] rect)
        {
            Rectangle[] clone = new Rectangle[rect.Length];
            for (int i = 0; i < clone.Length; i++)
            {
                clone[i] = new Rectangle(rect[i].X, rect[i].Y, rect[i].Width, rect[i].Height);
            }
            return clone;
        }

        public static Rectangle translateRectangle(Rectangle rect, Vector2 translation)
        {
            // The int cast truncates toward zero: X 3 with translation 1.7 gives 4, with -1.7
            // gives 1.
            return new Rectangle((int)(rect.X + translation.X), (int)(rect.Y + translation.Y), rect.Width, rect.Height);
        }

        public static Rectangle translateRectangle(Rectangle rect, Point translation)
        {
            return new Rectangle(rect.X + translation.X, rect.Y + translation.Y, rect.Width, rect.Height);
        }

        public static bool isPositionInRectangle(Vector2 position, Rectangle rectangle)
        {
            // All four edges count as inside, including x = X+Width and y = Y+Height.
            return position.X >= rectangle.X && position.X <= rectangle.X + rectangle.Width && position.Y >= rectangle.Y && position.Y <= rectangle.Y + rectangle.Height;
        }

        public static Line translateLine(Line line, Vector2 translation)
        {
            return new Line(new Vector2(line.P1.X + translation.X, line.P1.Y + translation.Y), new Vector2(line.P2.X + translation.X, line.P2.Y + translation.Y));
        }

        //one line per rectangle border
        public static Line[] rectangleToLines(Rectangle rect)
        {
            // Lines are stored at the index of their Border value and run clockwise, so each line
            // ends where the next begins; whichBorderIsMeant builds the same four lines.
            Line[] rectLines = new Line[4];
            rectLines[(int)Border.Top] = new Line(rect.X, rect.Y, rect.X + rect.Width, rect.Y);
            rectLines[(int)Border.Right] = new Line(rect.X + rect.Width, rect.Y, rect.X + rect.Width, rect.Y + rect.Height);
            rectLines[(int)Border.Bottom] = new Line(rect.X + rect.Width, rect.Y + rect.Height, rect.X, rect.Y + rect.Height);
            rectLines[(int)Border.Left] = new Line(rect.X, rect.Y + rect.Height, rect.X, rect.Y);

            return rectLines;
        }

        public static Vector2 pointToVector2(Point point)
        {
            return new Vector2(point.X, point.Y);
        }

        public static Point vector2ToPoint(Vector2 vector)
        {
            // Math.Round defaults to rounding halves to the even integer, so 2.5 gives 2 and 3.5
            // gives 4.
            return new Point((int)Math.Round(vector.X), (int)Math.Round(vector.Y));
        }

        public static Line vector2ToLine(Vector2 vector)
        {
            return new Line(Vector2.Zero, vector);
        }

        public static Vector2 lineToVector2(Line line)
        {
            return new Vector2(line.P2.X - line.P1.X, line.P2.Y - line.P1.Y);
        }

        /// <summary>
        /// Tests Top, Right and Bottom with Line.isEqual; any line matching none of them, even one
        /// not on the rectangle, is reported as Left.
        /// </summary>
        public static Border whichBorderIsMeant(Line border, Rectangle r)
        {
            if (border.isEqual(new Line(r.X, r.Y, r.X + r.Width, r.Y)))
            {
                return Border.Top;
            }
            else if (border.isEqual(new Line(r.X + r.Width, r.Y, r.X + r.Width, r.Y + r.Height)))
            {
                return Border.Right;
            }
            else if (border.isEqual(new Line(r.X + r.Width, r.Y + r.Height, r.X, r.Y + r.Height)))
            {
                return Border.Bottom;
            }
            else
            {
                return Border.Left;
            }
        }
        public static float parseFloat(string str)
        {
            // Invariant culture makes "1.5" parse the same on every system locale; text that is
            // not a number makes float.Parse throw.
            return float.Parse(str,
                        CultureInfo.InvariantCulture);
        }

        //returns the chosen thumbstick of the player's gamepad if it is outside the deadzone
        //otherwise the alternative is given back
        public static Vector2 getThumbstickVector(int playerId, LeftOrRight leftOrRight, Vector2 alternative, float deadzone)
        {
            Vector2 result = alternative;

            // && binds tighter than ||, so this reads as (connected && Left && left stick long
            // enough) || (Right && right stick long enough); each check fetches the pad state
            // again, and a returned stick value is not rescaled by the deadzone.
            if (GamePad.GetState(Util.idToPlayerIndex(playerId)).IsConnected
                && leftOrRight == LeftOrRight.Left
                && GamePad.GetState(Util.idToPlayerIndex(playerId)).ThumbSticks.Left.Length() >= deadzone
                || leftOrRight == LeftOrRight.Right
                && GamePad.GetState(Util.idToPlayerIndex(playerId)).ThumbSticks.Right.Length() >= deadzone)
            {
                if (leftOrRight == LeftOrRight.Left)
                {
                    result = GamePad.GetState(Util.idToPlayerIndex(playerId)).ThumbSticks.Left;                   
                }
                else
                {
                    result = GamePad.GetState(Util.idToPlayerIndex(playerId)).ThumbSticks.Right;
                }
            }

            return result;
        }

        //which counter of intervalBorders has value surpassed
        //if the value is beyond the last border interval then it will return intervalBorders.Length
        public static int inWhichInterval(float[] intervalBorders, float value)
        {
            int interval = 0;
            float border = 0f;
            for (int i = 0; i < intervalBorders.Length; i++)
            {
                border = intervalBorders[i];
                if (value >= border)
                {
                    interval = i + 1;
                }
                else
                {
                    break;
                }
            }
            return Math.Min(interval, intervalBorders.Length);
        }

        /// <summary>
        /// Copies the borders to floats and reuses the float version, so results match it.
        /// </summary>
        public static int inWhichInterval(int[] intervalBorders, int value)
        {
            float[] floatedIntervalBorders = new float[intervalBorders.Length];
            for (int i = 0; i < floatedIntervalBorders.Length; i++)
            {
                floatedIntervalBorders[i] = (float)intervalBorders[i];
            }
            return inWhichInterval(floatedIntervalBorders, (float)value);
        }
        
        //converts Point to Vector2 without any rounding
        public static List<Vector2> pointsToVectors(List<Point> points)
        {
            List<Vector2> vectors = new List<Vector2>();
            foreach (Point point in points)
            {
                vectors.Add(new Vector2(point.X, point.Y));
            }
            return vectors;
        }

        //collision test between circle and line where a line here
        //from position (0,0) to vector d
        //return true if there is an intersection
        public static bool lineIntersectsCircle(Vector2 d, Vector2 f, float r)
        {
            // Quadratic coefficients for |f + t·d|² = r², where f is the segment start relative to
            // the circle center and t in [0,1] covers the segment. Example: d=(4,0), f=(-2,0), r=1
            // gives a=16, b=-16, c=3, discriminant 64, t1=0.25, t2=0.75, so a hit.
            var a = Vector2.Dot(d, d);
            var b = 2 * Vector2.Dot(f, d);
            var c = Vector2.Dot(f, f) - r * r;

            float discriminant = b * b - 4 * a * c;

            if (discriminant < 0)
            {
                // no intersection
                return false;
            }
            else
            {
                // ray didn't totally miss sphere, so there is a solution to the equation.
                discriminant = (float)Math.Sqrt(discriminant);

                // t1 is always the smaller value, because BOTH discriminant and a are nonnegative.
                float t1 = (-b - discriminant) / (2 * a);
                float t2 = (-b + discriminant) / (2 * a);

                // 3x HIT cases:
                // -o->             --|-->  |            |  --|->
                // Impale(t1 hit,t2 hit), Poke(t1 hit,t2>1), ExitWound(t1 miss,t2 hit)

                // 3x MISS cases:
                // ->  o                     o ->              | -> |
                // FallShort (t1>1,t2>1), Past (t1<0,t2<0), CompletelyInside(t1<0, t2>1)

                if (t1 >= 0 && t1 <= 1)
                {
                    return true;
                }

                // here t1 didn't intersect so we are either started
                // inside the sphere or completely past it
                if (t2 >= 0 && t2 <= 1)
                {
                    // ExitWound
                    return true;
                }

                // only intersections were in the wrong direction
                return false;
            }
        }

        //both coordinates will be rounded to the nearest int
        public static Vector2 roundVector2(Vector2 vector)
        {
            return new Vector2((float)Math.Round(vector.X), (float)Math.Round(vector.Y));
        }

        public static Vector2 getRandomPositionInRectangle(Rectangle rect)
        {
            // NextDouble is below 1, so positions lie in [X, X+Width) and [Y, Y+Height).
            return new Vector2(rect.X + (float)UtilRandom.Generator.NextDouble()*rect.Width, rect.Y + (float)UtilRandom.Generator.NextDouble() * rect.Height);
        }

        //returns an int between left and right (including both)
        public static int randomIntIn(int a, int b)
        {
            int left = Math.Min(a, b);
            int right = Math.Max(a, b);
            // Next(n) returns 0 to n-1, so adding right-left+1 makes both ends reachable, in
            // either argument order: randomIntIn(5, 3) yields 3, 4 or 5.
            return left + UtilRandom.Generator.Next(right - left + 1);
        }

        //returns a random float between a and b
        public static float randomFloatIn(float a, float b)
        {
            float left = (float)Math.Min(a, b);
            float right = (float)Math.Max(a, b);
            // The result lies in [left, right); the upper value itself is not produced.
            return left + (float)UtilRandom.Generator.NextDouble() * (right - left);
        }

        //returns a random Vector2 between a and b
        public static Vector2 randomVector2In(Vector2 a, Vector2 b)
        {
            return new Vector2(randomFloatIn(a.X, b.X), randomFloatIn(a.Y, b.Y));
        }

        public static Color randomColorIn(Color a, Color b)
        {
            // Each channel, alpha included, is drawn independently and inclusively between the two
            // colours' values.
            return new Color(randomIntIn(a.R, b.R), randomIntIn(a.G, b.G), randomIntIn(a.B, b.B), randomIntIn(a.A, b.A));
        }

        public static string formatFloat(float value, int decimalPlaces)
        {
            // Rounds to decimalPlaces and prints the shortest invariant form, so trailing zeros
            // vanish: 3.14159 with 2 places gives 314.159, rounded 314, printed "3.14"; 2.5 with 2
            // places prints "2.5".
            float decimalPlacesWidth = (float)Math.Pow(10, decimalPlaces);
            return ((float)Math.Round(value * decimalPlacesWidth) / decimalPlacesWidth).ToString(CultureInfo.InvariantCulture);
        }

        public static string formatPercentage(bool leadingPlus, float value, int decimalPlaces)
        {
            int decimalPlacesWidth = (int)Math.Pow(10, decimalPlaces);
            // Value is a fraction: 0.1234 with 1 place and leadingPlus gives 123.4, rounded 123,
            // divided by 10, so "+12.3%"; zero gets no plus and negatives get their own minus.
            return (leadingPlus && value > 0 ? "+" : "") + (Math.Round(value * 100 * decimalPlacesWidth) / decimalPlacesWidth).ToString(CultureInfo.InvariantCulture) + "%";
        }

        public static string colorToHCodeString(Color color)
        {
            // Alpha is left out, e.g. "255,128,0".
            return color.R + "," + color.G + "," + color.B;
        }

        //lamda = 0 => min; lambda = 1 => max
        public static Color interpolateColor(float lambda, Color min, Color max)
        {
            // Flipping lambda where max's channel is smaller offsets the swap in
            // interpolateInteger, so each channel still runs from min to max: min.R 200, max.R
            // 100, lambda 0.25 becomes 0.75 over 100..200, giving 175. The three-channel Color
            // constructor sets alpha to 255.
            return new Color(interpolateInteger((max.R < min.R) ? 1 - lambda : lambda, min.R, max.R), 
                interpolateInteger((max.G < min.G) ? 1 - lambda : lambda, min.G, max.G), 
                interpolateInteger((max.B < min.B) ? 1 - lambda : lambda, min.B, max.B));
        }

        //lamda = 0 => min; lambda = 1 => max, lambda = 0 can end in result a && lambda = 1 can end in result b
        public static int interpolateInteger(float lambda, int a, int b)
        {
            // Lambda is clamped to [0,1], then the ends are ordered, so the result always runs
            // from the smaller to the larger value: interpolateInteger(0, 10, 2) gives 2, not 10.
            lambda = forceFloat(lambda, 0, 1);

            if (b < a)
            {
                int tmp = a;
                a = b;
                b = tmp;
            }

            return (int)Math.Round(a + lambda * (b - a));
        }

        //linear interpolation (lambda=0 results in lineStart, lambda = 0.5 results in the midpoint, lambda = 1 results in lineEnd)
        public static Vector2 interpolateOnLine(Line line, float lambda)
        {
            return interpolateOnLine(new Vector2(line.P1.X, line.P1.Y), new Vector2(line.P2.X, line.P2.Y), lambda);
        }

        //linear interpolation (lambda=0 results in lineStart, lambda = 0.5 results in the midpoint, lambda = 1 results in lineEnd)
        public static Vector2 interpolateOnLine(Vector2 lineStart, Vector2 lineEnd, float lambda)
        {
            // Lambda is not clamped, so values outside [0,1] extrapolate past the ends; lambda 2
            // gives a point one segment length beyond lineEnd.
            return new Vector2(lineStart.X + lambda * (lineEnd.X - lineStart.X), lineStart.Y + lambda * (lineEnd.Y - lineStart.Y));
        }

        /// <summary>
        /// Shannon entropy in bits; {0.5, 0.5} gives 1. The probabilities are not checked to sum to
        /// 1.
        /// </summary>
        public static double calculateEntropy(double[] probabilities)
        {
            double sum = 0;
            foreach (double p in probabilities)
            {
                if (p == 0)
                {
                    // A zero probability is skipped because 0 · log2(0) would be 0 · -∞, which is
                    // NaN.
                    continue;
                }
                sum += p * Math.Log(p, 2);
            }
            return -sum;
        }

        public static Color clone(Color color)
        {
            return new Color(color.R, color.G, color.B, color.A);
        }
    }
}
