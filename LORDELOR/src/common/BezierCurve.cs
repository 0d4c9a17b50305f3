/*
 * Evaluates one cubic Bezier curve from four control points and moves along it by distance. The
 * constructor precomputes the derivative coefficients. advanceDistance uses them to turn a
 * distance into a parameter step and stores the new CurrentT, while getPointOnCurve evaluates any
 * t without touching state.
 */
using Microsoft.Xna.Framework;

namespace LORDELOR.common
{
    public class BezierCurve
    {
        Vector2[] cps;


        public float CurrentT;
        Vector2 v1, v2, v3;


        public BezierCurve(Vector2 cp0, Vector2 cp1, Vector2 cp2, Vector2 cp3)
        {
            init(cp0, cp1, cp2, cp3);
        }

        void init(Vector2 cp0, Vector2 cp1, Vector2 cp2, Vector2 cp3)
        {
            CurrentT = 0;
            cps = new Vector2[] { cp0, cp1, cp2, cp3 };
            // v1, v2 and v3 are the coefficients of the derivative B'(t) = v1·t² + v2·t + v3,
            // expanded from 3(1-t)²(P1-P0) + 6(1-t)t(P2-P1) + 3t²(P3-P2).
            v1 = -3 * cps[0] + 9 * cps[1] - 9 * cps[2] + 3 * cps[3];
            v2 = 6 * cps[0] - 12 * cps[1] + 6 * cps[2];
            v3 = -3 * cps[0] + 3 * cps[1];
        }

        public Vector2 getPointOnCurve(float t)
        {
            float oneMinusT = 1 - t;
            float t2 = t * t;
            float oneMinusT2 = oneMinusT * oneMinusT;
            float a = oneMinusT2 * oneMinusT;
            float b = t2 * t;

            Vector2 point = a * cps[0];
            point += 3 * oneMinusT2 * t * cps[1];
            point += 3 * oneMinusT * t2 * cps[2];
            point += b * cps[3];

            return point;
        }

        public Vector2 advanceDistance(float passedDistance)
        {
            CurrentT = getAdvanceDistanceT(passedDistance);
            return getPointOnCurve(CurrentT);
        }

        public float getAdvanceDistanceT(float passedDistance)
        {
            // First-order step: the tangent length at CurrentT is the speed in units per t, so dt
            // = distance / |B'(t)|. The result is not clamped and can leave [0,1], and BezierPath
            // reads that overflow to change segments.
            Vector2 tangent = (CurrentT * CurrentT) * v1 + CurrentT * v2 + v3;
            float tangentVectorLength = tangent.Length();
            return CurrentT + passedDistance / tangentVectorLength;
        }

        /// <summary>
        /// Draws steps chords between evenly spaced t values, e.g. steps 4 samples t = 0, 0.25,
        /// 0.5, 0.75, 1; zero or less draws nothing.
        /// </summary>
        public void drawCurve(Vector2 position, Color color, int steps)
        {
            if (steps > 0)
            {
                for (int i = 0; i < steps; i++)
                {
                    Line line = new Line(getPointOnCurve((float)i / steps),
                        getPointOnCurve((float)(i + 1) / steps));
                    UtilDraw.drawLine(line, position, color);
                }
            }
        }
    }
}
