using Microsoft.Xna.Framework;

namespace TheLootCastle.lib.managers
{
    /// <summary>
    /// The game's options, serialized to settings.xml by Manager.loadOptions and Manager.saveOptions.
    /// </summary>
    public class OptionsImpl : LORDELOR.managers.Options
    {
        public bool Tutorial = true;
        public bool LoadOriginalSkills = true;

        /// <summary>
        /// The address the highscores are uploaded to.
        /// </summary>
        public string HighscoreUrl = "http://127.0.0.1:8080/";

        public override void onExit(GameTime gameTime)
        {
            base.onExit(gameTime);
            Manager.saveOptions();
        }
    }
}
