/*
 * Holds one static instance of each game manager and drives them all through the game's lifecycle.
 * createAll must run first: it sets up the options serializer, loads settings.xml and constructs
 * every manager. initAll then initializes the options and managers in a fixed order. update and
 * draw run once per frame, and update repeats the simulation managers two or four times while
 * fast-forward is active. loadOptions and saveOptions move options between settings.xml and
 * Manager2D.Opts.
 */
namespace TheLootCastle.lib.managers {

    //Own
    using LORDELOR.managers;

    //DotNet
    using Microsoft.Xna.Framework;
    using System.IO;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// Static-only holder: the private constructor prevents instances, and every manager field
    /// stays null until createAll assigns it.
    /// </summary>
    public class Manager {
        //Unique manager which are unique for every game
        public static InputManagerImpl InputManager;
        public static MapManagerImpl MapManager;
        public static PlayerManagerImpl PlayerManager;
        public static ScreenManagerImpl ScreenManager;
        public static SoundManagerImpl SoundManager;
        public static GameStateManagerImpl GameStateManager;
        public static DebugManagerImpl DebugManager;
        public static GuiManagerImpl GuiManager;
        public static DrawManagerImpl DrawManager;

        /// <summary>
        /// The cast throws InvalidCastException if Manager2D.Opts holds anything other than an
        /// OptionsImpl.
        /// </summary>
        public static OptionsImpl Opts {
            get {
                return (OptionsImpl) Manager2D.Opts;
            }
        }

        private Manager() {
        }

        /// <summary>
        /// Creates all managers
        /// </summary>
        public static void createAll() {
            // The serializer must be set before loadOptions, which returns default options
            // whenever Serializer is null.
            Manager2D.Serializer = new XmlSerializer(typeof(OptionsImpl));
            Manager2D.Opts = loadOptions();
            
            // Construction only; the managers are set up in initAll, so createAll must precede
            // initAll, update and draw.
            InputManager = new InputManagerImpl();
            MapManager = new MapManagerImpl();
            PlayerManager = new PlayerManagerImpl();
            ScreenManager = new ScreenManagerImpl();
            SoundManager = new SoundManagerImpl();
            GameStateManager = new GameStateManagerImpl();
            DebugManager = new DebugManagerImpl();
            GuiManager = new GuiManagerImpl();
            DrawManager = new DrawManagerImpl();
        }

        /// <summary>
        /// Returns a new default OptionsImpl when no serializer is set or settings.xml is missing
        /// from the working directory; otherwise the file's contents replace the defaults. DTD
        /// processing is prohibited, so a file containing a DTD makes the reader throw. Neither
        /// that nor a deserialization error is caught here.
        /// </summary>
        public static OptionsImpl loadOptions() {
            OptionsImpl options = new OptionsImpl();
            if(Manager2D.Serializer != null && File.Exists("settings.xml")) {
                using (StreamReader reader = new StreamReader("settings.xml"))
                using (XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit })) {
                    options = (OptionsImpl)Manager2D.Serializer.Deserialize(xmlReader);
                    xmlReader.Close();
                    reader.Close();
                }
            }
            return options;
        }

        /// <summary>
        /// Overwrites settings.xml in the working directory. A denied write only appends the
        /// exception message to the debug text; other I/O or serialization exceptions propagate.
        /// </summary>
        public static void saveOptions() {
            if (Manager2D.Serializer != null) {
                try {
                    StreamWriter writer = new StreamWriter("settings.xml");
                    Manager2D.Serializer.Serialize(writer, Opts);
                    writer.Close();
                }
                catch (System.UnauthorizedAccessException e) {
                    Manager2D.DebugManager.DebugText += e.Message;
                }
            }
        }

        /// <summary>
        /// Initialises all specific manager and some general manager in the general Manager class.
        /// </summary>
        /// <param name="gameRef">Game instance</param>
        public static void initAll(Game1 gameRef) {
            // Options are initialized first and applied last, after every manager.
            // registerGameDependentInputs reads ScreenManager and GuiManager, so both are
            // initialized before InputManager.
            Manager2D.Opts.initialize();
            DebugManager.initialize();
            ScreenManager.initialize();
            DrawManager.initialize(gameRef);
            GameStateManager.initialize();
            MapManager.initialize();
            PlayerManager.initialize();
            GuiManager.initialize();
            InputManager.initialize();
            SoundManager.initialize();
            Manager2D.Opts.applyOptions();

        }

        public static void update(GameTime gameTime) {
            // The pass count is 1 unless fast-forward is Fast (2) or Ultra (4), and every pass
            // receives the same gameTime. InputManager and GuiManager still update once per frame.
            // At Ultra, a click is therefore handled once while PlayerManager and MapManager each
            // advance four steps.
            int iteration = 1;
            switch(GameStateManager.FastForward) {
                case GameStateManagerImpl.FastForwardState.Fast: iteration = 2; break;
                case GameStateManagerImpl.FastForwardState.Ultra: iteration = 4; break;
            }

            for(int i = 0; i < iteration; i++) {
                DrawManager.update(gameTime);
                ScreenManager.update(gameTime);
                GameStateManager.update(gameTime);
            }
            InputManager.update(gameTime);
            for (int i = 0; i < iteration; i++) {
                PlayerManager.update(gameTime);
                MapManager.update(gameTime);
            }
            GuiManager.update(gameTime);
            for (int i = 0; i < iteration; i++) {
                SoundManager.update(gameTime);
                Manager.DebugManager.update(gameTime);
            }
            
        }
        public static void draw(GameTime gameTime) {
            PlayerManager.draw(gameTime);
            MapManager.draw(gameTime);
            GuiManager.draw(gameTime);
            DebugManager.draw(gameTime);
            ScreenManager.draw(gameTime);
            DrawManager.draw(gameTime);
        }
    }
}
