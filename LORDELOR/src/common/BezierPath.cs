/*
 * Joins several cubic curves into one path driven by a single global t in [0,1], where each of n
 * curves owns an equal share: curve i covers [i/n, (i+1)/n]. getPointOnPath looks points up
 * without changing state. advanceDistance walks the path by distance, keeping currentT,
 * currentSegment and the active curve's own CurrentT in step, and caches the last point. Setting
 * CurrentT goes through resetT so the curve's local t matches the new global t.
 */
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace LORDELOR.common
{
    public class BezierPath
    {
        BezierCurve[] bcs;

        float currentT;
        public float CurrentT { get { return currentT; } set { resetT(value); } }
        int currentSegment;

        Vector2 cachedPointOnPath;
        public Vector2 CachedPointOnPath { get { return cachedPointOnPath; } }


        public BezierPath(BezierCurve[] curves)
        {
            currentT = 0;
            currentSegment = 0;
            cachedPointOnPath = Vector2.Zero;
            bcs = new BezierCurve[curves.Length];
            for (int i = 0; i < curves.Length; i++)
            {
                bcs[i] = curves[i];
            }
        }

        /// <summary>
        /// Reads comma-separated numbers as x,y pairs. The value in curves is 3k+1 with k =
        /// floor((points-1)/3), the most points that form whole cubic segments; e.g. 10 points give
        /// 10 and 8 points give 7. At least four points are needed before any curve array is built.
        /// </summary>
        public BezierPath(string stream)
        {
            string[] values = stream.Split(',');
            int points = (int)Math.Floor(values.Length / 2f);
            int curves = (int)Math.Floor(3 * Math.Floor((points - 1f) / 3f)) + 1;
            if (curves >= 4)
            {
                List<BezierCurve> bcs = new List<BezierCurve>();
                // Steps six numbers (three points) per curve but reads eight, so neighbouring
                // curves share their joining point; with 10 points the loop runs for i = 0, 6, 12,
                // giving three curves.
                for(int i = 0; i < curves * 2 - 2; i += 6)
                {
                    bcs.Add(new BezierCurve(new Vector2(Util.parseFloat(values[i]), Util.parseFloat(values[i+1])),
                        new Vector2(Util.parseFloat(values[i + 2]), Util.parseFloat(values[i + 3])), 
                        new Vector2(Util.parseFloat(values[i + 4]), Util.parseFloat(values[i + 5])),
                        new Vector2(Util.parseFloat(values[i + 6]), Util.parseFloat(values[i + 7]))));
                }
                this.bcs = bcs.ToArray();
            }
        }

        public Vector2 getPointOnPath(float t)
        {
            if (bcs.Length == 1)
                return bcs[0].getPointOnCurve(t);
            else
            {
                // Maps global t to a segment and local t, e.g. 4 curves and t = 0.6 give segment
                // floor(2.4) = 2 and local t 0.4.
                int relevantSegment = getRelevantSegment(t);
                return bcs[relevantSegment].getPointOnCurve(getRelevantSegmentT(relevantSegment, t));
            }
        }

        public Vector2 advanceDistance(float passedDistance)
        {
            Vector2 pointOnPath = Vector2.Zero;

            if (bcs.Length == 1)
            {
                // With one curve, global and local t are the same, so the path's t is copied in
                // and read back.
                bcs[0].CurrentT = this.currentT;
                pointOnPath = bcs[0].advanceDistance(passedDistance);
                currentT = bcs[0].CurrentT;
            }
            else
            {
                int relevantSegment = getRelevantSegment(currentT);
                // A curve's CurrentT only follows the path while it is the tracked segment, so
                // entering a different one starts it from its own beginning.
                if (relevantSegment != currentSegment)
                {
                    // set segments current point to start.
                    bcs[relevantSegment].CurrentT = 0;
                }

                float advT = bcs[relevantSegment].getAdvanceDistanceT(passedDistance);


                if (advT >= 0 && advT <= 1)
                    pointOnPath = updatePathT(relevantSegment, passedDistance, advT, false);
                else
                {
                    // On overshoot at the last curve (or, for a negative step, the first) the walk
                    // stops at the path's end. Otherwise each whole unit over the range moves one
                    // curve on, and the leftover is used directly as that curve's local t without
                    // re-measuring it at the new curve's speed.
                    if (advT > 1)
                    {
                        // the case that the path is finished.
                        if (relevantSegment == bcs.Length - 1)
                        {
                            pointOnPath = bcs[bcs.Length - 1].getPointOnCurve(1);
                            currentT = 1;
                        }
                        else
                            while (advT > 1) { advT -= 1; relevantSegment += 1; pointOnPath = updatePathT(relevantSegment, passedDistance, advT, true); }
                    }
                    else
                    {
                        // the case that the path is finished.
                        if (relevantSegment == 0)
                        {
                            pointOnPath = bcs[0].getPointOnCurve(0);
                            currentT = 0;
                        }
                        else
                            while (advT < 0) { advT += 1; relevantSegment -= 1; pointOnPath = updatePathT(relevantSegment, passedDistance, advT, true); }
                    }
                }

                currentSegment = relevantSegment;
            }

            cachedPointOnPath = new Vector2(pointOnPath.X, pointOnPath.Y);
            return pointOnPath;
        }

        Vector2 updatePathT(int segment, float passedDistance, float advT, bool reset)
        {
            Vector2 pointOnPath = Vector2.Zero;
            if (segment >= 0 && segment < bcs.Length)
            {
                if (reset)
                {
                    bcs[segment].CurrentT = advT;
                    pointOnPath = bcs[segment].getPointOnCurve(advT);
                }
                else
                    pointOnPath = bcs[segment].advanceDistance(passedDistance);
                // Global t is (segment + local t) / n, e.g. segment 2 of 4 at local 0.4 gives 0.6;
                // an out-of-range segment returns Vector2.Zero and keeps currentT.
                currentT = segment * (1f / bcs.Length) + advT / bcs.Length;
            }

            return pointOnPath;
        }

        float getSegmentStartT(int segment)
        {
            return (float)segment / bcs.Length;
        }

        int getRelevantSegment(float t)
        {
            // Clamps t = 1, which would index one past the end, to the last curve.
            int segment = (int)Math.Floor(t * bcs.Length);
            if (segment >= bcs.Length)
                segment = bcs.Length - 1;
            return segment;
        }

        float getRelevantSegmentT(int segment, float t)
        {
            return t * bcs.Length - segment;
        }

        void resetT(float t)
        {
            this.currentT = t;
            int segment = getRelevantSegment(t);
            float startT = getSegmentStartT(segment);

            float endT = 1;
            int endIndex = segment + 1;
            if (endIndex < bcs.Length)
                endT = getSegmentStartT(endIndex);

            // Example with 4 curves and t = 0.6: start 0.5, end 0.75, local t = 0.1 / 0.25 = 0.4,
            // stored in that curve's CurrentT.
            float zeroedT = t - startT;
            float dist = endT - startT;
            float segmentT = zeroedT / dist;

            bcs[segment].CurrentT = segmentT;
            this.currentSegment = segment;
        }

        public void drawPath(Vector2 position, Color color, int steps)
        {
            foreach (BezierCurve bc in this.bcs)
                bc.drawCurve(position, color, steps);
        }
    }
}
