/*
 * Holds user settings with their defaults and pushes the audio ones into the shared sound manager;
 * initialize and onExit are empty virtual hooks that subclasses can override.
 */
using Microsoft.Xna.Framework;

namespace LORDELOR.managers
{
    public class Options
    {
        public bool SkipSplashScreen;
        public bool MuteMusic;
        public bool MuteSoundEffects;
        public bool FullScreen;

        public bool AskCheckForUpdates = true;
        public bool CheckForUpdates = true;
        public bool Shaders = true;

        public float VolumeMusic = 0.4f;
        public float VolumeSound = 1.0f;
        public float ResolutionX = 768;
        public float ResolutionY = 768;


        public Options() {
        }   

        public virtual void initialize() {}

        /// <summary>
        /// Only the volume and mute settings reach Manager2D.SoundManager here; FullScreen, Shaders
        /// and the resolution are not applied by this method.
        /// </summary>
        public virtual void applyOptions() {

            Manager2D.SoundManager.setVolumeOfMusic(VolumeMusic);
            Manager2D.SoundManager.setVolumeOfSoundEffects(VolumeSound);
            Manager2D.SoundManager.MuteMusic = MuteMusic;
            Manager2D.SoundManager.MuteSoundEffects = MuteSoundEffects;
        }

        public virtual void onExit(GameTime gameTime) {
        }
    }
}
