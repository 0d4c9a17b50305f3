using System;
using Microsoft.Xna.Framework;
using LORDELOR;
using TheLootCastle.lib.managers.game;
using TheLootCastle.lib.managers.game.skillsystem;

namespace TheLootCastle.lib.managers
{
    /// <summary>
    /// This component runs the program states, the game sessions, pause, speed and the game menu.
    /// </summary>
    public class GameStateManagerImpl : LORDELOR.managers.GameStateManager
    {
        /// <summary>
        /// The states of the program: the intro, the title screen and a game session.
        /// </summary>
        public enum ProgramState { Intro, MainMenu, Playing }

        /// <summary>
        /// The game speeds (1, 2 and 4 update passes per frame).
        /// </summary>
        public enum FastForwardState { Normal, Fast, Ultra }

        public ProgramState CurrentProgramState = ProgramState.Intro;
        public FastForwardState FastForward = FastForwardState.Normal;

        public GameParameters GameParams;
        public QuestManager Quests;
        public ContentPackManager ContentPacks;
        public SkillGenerator SkillGen;
        public GameState CurrentGameState;

        public bool Paused;
        /// <summary>
        /// True while the game menu is shown or still fading out.
        /// </summary>
        public bool GameMenuActive;
        /// <summary>
        /// True from the start of a session until the game is unpaused the first time.
        /// </summary>
        public bool GameStarts;

        /// <summary>
        /// The flag the quest window sets when a cheat gets activated.
        /// </summary>
        public bool CheatsActive
        {
            get { return Manager.GuiManager.Quests.CheatsActive; }
        }

        /// <summary>
        /// Builds the game parts here, not in the constructor: their constructors read Manager.GameStateManager.
        /// </summary>
        public override void initialize()
        {
            base.initialize();

            GameParams = new GameParameters();
            Quests = new QuestManager();
            ContentPacks = new ContentPackManager();
            SkillGen = new SkillGenerator();
            CurrentGameState = new GameState();
        }

        public override void update(GameTime gameTime)
        {
            if (CurrentProgramState == ProgramState.Playing && !Paused)
            {
                CurrentGameState.update(gameTime);
            }
        }

        /// <summary>
        /// Called every frame of the transition from the intro, acts once.
        /// </summary>
        public void notifyIntroEnd()
        {
            if (CurrentProgramState == ProgramState.Intro)
            {
                CurrentProgramState = ProgramState.MainMenu;
                Manager.SoundManager.stop(SoundManagerImpl.SoundNames.Intro);
            }
        }

        /// <summary>
        /// Starts a new game session from the title screen.
        /// </summary>
        public void startGameSession()
        {
            GameParams.applyParameters(true);
            Manager.MapManager.reset();
            Manager.MapManager.notifySessionStart(Game2D.CurrentGameTime);
            Manager.GuiManager.resetGui();
            Quests.reset();

            Paused = GameParams.PausedAtStart;
            FastForward = FastForwardState.Normal;
            GameStarts = true;
            CurrentProgramState = ProgramState.Playing;
            Manager.DrawManager.setEmitterPause();
        }

        /// <summary>
        /// Ends the game session and returns to the title screen at once, so it acts once during its transition.
        /// </summary>
        /// <param name="gameTime">Actual game time.</param>
        public void endGameSession(GameTime gameTime)
        {
            CurrentProgramState = ProgramState.MainMenu;
            GameMenuActive = false;
            Paused = false;
            FastForward = FastForwardState.Normal;
            Manager.GuiManager.Quests.CheatsActive = Array.IndexOf(Manager.GuiManager.Quests.Activated, true) >= 0;
            Manager.DrawManager.setEmitterPause();

            Manager.MapManager.reset();
            Manager.PlayerManager.Profiles.saveProfile();
        }

        public void switchPauseGame()
        {
            switchPauseGame(!Paused);
        }

        public void switchPauseGame(bool pause)
        {
            Paused = pause;
            Manager.DrawManager.setEmitterPause();
            if (Paused)
            {
                Manager.SoundManager.play(SoundManagerImpl.SoundNames.PauseOn);
            }
            else
            {
                Manager.SoundManager.play(SoundManagerImpl.SoundNames.PauseOff);
                Manager.GuiManager.Tutorial.notifyUnpause();
                GameStarts = false;
            }
        }

        public void showGameMenu()
        {
            GameMenuActive = true;
            Manager.GuiManager.GameMenu.show();
            Manager.GuiManager.GameMenu.showEffects(0, true);
        }

        /// <summary>
        /// Fades the game menu out; hideGameMenu is called when the fade ends.
        /// </summary>
        /// <param name="hideDialog">If true, the current dialog is hidden too.</param>
        public void startHidingGameMenu(bool hideDialog)
        {
            if (hideDialog)
            {
                Manager.GuiManager.hideDialog();
            }
            Manager.GuiManager.GameMenu.showEffects(1, true);
        }

        public void hideGameMenu()
        {
            GameMenuActive = false;
        }

        /// <summary>
        /// Stops the map and asks about the highscore upload, which is not offered with active cheats or custom content.
        /// </summary>
        public void notifyKingDeath()
        {
            switchPauseGame(true);
            if (CheatsActive || ContentPacks.CustomContent)
            {
                Manager.GuiManager.showDialog((int)GuiManagerImpl.DialogLabels.KingDeathNoHighscore, "The skeleton king is dead! The upload of highscores is not available with active cheats or custom content!", new string[] { "Exit" });
            }
            else
            {
                Manager.GuiManager.showDialog((int)GuiManagerImpl.DialogLabels.KingDeath, "The skeleton king is dead! Do you want to upload your highscore (to the web)? This can take some seconds!", new string[] { "Yes", "No" });
            }
        }
    }
}
