/*
 * Draws the wave modifier panel: the top piece, a header and one stacked section with icon per
 * active modifier, a row of upcoming modifier icons, a base piece, and a glowing highlight plus a
 * scaled copy over the selected upcoming modifier. update advances the fade, glow and scale
 * interpolations and copies the fade into TextureColor, which every sprite except the highlight
 * uses. doDraw records the height it laid out in BarHeight. notifyNextWave restarts the scaled
 * pulse, and switchOpacity picks between the faded and full states.
 */
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using LORDELOR.agent;
using LORDELOR.common;

using TheLootCastle.lib.common;
using TheLootCastle.lib.managers;
using TheLootCastle.lib.managers.game.wavemodifiers;

namespace TheLootCastle.lib.agent.gui
{
    public class VisualWaveModifier : Visual
    {
        // Initial number of pixels of the next wave bar
        private int barHeight;
        /// <summary>
        /// Set only at the end of doDraw, so it is 0 until the first draw and then reflects the
        /// latest frame: two active modifiers give 68 + 28 + 2 * 46 = 188.
        /// </summary>
        public int BarHeight
        {
            get { return barHeight; }
        }

        // Origin of the first active modifier icon on the next wave bar
        private Vector2 activeModifierIconOrigin;
        /// <summary>
        /// Matches where doDraw places the first active icon: x 19, and y 68 + 28 + 8 = 104 once
        /// the header is drawn.
        /// </summary>
        public Vector2 ActiveModifierIconOrigin
        {
            get { return activeModifierIconOrigin; }
        }

        // Offset between each active modifier icon on the next wave bar
        private float activeModifierIconOffset;
        /// <summary>
        /// Equal to the height that each active section adds in doDraw, so active icon i sits at
        /// origin Y + i * 46.
        /// </summary>
        public float ActiveModifierIconOffset
        {
            get { return activeModifierIconOffset; }
        }

        // Use to fade opacity
        private bool isOpaque;
        private Interpolation opacity;

        // Use for glowing modifier selection
        private InterpolationStack glowing;

        // Use for scalling modifier selection
        private Interpolation scale;

        // Wave Modifier Manager
        private WaveModifierManager manager;

        public VisualWaveModifier() : base(new BasicProperties(
                    DrawManagerImpl.TextureName.Interface,
                    DrawManagerImpl.Layer.Interface_0)
        )
        {
            Source = new Rectangle(160, 695, 297, 68);
            // Bound once here, so the panel keeps showing the WaveModifiers of the game state that
            // was current when it was created.
            manager =
                Manager.GameStateManager.CurrentGameState.WaveModifiers;
            barHeight = 0;
            opacity = new Interpolation(1, .03f, 0.8f);
            glowing = new InterpolationStack(1, 0.02f, new float[]{0.7f, 1});
            scale = new Interpolation(7, 0.025f, 1);
            isOpaque = false;
            activeModifierIconOrigin = new Vector2(19, 104);
            activeModifierIconOffset = 46;
        }

        /// <summary>
        /// Everything after base.update is skipped while a menu or dialog is visible, which freezes
        /// the fade, glow and pulse where they are.
        /// </summary>
        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            // Do not process if a menu or dialog is visible
            if (!Manager.GuiManager.MenuOrDialogVisible)
            {
                // Update opacity
                opacity.update(gameTime);

                // Update glowing
                glowing.update(gameTime);
                // Resetting once it ends makes the glow loop continuously instead of stopping
                // after one pass.
                if (glowing.IsEnded)
                    glowing.reset();

                // Update scale
                scale.update(gameTime);

                // Set current color
                TextureColor =
                    new Color(1, 1, 1, opacity.Current);
            }
        }

