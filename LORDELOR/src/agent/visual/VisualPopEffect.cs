using Microsoft.Xna.Framework;
using LORDELOR.common;

namespace LORDELOR.agent.visual
{
    public class VisualPopEffect : VisualEffect
    {
        private InterpolationStack pop;
        private float maxPopScale;

        public float Current { get { return pop.Current; } }

        /// <summary>
        /// A scaling effect where the visual pops up to a maximum scale and settles back to its normal size.
        /// The effect is automatically resetted when it ends.
        /// </summary>
        /// <param name="maxPopScale">the maximum scale the visual reaches</param>
        /// <param name="popSpeed">the speed of the pop</param>
        public VisualPopEffect(float maxPopScale, float popSpeed)
        {
            this.maxPopScale = maxPopScale;
            pop = new InterpolationStack(1f, popSpeed, new float[] { maxPopScale, 0.95f, 1f });
        }

        public override void reset()
        {
            base.reset();

            pop.reset();
            if (holder != null) holder.Scale = Vector2.One;
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);
            if (Show)
            {
                pop.update(gameTime);
                if (holder != null) holder.Scale = new Vector2(pop.Current);
                if (pop.IsEnded) reset();
            }
        }

        public override VisualEffect clone()
        {
            VisualPopEffect result = new VisualPopEffect(maxPopScale, 0f);
            result.pop = (InterpolationStack)pop.clone();
            return result;
        }
        public static VisualPopEffect generateButtonPop()
        {
            return new VisualPopEffect(1.2f, 0.05f);
        }
    }
}
