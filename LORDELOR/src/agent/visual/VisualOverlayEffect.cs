using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.managers;
using LORDELOR.common;

namespace LORDELOR.agent.visual
{
    public class VisualOverlayEffect : VisualEffect
    {
        private enum Type { Switch, Duration, Interpolation };
        private Type type;
        private Color tintColor;

        private int duration;
        private Interpolation interpolation;

        private Texture2D pixel;
        private Point4 grow;

        private int durationCounter;

        private VisualOverlayEffect() { }

        /// <summary>
        /// This effect will produce a while pixel overlay over the visual on which
        /// it is placed. The effect triggers a switch between no and with show mode.
        /// </summary>
        /// <param name="color">the color of the overlay</param>
        public VisualOverlayEffect(Texture2D whitePixel, Color color, Point4 grow)
        {
            type = Type.Switch;
            pixel = whitePixel;
            tintColor = color;
            if (grow == null) grow = new Point4(0, 0, 0, 0);
            this.grow = grow;
        }
        /// <summary>
        /// This effect will produce a while pixel overlay over the visual on which
        /// it is placed. The effect triggers a switch between no and with show mode.
        /// This effect with a certain duration will, once shown, stop after the duration
        /// of this time. You do not need to manually set the effect to hide.
        /// </summary>
        /// <param name="duration">duration of this effect</param>
        /// <param name="color">the color of the overlay</param>
        public VisualOverlayEffect(Texture2D whitePixel, int duration, Color color, Point4 grow)
        {
            type = Type.Duration;
            pixel = whitePixel;
            this.duration = duration;
            this.durationCounter = duration;
            tintColor = color;
            if (grow == null) grow = new Point4(0, 0, 0, 0);
            this.grow = grow;
        }
        /// <summary>
        /// This effect will produce a while pixel overlay over the visual on which
        /// it is placed. The effect triggers a switch between no and with show mode.
        /// This effect with an interpolation will, once shown, stop after the interpolation
        /// went through all its iterations. You do not need to manually set the effect to hide.
        /// </summary>
        /// <param name="interpolation">an interpolation that will control this effects fade in and out</param>
        /// <param name="color">the color of the overlay</param>
        public VisualOverlayEffect(Texture2D whitePixel, Interpolation interpolation, Color color, Point4 grow)
        {
            type = Type.Interpolation;
            pixel = whitePixel;
            this.interpolation = interpolation;
            tintColor = color;
            if (grow == null) grow = new Point4(0, 0, 0, 0);
            this.grow = grow;
        }

        public override void reset()
        {
            base.reset();
            durationCounter = duration;

            if (type == Type.Interpolation)
                interpolation.reset();
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);
            if (Show)
            {
                if (type == Type.Duration)
                {
                    durationCounter -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                    if (durationCounter <= 0) reset();
                }
                else if (type == Type.Interpolation)
                {
                    interpolation.update(gameTime);
                    if (interpolation.IsEnded) reset();
                }
            }
        }

        public override void draw(GameTime gameTime)
        {
            base.draw(gameTime);
            if (Show)
            {
                Color color = tintColor;
                if (interpolation != null)
                    color = new Color(color.R, color.G, color.B, (int)(color.A * interpolation.Current));

                Manager2D.DrawManager.drawSpriteExt(pixel, holder.DrawPosition + new Vector2(-grow.D, -grow.A), new Rectangle(1, 1, 1, 1),
                    color, holder.Rotation, holder.Origin, Util.pointToVector2(holder.Parent.BodilyPart.Size)
                    + new Vector2(grow.D + grow.B, grow.A + grow.C), holder.UsedSpriteEffect, holder.Layer);
            }
        }

        public override VisualEffect clone()
        {
            VisualOverlayEffect result = new VisualOverlayEffect();
            result.type = type;
            result.tintColor = new Color(tintColor.R, tintColor.G, tintColor.B, tintColor.A);
            result.duration = duration;
            if (interpolation != null)
                result.interpolation = interpolation.clone();
            result.pixel = pixel;
            result.grow = new Point4(grow.A, grow.B, grow.C, grow.D);
            result.durationCounter = durationCounter;
            return result;
        }
        public static VisualOverlayEffect generateHoverHighlight(Texture2D texture)
        {
            return new VisualOverlayEffect(texture, new Color(1f, 0.4f, 0.4f, 0.15f), new Point4(-7, -8, -7, -8));
        }
        public static VisualOverlayEffect generateClickHighlight(Texture2D texture)
        {
            return new VisualOverlayEffect(texture, new InterpolationStack(0f, new float[] { 0.5f, 0.05f }, new float[] { 1f, 0f }),
                new Color(1f, 0.4f, 0.4f, 0.2f), new Point4(-7, -8, -7, -8));
        }
    }
}
