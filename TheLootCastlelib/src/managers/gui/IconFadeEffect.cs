/*
 * Draws a 30-by-30 square of a given colour behind an icon. Its alpha rises from zero to a maximum
 * and then falls back to zero, driven by an interpolation stack that update advances each frame.
 * IsEnded reports when that stack has finished.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.common;

namespace TheLootCastle.lib.managers.gui
{
    public class IconFadeEffect
    {
        private Color color;
        private Vector2 position;
        private InterpolationStack fade;

        public bool IsEnded
        {
            get { return fade.IsEnded; }
        }

        /// <summary>
        /// Creates an effect which fades the icon in.
        /// </summary>
        /// <param name="max">The maximum opacity of the gui element</param>
        public IconFadeEffect(Vector2 position, float max, Color color)
        {
            this.color = color;
            this.position = position;
            // The stack starts at 0 and gets two targets, max and then 0, each paired with its own
            // rate, so the square fades in and then out.
            this.fade = new InterpolationStack(0f, new float[] { 0.05f, 0.02f }, new float[] { max, 0f });
        }

        public void update(GameTime gameTime)
        {
            fade.update(gameTime);
        }

        public void draw(GameTime gameTime)
        {
            Vector3 colorVector = this.color.ToVector3();
            // The white pixel texture is scaled by 30 on both axes to form the square. The RGB
            // comes from color and only the alpha comes from the fade.
            Manager.DrawManager.drawSpriteExt(Manager.DrawManager.Textures[DrawManagerImpl.TextureName.WhitePixel], position, null, new Color(colorVector.X, colorVector.Y, colorVector.Z, fade.Current), 0f, Vector2.Zero, new Vector2(30, 30), SpriteEffects.None, (int)DrawManagerImpl.Layer.Interface_Icons);
        }
    }
}