        public override void doDraw(GameTime gameTime)
        {
            // Don’t Draw if not visible
            if (!Manager.GuiManager.InterfaceVisible)
                return;

            base.doDraw(gameTime);

            // Running y offset that starts below the 68-pixel top piece, grows by 28 for the
            // header and by 46 per active section, and finally places the base.
            float heightModifier = 68;

            // Draw title of wave selection
            if (manager.ActiveModifierCount >= 1)
            {
                // The header appears only when at least one modifier is active. With none, the
                // base sits directly under the top piece at y 68.
                Manager.DrawManager.drawSpriteExt(
                    Texture,
                    Parent.BodilyPart.Position + new Vector2(0,
                        heightModifier),
                    new Rectangle(160, 763, 70, 28),
                    TextureColor,
                    0f,
                    Vector2.Zero,
                    Vector2.One,
                    SpriteEffects.None,
                    Layer
                );
                heightModifier += 28;
            }

            // Draw active modifiers
            for (int i = 0; i < manager.ActiveModifierCount; i++)
            {
                // Draw section
                Manager.DrawManager.drawSpriteExt(
                    Texture,
                    Parent.BodilyPart.Position + new Vector2(0,
                        heightModifier),
                    new Rectangle(160, 791, 70, 46),
                    TextureColor,
                    0f,
                    Vector2.Zero,
                    Vector2.One,
                    SpriteEffects.None,
                    Layer
                );

                // Draw icon
                Manager.DrawManager.drawSpriteExt(
                    Manager.DrawManager.Textures[DrawManagerImpl.TextureName.Icons],
                    Parent.BodilyPart.Position + new Vector2(19, heightModifier + 8),
                    Manager.DrawManager.getIconSource(
                         manager.ActiveModifiers.ElementAt(i).IconId),
                    TextureColor,
                    0f,
                    Vector2.Zero,
                    Vector2.One,
                    SpriteEffects.None,
                    Layer
                );

                // Incoming icons below don't use this offset; they sit in a fixed row at y 23,
                // starting at x 99, 63 pixels apart.
                heightModifier += 46;
            }

            // Draw incoming modifiers
            for (int i = 0; i < manager.IncomingModifierCount; i++)
            {
                // Draw icon
                Manager.DrawManager.drawSpriteExt(
                    Manager.DrawManager.Textures[DrawManagerImpl.TextureName.Icons],
                    Parent.BodilyPart.Position + new Vector2(99 + i * 63, 23),
                    Manager.DrawManager.getIconSource(
                         manager.IncomingModifiers.ElementAt(i).IconId),
                    TextureColor,
                    0f,
                    Vector2.Zero,
                    Vector2.One,
                    SpriteEffects.None,
                    Layer
                );
            }

            // Draw base
            Manager.DrawManager.drawSpriteExt(
                Texture,
                Parent.BodilyPart.Position + new Vector2(0,
                    heightModifier),
                new Rectangle(160, 1258, 64, 22),
                TextureColor,
                0f,
                Vector2.Zero,
                Vector2.One,
                SpriteEffects.None,
                Layer
            );

            // Set height of the box
            barHeight = (int) heightModifier;

            // Draw the glowing
            Manager.DrawManager.drawSpriteExt(
                Texture,
                Parent.BodilyPart.Position + new Vector2(82 +
                    manager.IncomingModifierSelection * 63, 8),
                new Rectangle(247, 772, 60, 60),
                new Color(1, 1, 1, isOpaque ?
                    glowing.Current : glowing.Current - 0.5f),
                0f,
                Vector2.Zero,
                Vector2.One,
                SpriteEffects.None,
                Layer
            );

            // Draw the scalling
            if (scale.Current > 1)
            {
                // The highlight above sits at 82 + selection * 63, 17 pixels left of and 15 above
                // the selected icon, and loses 0.5 alpha when not opaque. This copy adds (30, 30)
                // to the position and uses it as the origin, the centre of the 60 by 60 source, so
                // scaling grows it around that centre.
                Manager.DrawManager.drawSpriteExt(
                    Texture,
                    Parent.BodilyPart.Position + new Vector2(82 +
                        manager.IncomingModifierSelection * 63, 8) +
                    new Vector2(30, 30),
                    new Rectangle(247, 772, 60, 60),
                    new Color(1, 1, 1, glowing.Current),
                    0f,
                    new Vector2(30, 30),
                    new Vector2(scale.Current, scale.Current),
                    SpriteEffects.None,
                    Layer
                );
            }
        }

        /// <summary>
        /// Restarts the scale interpolation so that the pulse over the selection plays again.
        /// </summary>
        public void notifyNextWave()
        {
            scale.reset();
        }

        public void switchOpacity(bool opaque)
        {
            // Swaps only when End is not 1 for an opaque request, or Start is not 1 for a
            // translucent one. isOpaque is stored either way and decides whether the highlight
            // alpha drops by 0.5, for example from 0.7 to 0.2.
            if ((opaque && opacity.End != 1f) ||
                (!opaque && opacity.Start != 1f))
            {
                opacity.swap(true);
            }
            isOpaque = opaque;
        }
    }
}
