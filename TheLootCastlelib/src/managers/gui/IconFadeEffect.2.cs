/*
 * Draws a 30-pixel square at a fixed position whose alpha comes from an InterpolationStack that
 * starts at 0, moves toward max and then back to 0. Callers call update each frame before draw and
 * poll IsEnded, which forwards the stack's end state.
 */
using LORDELOR;
using LORDELOR.common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using LORDELOR.managers.gui.textbox;
using LORDELOR.managers;

namespace TheLootCastle.lib.managers.gui
{
    public class IconFadeEffect
    {
        public bool IsEnded { get { return fade.IsEnded; } }

        private Color color;

        private Vector2 position;

        private InterpolationStack fade;

        public IconFadeEffect(Vector2 position, float max, Color color) {
            this.color = color;
            this.position = position;


            this.fade = new InterpolationStack(0.0f, new float[] { 0.05f, 0.02f }, new float[] { max, 0.0f });
        }

        public void update(GameTime gameTime) {
            fade.update(gameTime);
        }

        public void draw(GameTime gameTime) {
            Vector3 lc = color.ToVector3();
            // The one-pixel white texture scaled by (30, 30) becomes the square; RGB comes from
            // the stored color and alpha from fade.Current.
            Manager.DrawManager.drawSpriteExt(Manager.DrawManager.Textures.get(DrawManagerImpl.TextureName.WhitePixel), position, null, new Color(lc.X, lc.Y, lc.Z, fade.Current), 0, Vector2.Zero, new Vector2(30, 30), SpriteEffects.None, (int)DrawManagerImpl.Layer.HealthSlider);
        }
    }
}
