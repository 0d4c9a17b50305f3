/*
 * Draws a full-screen tinted texture whose alpha follows a fade value, driven either by a single
 * interpolation or by a multi-stage stack. The fade methods replace the interpolation and mark it
 * active. update advances it only while it is active and, once it ends, clears active and Label.
 * doDraw still draws with the last value, so a finished fade-in keeps the screen covered until a
 * fade-out runs.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using LORDELOR.managers;
using LORDELOR.agent;
using LORDELOR.common;

namespace LORDELOR.managers.gui
{
    public class Overlay : InterfaceElement
    {
        public int Label;
        bool active;
        public float Current { get { return fade.Current; } }
        Interpolation fade;
        float[] fadeSpeeds;
        /// <summary>
        /// Picks the speed for the current stage and reuses the last entry once the stage runs past
        /// the array; with speeds {0.5, 2}, stage 3 uses 2.
        /// </summary>
        float fadeSpeed { get { return CurrentTransitionStage >= fadeSpeeds.Length ? fadeSpeeds[fadeSpeeds.Length - 1] : fadeSpeeds[CurrentTransitionStage]; } }
        bool isTransition;

        /// <summary>
        /// For a plain fade, the stage is 0 while it runs and 1 once it has ended, so the next
        /// default fade may use the second configured speed.
        /// </summary>
        public int CurrentTransitionStage { get { return isTransition ? (fade as InterpolationStack).CurrentStage : (fade.IsEnded ? 1 : 0); } }

        public bool Active { get { return active; } }

        public Overlay(Color color, float fadeSpeed, Object textureId, int layer) : 
			base("overlay", null, 
                 new BodilyInterface(0, 0, Manager2D.ScreenManager.RealScreenSize.X, Manager2D.ScreenManager.RealScreenSize.Y), 
                 new Visual(new Visual.BasicProperties(textureId, layer), new Visual.EffectProperties(color)))
        {
            init(color, new float[] { fadeSpeed }, textureId, layer);
        }

        public Overlay(Color color, float[] fadeSpeeds, Object textureId, int layer) : 
			base("overlay", null, 
                 new BodilyInterface(0, 0, Manager2D.ScreenManager.RealScreenSize.X, Manager2D.ScreenManager.RealScreenSize.Y), 
                 new Visual(new Visual.BasicProperties(textureId, layer), new Visual.EffectProperties(color)))
        {
            init(color, fadeSpeeds, textureId, layer);
        }

        public void init(Color color, float[] fadeSpeeds, Object textureId, int layer)
        {
            // fadeSpeeds needs at least one entry, both here and for fadeSpeed.
            this.fade = new InterpolationStack(Interpolation.Style.Single, fadeSpeeds[0], 1, new float[] { 1 });
            active = false;
            this.fadeSpeeds = fadeSpeeds;
            this.isTransition = false;
            this.Label = -1;
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);
            if (active)
            {
                fade.update(gameTime);
                if (fade.IsEnded)
                {
                    active = false;
                    // Label is a tag set by the caller and reset to -1 when the fade finishes.
                    Label = -1;
                }
            }
        }

        public override void doDraw(GameTime gameTime)
        {
            base.doDraw(gameTime);
            Color overlayColor = VisualPart.TextureColor;
            // Alpha is fade.Current scaled to a byte, e.g. 0.5 gives 127. The texture is scaled by
            // the screen size.
            Manager2D.DrawManager.drawSpriteExt(VisualPart.Texture, Vector2.Zero, null, new Color((int)overlayColor.R, (int)overlayColor.G, (int)overlayColor.B, (int)(byte)(fade.Current * 255)), 
                0, Vector2.Zero, new Vector2(Manager2D.ScreenManager.RealScreenSize.X, Manager2D.ScreenManager.RealScreenSize.Y),
                SpriteEffects.None, VisualPart.Layer);
        }

        public void fadeIn()
        {
            fadeIn(1, fadeSpeed);
        }

        public void fadeIn(float max)
        {
            fadeIn(max, fadeSpeed);
        }

        public void fadeIn(float max, float speed)
        {
            // Starts from the current value only while a fade is still running, so interrupting a
            // fade-out reverses it without a jump. Once the previous fade has ended, it starts
            // again from 0.
            fade = new Interpolation(active ? fade.Current : 0, speed, max);
            active = true;
            isTransition = false;
        }

        public void fadeOut()
        {
            fadeOut(1);
        }

        public void fadeOut(float start)
        {
            fadeOut(start, fadeSpeed);
        }

        public void fadeOut(float start, float speed)
        {
            // Always starts from the given start value, which is 1 by default, whatever is
            // currently shown.
            fade = new Interpolation(start, speed, 0);
            active = true;
            isTransition = false;
        }

        public void multiFade(float start, float[] targets)
        {
            multiFade(start, targets, fadeSpeeds);
        }

        public void multiFade(float start, float[] targets, float speed)
        {
            multiFade(start, targets, new float[] { speed });
        }

        /// <summary>
        /// This is the only fade for which CurrentTransitionStage reads the stack's own stage.
        /// </summary>
        public void multiFade(float start, float[] targets, float[] speeds)
        {
            fade = new InterpolationStack(start, speeds, targets);
            active = true;
            isTransition = true;
        }
    }
}
