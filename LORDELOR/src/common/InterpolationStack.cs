/*
 * Chains several Interpolation stages into one run. The stack steps through its inherited fields:
 * refreshProperties copies Start, End, Add and AddInterval of the current stage into them, and
 * when a stage ends, update moves to the next one. The stage objects serve as templates, and their
 * update is never called. After the last stage, Looped and Sine stacks restart from the first
 * stage.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;

namespace LORDELOR.common
{
    public class InterpolationStack : Interpolation
    {
        Interpolation[] interpolations;
        int currentInterpolation;
        public int CurrentStage { get { return currentInterpolation; } }


        /// <summary>
        /// Stores the array as given and does not load the first stage into the inherited fields;
        /// clone calls init afterwards for that.
        /// </summary>
        public InterpolationStack(params Interpolation[] interpolations)
        {
            this.interpolations = interpolations;
        }

        public InterpolationStack(float start, float add, float[] targets)
        {
            initInterpolations(start, new float[] { add }, Game2D.TimeBetweenTicks, targets);

            init(Style.Single);
        }

        public InterpolationStack(Style style, float start, float add, params float[] targets)
        {
            initInterpolations(start, new float[] { add }, Game2D.TimeBetweenTicks, targets);

            init(style);
        }

        public InterpolationStack(Style style, float start, float[] adds, float[] targets)
        {
            initInterpolations(start, adds, Game2D.TimeBetweenTicks, targets);

            init(style);
        }

        public InterpolationStack(float start, float add, int addInterval, float[] targets)
        {
            initInterpolations(start, new float[] { add }, addInterval, targets);

            init(Style.Single);
        }

        public InterpolationStack(Style style, float start, float add, int addInterval, float[] targets)
        {
            initInterpolations(start, new float[] { add }, addInterval, targets);

            init(style);
        }

        public InterpolationStack(float start, float[] adds, float[] targets)
        {
            initInterpolations(start, adds, Game2D.TimeBetweenTicks, targets);

            init(Style.Single);
        }

        public InterpolationStack(float start, float[] adds, int addInterval, float[] targets)
        {
            initInterpolations(start, adds, addInterval, targets);

            init(Style.Single);
        }

        void initInterpolations(float start, float[] adds, int addInterval, float[] targets)
        {
            this.interpolations = new Interpolation[targets.Length];
            float curStart = start;
            for (int i = 0; i < interpolations.Length; i++)
            {
                // Stage i uses adds[i] while adds has more entries, otherwise its last one, e.g.
                // adds {1, 2} for three targets gives 1, 2, 2.
                float add = i < adds.Length - 1 ? adds[i] : adds[adds.Length - 1];
                this.interpolations[i] = new Interpolation(curStart, add, addInterval, targets[i]);
                // Each stage starts at the previous target, e.g. start 0 and targets {5, 2} give
                // stages 0→5 and 5→2.
                if (i < interpolations.Length - 1)
                    curStart = targets[i];
            }
        }

        void init(Style style)
        {
            this.currentInterpolation = 0;
            refreshProperties();
            this.CurrentStyle = style;
        }


        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            // Once a stage ends and another follows, base.reset clears the counters and the next
            // stage is loaded in the same update.
            if (IsEnded && currentInterpolation < interpolations.Length - 1)
            {
                base.reset();
                currentInterpolation = Util.forceInt(currentInterpolation + 1, 0, interpolations.Length - 1);
                refreshProperties();
            }
            else if (IsEnded && (CurrentStyle == Style.Looped || CurrentStyle == Style.Sine))
                reset();
        }

        /// <summary>
        /// Reverses the stage order and swaps each stage, so 0→5, 5→2 becomes 2→5, 5→0, changing
        /// the stage objects themselves. The stack always returns to stage 0 whatever resetState
        /// is, but its inherited counters are not cleared.
        /// </summary>
        public override void swap(bool resetState)
        {
            Interpolation[] inter = new Interpolation[interpolations.Length];
            for (int i = 0; i < interpolations.Length; i++)
            {
                inter[i] = interpolations[interpolations.Length - 1 - i];
                inter[i].swap(resetState);
            }
            this.interpolations = inter;

            // reset to first Interpolation
            currentInterpolation = 0;
            refreshProperties();
        }

        /// <summary>
        /// Only these values are copied; a stage's style and MaxTime are not used.
        /// </summary>
        void refreshProperties()
        {
            Start = interpolations[currentInterpolation].Start;
            End = interpolations[currentInterpolation].End;
            AddInterval = interpolations[currentInterpolation].AddInterval;
            Add = interpolations[currentInterpolation].Add;
            Current = interpolations[currentInterpolation].Start;
            course = Current;
        }

        public override void reset()
        {
            this.currentInterpolation = 0;
            base.reset();
            refreshProperties();
        }

        public override void setToEnd()
        {
            // Jumps to the last stage, then base.setToEnd sets Current to its End.
            this.currentInterpolation = interpolations.Length - 1;
            refreshProperties();
            base.setToEnd();
        }

        public override Interpolation clone()
        {
            Interpolation[] inter = new Interpolation[interpolations.Length];
            for (int i = 0; i < inter.Length; i++)
                inter[i] = interpolations[i].clone();
            InterpolationStack stack = new InterpolationStack(inter);
            stack.init(CurrentStyle);
            return stack;
        }
    }
}
