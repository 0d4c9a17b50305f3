using Microsoft.Xna.Framework;
using LORDELOR.common;
using LORDELOR.managers;

namespace LORDELOR.agent.visual
{
    public class VisualTintEffect : VisualEffect
    {
        private Color tintColor;
        private Interpolation tinting;
        private int tintDuration;
        private int tintDurationCounter;
        private bool useTinting;

        /// <summary>
        /// a tint effect with no duration or interpolation, meaning the effect won't last longer than as
        /// including the tintColor. Reset the effect to end the effect.
        /// </summary>
        /// <param name="tintColor">the tint color</param>
        public VisualTintEffect(Color tintColor)
        {
            init(false, null, 0, tintColor);
        }
        /// <summary>
        /// a tint effect with an interpolation, upon reach completion, the tinting will end. You can reset the Interpolation
        /// without uncalling this effect.
        /// </summary>
        /// <param name="tinting">an Interpolation</param>
        /// <param name="tintColor">the tint color</param>
        public VisualTintEffect(Interpolation tinting, Color tintColor)
        {
            init(true, tinting, 0, tintColor);
        }
        /// <summary>
        /// a tint effect with only a duration limitation, after the duration has passed, the effect ends.
        /// </summary>
        /// <param name="tintDuration">duration of this effect</param>
        /// <param name="tintColor">the tint color</param>
        public VisualTintEffect(int tintDuration, Color tintColor)
        {
            init(true, null, tintDuration, tintColor);
        }

        private void init(bool useTinting, Interpolation tinting, int tintDuration, Color tintColor)
        {
            this.useTinting = useTinting;
            this.tinting = tinting;
            this.tintDuration = tintDuration;
            this.tintColor = tintColor;
            tintDurationCounter = 0;
        }

        public override void reset()
        {
            base.reset();

            if (tinting != null) tinting.reset();
            tintDurationCounter = 0;
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);
            if (Show && useTinting)
            {
                if (tinting != null)
                    tinting.update(gameTime);
                else
                {
                    tintDurationCounter += (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                    if (tintDurationCounter >= tintDuration) reset();
                }
            }
        }

        public override void draw(GameTime gameTime)
        {
            base.draw(gameTime);
            if (holder.HasSilhouette)
            {
                Color color = tintColor;
                if (tinting != null) color = new Color(color.R, color.G, color.B, (int)(color.A * tinting.Current));
                Manager2D.DrawManager.drawSpriteExt(holder.SilhouetteTexture, holder.DrawPosition,
                    holder.Source,
                    color, holder.Rotation, holder.Origin, holder.Scale, holder.UsedSpriteEffect, holder.Layer);
            }
        }

        public override VisualEffect clone()
        {
            VisualTintEffect result = new VisualTintEffect(tintDuration,
                new Color(tintColor.R, tintColor.G, tintColor.B, tintColor.A));
            result.tintDurationCounter = tintDurationCounter;
            result.useTinting = useTinting;
            if (tinting != null) result.tinting = tinting.clone();
            return result;
        }
    }
}
