/*
 * Collects the game's debug switches, a debug text string, a 1000 by 1000 white texture with a
 * yellow debug color, an HTML log and a frames-per-second counter. initialize must run before
 * anything else, because it builds the texture and the logger that printLineToLog and saveLog call
 * into. draw counts frames and update converts elapsed game time into whole seconds, so both must
 * run each frame for Fps to mean frames drawn per second. draw writes the debug text and the fps
 * line through Manager2D.DrawManager on its debug layer, each only when its switch is set.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.managers.debug;

namespace LORDELOR.managers
{
    public class DebugManager
    {
        #region properties

        public bool ShowCollisionInformation;
        public bool ShowDebugText;
        public bool ShowCameraCoordinates;
        public bool ShowFps;
        public bool WriteLogToFile;

        public string DebugText;
        public Texture2D DebugTexture;
        public Color DebugColor;

        public SpriteFont NormalFont
        {
            get
            {
                return Manager2D.DrawManager.Fonts.StandardFont;
            }
        }

        public Logger logger;

        /// <summary>
        /// Static, so every DebugManager shares one value; initialize sets it to 1 and only the
        /// read-only DebugZ exposes it.
        /// </summary>
        private static float debugZ;

        public static float DebugZ
        {
            get
            {
                return debugZ;
            }
        }

        private int fps;

        public int Fps
        {
            get
            {
                return fps;
            }
        }

        /// <summary>
        /// Whole milliseconds gathered since the last Fps value was published; a second is complete
        /// when it reaches 1000.
        /// </summary>
        private int fpsSecondCounter;
        /// <summary>
        /// Frames drawn since the last publish; draw raises it and update copies it into fps and
        /// resets it.
        /// </summary>
        private int frameCounter;
        /// <summary>
        /// Fraction of a millisecond not yet added to fpsSecondCounter, kept so fractional frame
        /// times are not lost.
        /// </summary>
        private double fpsMillisecondRemainder;

        #endregion properties

        #region constructor

        public DebugManager()
        {

        }

        #endregion constructor

        #region initialize

        public virtual void initialize()
        {
            ShowCollisionInformation = false;
            ShowDebugText = false;
            ShowFps = false;
            WriteLogToFile = false;

            DebugText = "";

            // Every pixel is set to white in the loop below.
            DebugTexture = new Texture2D(Game2D.graphics.GraphicsDevice, 1000, 1000);
            Color[] colorifiedTexture = new Color[DebugTexture.Width * DebugTexture.Height];
            for (int i = 0; i < colorifiedTexture.Length; ++i)
                colorifiedTexture[i] = Color.White;
            DebugTexture.SetData(colorifiedTexture);

            DebugColor = Color.Yellow;

            debugZ = 1;

            fps = 0;
            fpsSecondCounter = 0;
            frameCounter = 0;

            // Runs last in initialize; until it runs logger is null and printLineToLog or saveLog
            // would throw a NullReferenceException.
            initLogger();
        }

        #endregion initialize

        private void initLogger()
        {
            logger = new Logger("log.html", "", true);
        }

        public void printLineToLog(Logger.Level level, string line)
        {
            logger.addLineToLog(level, line);
        }

        public void saveLog()
        {
            logger.save();
        }

        #region update

        public virtual void update(GameTime gameTime)
        {
            // Only whole milliseconds go into the second counter and the fraction carries over: a
            // 16.6667 ms frame adds 16 and keeps 0.6667, and the next such frame brings the total
            // to 17.3334, so it adds 17 and keeps 0.3334.
            fpsMillisecondRemainder += gameTime.ElapsedGameTime.TotalMilliseconds;
            int wholeMilliseconds = (int)fpsMillisecondRemainder;
            fpsMillisecondRemainder -= wholeMilliseconds;
            fpsSecondCounter += wholeMilliseconds;

            // A loop rather than an if, so a single update worth 2500 ms passes twice and leaves
            // 500 ms counted; the second pass publishes 0 because the first pass reset
            // frameCounter.
            while (fpsSecondCounter >= 1000)
            {
                fpsSecondCounter -= 1000;
                fps = frameCounter;
                frameCounter = 0;
            }
        }

        #endregion update

        #region draw

        public virtual void draw(GameTime gameTime)
        {
            // Counted here rather than in update, so Fps reports frames drawn, not updates run.
            ++frameCounter;

            if (ShowDebugText)
            {
                Manager2D.DrawManager.drawText(Manager2D.DrawManager.Fonts.StandardFont, DebugText, new Vector2(20, 20), Color.White, Manager2D.DrawManager.DebugLayer);
            }

            if (ShowFps)
            {
                // Drawn 20 pixels below the debug text, so both can show at once without
                // overlapping.
                Manager2D.DrawManager.drawText(Manager2D.DrawManager.Fonts.StandardFont, "fps: " + fps, new Vector2(20, 40), Color.White, Manager2D.DrawManager.DebugLayer);
            }
        }

        #endregion draw

        public virtual void onExit(GameTime gameTime)
        {

        }
    }
}
