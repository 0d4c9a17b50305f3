/*
 * Static hub that holds every manager so any code can reach them through Manager2D, with a private
 * constructor blocking instances. intialize stores nine managers; Opts and Serializer are assigned
 * elsewhere. Game2D.OnExiting calls onExit, which shuts the managers down in a fixed order and
 * Opts last, so every one of the ten references used there must be set by then.
 */
using Microsoft.Xna.Framework;
using LORDELOR.common;
using LORDELOR.agent.logical;
using System.Xml.Serialization;

namespace LORDELOR.managers
{
    //static management object
    public class Manager2D
    {
        public static InputManager InputManager;
        public static MapManager MapManager;
        public static PlayerManager PlayerManager;
        public static ScreenManager ScreenManager;
        public static SoundManager SoundManager;
        public static GameStateManager GameStateManager;
        public static DebugManager DebugManager;
        public static GuiManager GuiManager;
        public static DrawManager DrawManager;
        public static Options Opts;

        public static XmlSerializer Serializer;

        //constructor
        private Manager2D() { }

        public static void intialize(InputManager inputMan, MapManager mapMan, PlayerManager playerMan, ScreenManager screenMan, SoundManager musicMan, GameStateManager gameStateMan, DebugManager debugMan, GuiManager guiMan, DrawManager drawMan)
        {
            Manager2D.InputManager = inputMan;
            Manager2D.MapManager = mapMan;
            Manager2D.PlayerManager = playerMan;
            Manager2D.ScreenManager = screenMan;
            Manager2D.SoundManager = musicMan;
            Manager2D.GameStateManager = gameStateMan;
            Manager2D.DebugManager = debugMan;
            Manager2D.GuiManager = guiMan;
            Manager2D.DrawManager = drawMan;
        }

        public static void onExit(GameTime gameTime)
        {
            // Draw, screen and sound managers stop before input, GUI, player, map, game state and
            // debug managers, in exactly this sequence; a null reference stops the remaining
            // calls.
            DrawManager.onExit(gameTime);
            ScreenManager.onExit(gameTime);
            SoundManager.onExit(gameTime);
            InputManager.onExit(gameTime);
            GuiManager.onExit(gameTime);
            PlayerManager.onExit(gameTime);
            MapManager.onExit(gameTime);
            GameStateManager.onExit(gameTime);
            DebugManager.onExit(gameTime);

            Opts.onExit(gameTime);
        }
    }
}
