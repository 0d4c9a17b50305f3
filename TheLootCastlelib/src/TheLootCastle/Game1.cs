/*
 * Hosts the XNA game loop and hands each stage of it to the game's managers. The constructor
 * passes the content manager to the base class. LoadContent creates the managers, registers them
 * with LORDELOR's Manager2D, then initializes them with this game. That order matters, because
 * registration needs the instances that createAll builds. In each frame, Update and Draw call into
 * Manager before the XNA base methods.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using LORDELOR;
using TheLootCastle.lib.managers;

namespace TheLootCastle
{
    public class Game1 : Game2D
    {
        public static Manager M;
        public static int MainVersion = 1;
        public static int BalancingVersion = 2;
        public static int MinorVersion = 0;

        /// <summary>
        /// Joins the three static numbers with dots; with 1, 2 and 0 it gives "1.2.0".
        /// </summary>
        public static string Version { get { return Game1.MainVersion+"."+Game1.BalancingVersion+"."+Game1.MinorVersion; } }

        public Game1() : base()
        {
            base.init(base.Content);
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
        }



        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            LORDELOR.managers.DrawManager.initializeSpriteBatch();

            Manager.createAll();

            // This takes the instances that createAll has just built, so it cannot move above that
            // call. The argument order is set by Manager2D's parameter list.
            LORDELOR.managers.Manager2D.intialize(Manager.InputManager, Manager.MapManager, Manager.PlayerManager,
                Manager.ScreenManager, Manager.SoundManager , Manager.GameStateManager, Manager.DebugManager,
                Manager.GuiManager, Manager.DrawManager
                );
          
            Manager.initAll(this);
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
            
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
             
            // The game managers update before base.Update, and the exit check runs after both.
            Manager.update(gameTime);
            
            base.Update(gameTime);

            // Exiting by key works only when the Exit action is active, ExitGameOnEscape is set
            // and DevVersion is true. The log is saved first, before Exit ends the game.
            if (Manager.InputManager.isActive(InputManagerImpl.ActionName.Exit) && Manager.DebugManager.ExitGameOnEscape && Manager.DebugManager.DevVersion)
            {
                Manager.DebugManager.saveLog();
                Exit();
            }

           

        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // The managers draw before base.Draw runs.
            Manager.draw(gameTime);
            base.Draw(gameTime);

        }
    }
}
