using Microsoft.Xna.Framework;
using LORDELOR.managers.player;
using TheLootCastle.lib.managers.player;

namespace TheLootCastle.lib.managers
{
    /// <summary>
    /// This component holds the player's profile and uploads the highscores.
    /// </summary>
    public class PlayerManagerImpl : LORDELOR.managers.PlayerManager
    {
        public ProfileManagerImpl Profiles;
        public HighscoreManager Highscores;

        /// <summary>
        /// Loads the profile (the quests exist by then).
        /// </summary>
        public override void initialize()
        {
            base.initialize();

            Profile.MaxNameSize = 16;
            Profiles = new ProfileManagerImpl();
            Profiles.loadProfile();

            Highscores = new HighscoreManager(Manager.Opts.HighscoreUrl);
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);
            Profiles.update(gameTime);
        }

        public override void onExit(GameTime gameTime)
        {
            base.onExit(gameTime);
            Profiles.saveProfile();
        }

        /// <summary>
        /// Uploads the profile name, the game version and the current game state's highscore data.
        /// </summary>
        public void initiateHighscoreSending()
        {
            Highscores.sendHighscore(Profiles.CurrentProfile.Name + HighscoreManager.DataSeparator + Game1.Version + HighscoreManager.DataSeparator
                + Manager.GameStateManager.CurrentGameState.getHighscoreData(HighscoreManager.DataSeparator));
        }
    }
}
