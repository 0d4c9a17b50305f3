/*
 * Shows the intro image while the intro shader's time runs. The first update starts the intro
 * music and the intro shader. The intro ends when the music has played, when the player skips it
 * or at once when the splash screen is to be skipped: ending starts the black overlay's fade under
 * the IntroToMainMenu label, and GuiManagerImpl switches to the main menu when the screen is black.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.managers.draw;

namespace TheLootCastle.lib.managers.gui
{
    /// <summary>
    /// This component of the gui manager shows the intro.
    /// </summary>
    public class IntroManager
    {
        /// <summary>
        /// Flag that is true after the first update, which starts the music and the shader.
        /// </summary>
        private bool started;
        /// <summary>
        /// Flag that is true once the transition to the main menu has been started.
        /// </summary>
        private bool ended;

        /// <summary>
        /// Basic constructor.
        /// </summary>
        public IntroManager()
        {
            started = false;
            ended = false;
        }

        /// <summary>
        /// Updates the intro.
        /// </summary>
        /// <param name="gameTime">Actual game time.</param>
        public void update(GameTime gameTime)
        {
            if (!started)
            {
                Manager.SoundManager.play(SoundManagerImpl.SoundNames.Intro);
                if (Manager.DrawManager.Shaders != null)
                {
                    Manager.DrawManager.Shaders.activateShader(DrawManagerImpl.ShaderType.Intro);
                }
                started = true;
            }

            // The shader's time runs as long as the intro shows
            if (Manager.DrawManager.Shaders != null)
            {
                ((ShaderTimed)Manager.DrawManager.Shaders.get(DrawManagerImpl.ShaderType.Intro)).Current += (float)gameTime.ElapsedGameTime.TotalSeconds;
            }

            if (!ended && (Manager.Opts.SkipSplashScreen || !Manager.SoundManager.isPlaying(SoundManagerImpl.SoundNames.Intro) ||
                Manager.InputManager.isActive(InputManagerImpl.ActionName.Skip_Splash_Screen)))
            {
                // Skipping the splash screen starts from black, so the title screen comes at once
                Manager.GuiManager.BlackOverlay.multiFade(Manager.Opts.SkipSplashScreen ? 1.0f : Manager.GuiManager.BlackOverlay.Current, new float[] { 1.0f, 0.0f }, 0.008f);
                Manager.GuiManager.BlackOverlay.Label = (int)GuiManagerImpl.TransitionLabels.IntroToMainMenu;
                ended = true;
            }
        }

        /// <summary>
        /// Draws the intro image in the middle of the screen.
        /// </summary>
        /// <param name="gameTime">Actual game time.</param>
        public void draw(GameTime gameTime)
        {
            Texture2D intro = Manager.DrawManager.Textures.get(DrawManagerImpl.TextureName.Intro);
            Manager.DrawManager.drawSprite(intro, new Vector2((Manager.ScreenManager.RealScreenSize.X - intro.Width) / 2, (Manager.ScreenManager.RealScreenSize.Y - intro.Height) / 2),
                null, (int)DrawManagerImpl.Layer.Interface_0);
        }
    }
}
