/*
 * Debug manager for the game. initialize resets its debug flags to fixed values, and draw overlays
 * the game version in the top-right corner while the game is playing.
 */
using System;
using LORDELOR;
using LORDELOR.managers;
using Microsoft.Xna.Framework;

namespace TheLootCastle.lib.managers
{
    public class DebugManagerImpl : DebugManager
    {
        public bool ShowKnightsPath = false;
        public bool ShowVersion = false;         

        public bool DevVersion = false;
        public bool ExitGameOnEscape = false;

        public DebugManagerImpl()
            : base()
        {            
        }

        public override void initialize()
        {
            base.initialize();
            DevVersion = false;
            // This is evaluated after DevVersion has been set to false, so the FPS display ends up
            // off.
            ShowFps = true && DevVersion;
            ShowVersion = true;
            ExitGameOnEscape = false;
            ShowDebugText = false;
            ShowCollisionInformation = false;
            ShowCameraCoordinates = false;
            ShowKnightsPath = false;
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);
        }

        public override void draw(GameTime gameTime)
        {
            base.draw(gameTime);
            if (ShowVersion && Manager.GameStateManager.CurrentProgramState == GameStateManagerImpl.ProgramState.Playing)
            {
                var font = Manager.DrawManager.Fonts.get(DrawManagerImpl.FontName.TooltipText);
                // Right-aligns the version text to x 763 by subtracting its measured width, and
                // draws it at y 5 with half alpha on layer 13.
                Manager.DrawManager.drawText(font, Game1.Version, new Vector2(763 - font.MeasureString(Game1.Version).X, 5), new Color(1f, 1f, 1f, 0.5f), 13);
            }
        }
    }
}
