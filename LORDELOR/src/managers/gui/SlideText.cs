/*
 * Shows a line of text that slides away from a centre point by a target offset while fading out,
 * then hides itself and returns to its start. A single interpolation from 0 to 1 drives both the
 * offset and the alpha. changedTextBounds keeps the size and origin matched to the measured text,
 * so the text stays centred on the moving point.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

using LORDELOR.managers;
using LORDELOR.agent;
using LORDELOR.agent.visual;
using LORDELOR.common;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace LORDELOR.managers.gui
{
    public class SlideText : InterfaceElement
    {
        private Interpolation sliding;
        private Vector2 targetOffset;
        private Vector2 originalPosition;   

        /// <summary>
        /// Setting the text remeasures it, so the centring origin follows the new length.
        /// </summary>
        public string Text { get { return VisualPart.Text; } set { VisualPart.Text = value; changedTextBounds(); } }
        public Color TextColor { get { return VisualPart.TextureColor; } set { VisualPart.TextureColor = value; } }
        public Vector2 Position { get { return BodilyPart.Position; } set { BodilyPart.Position = value; } }

        public SlideText(string text, Color color, object fontId, Vector2 centerPosition, Vector2 targetOffset, float slidingSpeed, object layer) : 
			base("slidetext", null, 
                 new BodilyInterface(centerPosition, new Point(1, 1)),
                 new Visual(new Visual.BasicProperties(fontId, text, layer), new Visual.EffectProperties(color)))
        {
            init(centerPosition, targetOffset, slidingSpeed);
        }

        public SlideText(string text, Color color, object fontId, Vector2 centerPosition, Vector2 targetOffset, float slidingSpeed, float maxPopScale, float popSpeed, object layer) :
			base("slidetext", null,
                 new BodilyInterface(centerPosition, new Point(1, 1)),
                 new Visual(new Visual.BasicProperties(fontId, text, layer), new Visual.EffectProperties(color, new VisualEffect[] { new VisualPopEffect(maxPopScale, popSpeed) })))
        {
            init(centerPosition, targetOffset, slidingSpeed);
        }

        private void init(Vector2 centerPosition, Vector2 targetOffset, float slidingSpeed)
        {
            // Starts hidden; show must be called to play the slide.
            this.visible = false;
            this.sliding = new Interpolation(0, slidingSpeed, 1);
            originalPosition = centerPosition;
            this.targetOffset = targetOffset;
            changedTextBounds();
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            sliding.update(gameTime);

            // At the end the element hides, which also resets the slide, the position and the
            // alpha for the next show.
            if (sliding.IsEnded)
            {
                hide();
                return;
            }
            updatePosition();
            // Alpha falls linearly as the slide advances: at 0.25 it is 191.
            VisualPart.TextureColor = new Color(TextColor.R, TextColor.G, TextColor.B, (int)(255 - sliding.Current * 255));
        }

        /// <summary>
        /// Restarts the slide and triggers the first visual effect, so the element needs at least
        /// one effect, such as the pop effect added by the second constructor.
        /// </summary>
        public override void show()
        {
            resetEffects();
            VisualPart.VisualEffects[0].showEffect();
            visible = true;
        }

        public override void hide()
        {
            resetEffects();
            visible = false;
        }

        private void resetEffects()
        {
            sliding.reset();
            // The origin is not subtracted here; the next updatePosition call corrects the
            // position.
            BodilyPart.Position = originalPosition;
            VisualPart.TextureColor = new Color((int)TextColor.R, TextColor.G, TextColor.B, 255);
        }

        private void changedTextBounds()
        {
            Vector2 textSize = VisualPart.Font.MeasureString(Text);
            BodilyPart.Size = new Point((int)textSize.X, (int)textSize.Y);
            VisualPart.Origin = new Vector2(textSize.X / 2, textSize.Y / 2);
            updatePosition();
        }

        private void updatePosition()
        {
            // For example, start (400,300), offset (0,-60), slide 0.5 and an 80 by 20 text give
            // origin (40,10) and position (360,260).
            BodilyPart.Position = originalPosition + new Vector2(sliding.Current * targetOffset.X, sliding.Current * targetOffset.Y) - VisualPart.Origin;
        }
    }
}
