/*
 * Configures the screen for a fixed 768 by 768 virtual resolution drawn at the real resolution
 * stored in the player options, and moves the camera from the cursor position. RealScreenSize is
 * handed to the input manager whenever screen settings change, and it also bounds the bottom
 * cursor zone used for camera movement.
 */
using LORDELOR;
using LORDELOR.managers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace TheLootCastle.lib.managers
{
    public class ScreenManagerImpl : ScreenManager
    {
        public ScreenManagerImpl() 
        {
        }

        public override void initialize()
        {
            base.initialize();
            base.initializeStandards(
                new Point(768, 768),                                            //virtual resolution
                new Point((int)Manager.Opts.ResolutionX, (int)Manager.Opts.ResolutionY),                                   //real resolution
                Manager.Opts.FullScreen,                                        //fullscreen support
                false,                                                          //scaling support
                new Point(768, 500),                                            //camera border (0 = disabled)
                false
                );
        }

        public override void initializeScreenTexts()
        {
            SpriteFont font = Manager.DrawManager.Fonts[DrawManagerImpl.FontName.Trailer];
            Color fontColor = new Color(1, 1, 1, 0.7f);

            // Each call replaces ScreenTexts with a new, empty list.
            this.ScreenTexts = new List<ScreenText>();
        }

        protected override void changedScreenSettings()
        {
            // Runs after screen settings change, so the input manager's support button area is
            // recomputed from the new real size.
            Manager.InputManager.updateSupportButtonArea(base.RealScreenSize);
        }

        public override void update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            base.update(gameTime);
        }

        public override void draw(Microsoft.Xna.Framework.GameTime gameTime, int cameraId)
        {
            base.draw(gameTime, cameraId);
            
        }

        /// <summary>
        /// Sets CameraTarget from the cursor's vertical position, and only while player camera
        /// movement is on, BigScreenY is false and the program is in the Playing state. A cursor
        /// within 50 pixels of the top sends the camera to the top (Vector2.Zero), and a cursor
        /// within 50 pixels of the bottom sends it to BottomCameraPosition. Anywhere between them,
        /// the target stays as it was. With a real height of 768, Y below 50 is the top zone and Y
        /// above 718 is the bottom zone.
        /// </summary>
        public void moveCameraOnCursor(GameTime gameTime)
        {
            if (this.PlayerCameraMovementEnabled && !Manager.ScreenManager.BigScreenY && Manager.GameStateManager.CurrentProgramState == GameStateManagerImpl.ProgramState.Playing)
            {
                // The top check comes first, so on a screen under 100 pixels high, where the two
                // zones overlap, the top zone wins.
                if (Manager.GuiManager.CursorPosition.Y < 50)
                {
                    this.CameraTarget = Vector2.Zero;
                    return;
                }
                if (Manager.GuiManager.CursorPosition.Y > this.RealScreenSize.Y - 50)
                {
                    this.CameraTarget = new Vector2(0, BottomCameraPosition);
                    return;
                }
                
            }
        }

        public void nextScreenText()
        {
            // The scale is reset before the index advances, so the next text does not carry over
            // the previous text's scale state.
            this.ScreenTextScale.reset();
            this.CurrentScreenText++;
        }
    }

}
