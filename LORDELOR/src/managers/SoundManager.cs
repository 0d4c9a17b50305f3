/*
 * Holds every sound in an array indexed by its identifier and routes play, stop, pause, resume and
 * volume calls to it by that index. Music and effects have separate volumes. The public setters
 * write the options and, unless muted, apply the level to every sound of that kind, while muting
 * sets those sounds to 0 and remembers the level to restore. A derived class supplies the sounds
 * through initializeStandards, which must run before update or any per-sound call, since the array
 * is unset until then.
 */
using Microsoft.Xna.Framework;

using LORDELOR.managers.sound;

namespace LORDELOR.managers
{
	public class SoundManager
	{
		//Sound-Instances
		protected Sound[] sounds;


        //Mute-Variables
        private bool _muteMusic;

        private float musicVolume;
        private float oldMusicVolume;

        private bool _muteSoundEffects;

        private float soundEffectVolume;
        private float oldSoundEffectVolume;



        public bool MuteMusic { 
            get  { return _muteMusic; }
            set
            {
                _muteMusic = value;

                if (value)
                {
                    // Stores the current level before silencing. musicVolume itself is not
                    // changed, so muting twice still remembers the real level.
                    oldMusicVolume = musicVolume;
                    setVolumeOfMusicDirectly(0);
                }
                else
                {
                    setVolumeOfMusicDirectly(oldMusicVolume);
                }

            }
        }

        public bool MuteSoundEffects { 
            get { return _muteSoundEffects; }
            set 
            { 
                _muteSoundEffects = value;

                if (value)
                {
                    oldSoundEffectVolume = soundEffectVolume;
                    setVolumeOfSoundEffectsDirectly(0);
                }
                else
                {
                    setVolumeOfSoundEffectsDirectly(oldSoundEffectVolume);
                }
            
            }
        }



		public SoundManager()
		{
            _muteMusic = false;
            _muteSoundEffects = false;

            // Starting volumes come from the saved options but are not applied to any sound here.
            musicVolume = Manager2D.Opts.VolumeMusic;
            oldMusicVolume = musicVolume;
            soundEffectVolume = Manager2D.Opts.VolumeSound;
            oldSoundEffectVolume = soundEffectVolume;
		}




        public virtual void initialize()
        {

        }

        protected void initializeStandards(Sound[] sounds)
        {
            // The array has one slot per sound, and each sound goes to its Identifier, so
            // identifiers must be distinct and lie in 0 to Length-1. A duplicate overwrites an
            // earlier sound and leaves a slot null, and an out-of-range identifier throws
            // IndexOutOfRangeException.
            this.sounds = new Sound[sounds.Length];
            foreach (Sound sound in sounds)
            {
                this.sounds[sound.Identifier] = sound;
            }
        }



        public virtual void update(GameTime gameTime)
        {
            foreach (Sound sound in sounds)
            {
                sound.update(gameTime);
            }
        }





        public void play(object id)
        {
            // The id is unboxed to int, so it must hold a boxed int or an enum whose underlying
            // type is int; anything else throws InvalidCastException.
            sounds[(int)id].play();
        }

        public void play(object id, Sound.InstanceType instanceType)
        {
            sounds[(int)id].play(instanceType);
        }

        public void stop(object id)
        {
            sounds[(int)id].stop();
        }

        public bool isPlaying(object id)
        {
            return sounds[(int)id].IsPlaying;
        }

        public void pause(object id)
        {
            sounds[(int)id].pause();
        }

        public void resume(object id)
        {
            sounds[(int)id].resume();
        }

        public void setVolume(object id, float volume)
        {
            sounds[(int)id].setVolume(volume);;
        }

        public void setVolumeOfMusic(float volume)
        {
            Manager2D.Opts.VolumeMusic = volume;

            if (!MuteMusic)
            {
                musicVolume = volume;
                setVolumeOfMusicDirectly(volume);
            }
            else
            {
                // While muted only the stored levels change, so the new volume takes effect when
                // MuteMusic is set back to false. Effects behave the same way below.
                musicVolume = volume;
                oldMusicVolume = volume;
            }
        }

        /// <summary>
        /// Skips the options and stored levels and applies the value to every sound flagged
        /// IsMusic. The effects version below covers all the others.
        /// </summary>
        protected void setVolumeOfMusicDirectly(float volume)
        {
            foreach (Sound sound in sounds)
            {
                if (sound.IsMusic)
                {
                    sound.setVolume(volume);
                }
            }
        }
        
        public void setVolumeOfSoundEffects(float volume)
        {
            Manager2D.Opts.VolumeSound = volume;

            if (!MuteSoundEffects)
            {
                soundEffectVolume = volume;
                setVolumeOfSoundEffectsDirectly(volume);
            }
            else
            {
                soundEffectVolume = volume;
                oldSoundEffectVolume = volume;
            }
        }

        protected void setVolumeOfSoundEffectsDirectly(float volume)
        {
            foreach (Sound sound in sounds)
            {
                if (!sound.IsMusic)
                {
                    sound.setVolume(volume);
                }
            }
        }





        public virtual void onExit(GameTime gameTime)
        {
            
        }
	}
}
