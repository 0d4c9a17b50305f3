/*
 * Base game class that keeps process-wide state in static fields so any code can reach it:
 * culture, graphics and content managers, the running instance, the last frame's time, the tick
 * length and an exit flag. A subclass calls init to fill these fields. Update checks DoExit first,
 * so setting the flag anywhere ends the game on the next frame. Otherwise Update stores the frame
 * time, which OnExiting later passes to Manager2D.onExit for shutdown.
 */
using System;
using Microsoft.Xna.Framework;
using LORDELOR.common;
using LORDELOR.managers;
using System.Globalization;

namespace LORDELOR
{
    public class Game2D : Microsoft.Xna.Framework.Game
    {
        public enum Platform
        {
            Windows7,
            Linux,
            Android
        }
        private static Platform currentPlatform;
        public static Platform CurrentPlatform
        {
            get
            {
                return currentPlatform;
            }
        }
        public static CultureInfo CultureInf;
        public static GraphicsDeviceManager graphics;
        public static Microsoft.Xna.Framework.Content.ContentManager content;
        public static Game2D Instance;
        public static GameTime CurrentGameTime;

        private static int timeBetweenTicks;
        public static int TimeBetweenTicks
        {
            get
            {
                return timeBetweenTicks;
            }
        }
        public static bool DoExit;

        protected void init(Microsoft.Xna.Framework.Content.ContentManager contentRef)
        {
            CultureInf = CultureInfo.InvariantCulture;

            content = contentRef;
            graphics = new GraphicsDeviceManager(this);
            content.RootDirectory = "Content";

            UtilRandom.initialize();

            Instance = this;

            DoExit = false;

            // Read once at init, so later changes to TargetElapsedTime are not seen here; the cast
            // truncates, e.g. the default 1/60 s (16.67 ms) gives 16.
            timeBetweenTicks = (int)TargetElapsedTime.TotalMilliseconds;

            // Set to Windows7 whatever system actually runs the game.
            currentPlatform = Platform.Windows7;
        }

        protected override void Update(GameTime gameTime)
        {
            if (DoExit)
            {
                Exit();
                // Returning skips base.Update, so game components do not update in the frame where
                // exit is requested.
                return;
            }

            CurrentGameTime = gameTime;

            base.Update(gameTime);
        }

        protected override void OnExiting(Object sender, ExitingEventArgs args)
        {
            base.OnExiting(sender, args);

            // Runs after the base handling and receives the time of the last completed Update, or
            // null if no Update has run yet.
            Manager2D.onExit(CurrentGameTime);
        }
    }
}
