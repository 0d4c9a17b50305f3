using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using System.Collections.Generic;
using System.Linq;

namespace LORDELOR.managers.sound {
    /// <summary>
    /// Sound handling class
    /// </summary>
    public class Sound
    {
        /// <summary>
        /// The identifier to lookup in the Soundmanager
        /// </summary>
        private int identifier;

        /// <summary>
        /// This sound is played as background music,
        /// as such it will be prioritised to mute/volume/pause
        /// any other sound
        /// </summary>
        private bool isMusic;

        public int Identifier {
            get { return identifier; }
        }

        public bool IsMusic {
            get { return isMusic;}
        }

        /// <summary>
        /// Returns the current duration of the sound object in milliseconds
        /// </summary>
        public float Duration {
            get { return (float)soundEffect.Duration.TotalMilliseconds; }
        }

        public bool IsPlaying {
            get { return instances.Count > 0; }
        }

        /// <summary>
        /// The instancing mode of the sound object
        /// </summary>
        private InstanceType instanceType;

        public enum InstanceType : int
        {
            SingleProtected = 0,
            SingleInterupting = 1,
            Multiple = 2
        }

        /// <summary>
        /// The base SoundEffect the player was created from
        /// </summary>
        private SoundEffect soundEffect;

        /// <summary>
        /// The base volume of the sound object
        /// Count: 0..1 (off to loud)
        /// 1 equals the Soundeffect's default volume
        /// </summary>
        private float volume;

        /// <summary>
        /// A list contianing the played instances,
        /// used by the update function to keep track of the sound control status
        /// </summary>
        private List<InstanceWrapper> instances;

        /// <summary>
        /// A wrapper class for initializing a new SoundEffect instance
        /// </summary>
        public class InstanceWrapper
        {

            private bool active;

            public SoundEffectInstance Instance;

            public int Remaining;



            /// <summary>
            /// If the Instance still runs, the object is still active.
            /// Once it is inactive, the object might be culled.
            /// </summary>
            public bool Active
            {
                get { return active; }
            }

            /// <summary>
            /// Initializes the wrapper
            /// </summary>
            /// <param name="instance">The SoundEffectInstance to handle</param>
            public InstanceWrapper(SoundEffectInstance instance, int duration)
            {
                active = true;
                Instance = instance;
                Remaining = duration;
            }


            /// <summary>
            /// Counting down the soundeffect lifetime and determine the active value
            /// </summary>
            /// <param name="gameTime">The gametime</param>
            public void update(GameTime gameTime)
            {

                if (Remaining > 0)
                {
                    if (Instance.State != SoundState.Paused)
                        Remaining -= (int)(gameTime.ElapsedGameTime.TotalMilliseconds); 
                }
                else active = Instance.IsLooped;
            }
        }


        /*
         * ########################### MAIN CLASS FUNCTIONS  ####################
         */

        /// <summary>
        /// Initializes a new Sound Effect handling element!
        /// </summary>
        /// <param name="id">A number through which the sound is qequestable by the SoundManager</param>
        /// <param name="soundEffect">The sound effect to play</param>
        public Sound(int id, SoundEffect soundEffect)
        {
            init(id, false, soundEffect, InstanceType.Multiple);
        }

        /// <summary>
        /// Initializes a new SoundEffect handling element with a given InstanceType
        /// </summary>
        /// <param name="id">A number through which the sound is qequestable by the SoundManager</param>
        /// <param name="soundEffect">The sound effect to play</param>
        /// <param name="instanceType">The way the sound instancing works</param>
        public Sound(int id, SoundEffect soundEffect, InstanceType instanceType)
        {
            init(id, false, soundEffect, instanceType);
        }

        /// <summary>
        /// Initializes a new Sound Effect handling element!
        /// </summary>
        /// <param name="id">A number through which the sound is qequestable by the SoundManager</param>
        /// <param name="isMusic">Uesed to determine the group of sound, to volume/mute it in one go</param>
        /// <param name="soundEffect">The sound effect to play</param>
        public Sound(int id, bool isMusic, SoundEffect soundEffect)
        {
            init(id, isMusic, soundEffect, InstanceType.Multiple);
        }

        /// <summary>
        /// Initializes a new SoundEffect handling element with a given InstanceType
        /// </summary>
        /// <param name="id">A number through which the sound is qequestable by the SoundManager</param>
        /// <param name="isMusic">Uesed to determine the group of sound, to volume/mute it in one go</param>
        /// <param name="soundEffect">The sound effect to play</param>
        /// <param name="instanceType">The way the sound instancing works</param>
        public Sound(int id, bool isMusic, SoundEffect soundEffect, InstanceType instanceType)
        {
            init(id, isMusic, soundEffect, instanceType);
        }

        /// <summary>
        /// Constructors inits
        /// </summary>
        /// <param name="id"></param>
        /// <param name="isMusic"></param>
        /// <param name="soundEffect"></param>
        /// <param name="instanceType"></param>
        private void init(int id, bool isMusic, SoundEffect soundEffect, InstanceType instanceType)
        {
            this.volume = 1f;
            this.identifier = id;
            this.isMusic = isMusic;
            this.soundEffect = soundEffect;
            this.instanceType = instanceType;
            this.instances = new List<InstanceWrapper>();
        }


        /// <summary>
        /// Managing the active states
        /// </summary>
        /// <param name="gameTime">The gametime, used for the calculations</param>
        public void update(GameTime gameTime)
        {
            for (int i = instances.Count - 1; i >= 0; i--)  
            {  
                instances.ElementAt(i).update(gameTime);
                if (!instances.ElementAt(i).Active) { 
                    instances.ElementAt(i).Instance.Dispose();
                    instances.RemoveAt(i);  
                }     
            }  

        }



        /// <summary>
        /// Playing function
        /// </summary>
        public void play()
        {
            this.play(false);
        }

        /// <summary>
        /// Playing function
        /// </summary>
        /// <param name="looped">Determines wether the Soundeffectinstance is looped or not</param>
        public void play(bool looped)
        {
            this.play(instanceType, looped);
        }

        /// <summary>
        /// Playing function
        /// Allows to overwrite the object itnernal instanceType
        /// </summary>
        /// <param name="instanceType">the instancingtype of the soundeffectplayback</param>
        public void play(InstanceType instanceType)
        {
            this.play(instanceType, false);
        }

        /// <summary>
        /// Playing function
        /// Allows to overwrite the object itnernal instanceType
        /// </summary>
        /// <param name="instancingtype">the instancingtype of the soundeffectplayback</param>
        /// <param name="looping">the wish of the object wether that to be looped or not</param>
        public void play(InstanceType instanceType, bool looped)
        {
            switch (instanceType)
            {
                case InstanceType.SingleProtected:
                    if (!this.IsPlaying)
                    {
                        this.addInstance(looped);
                    }
                    break;
                case InstanceType.SingleInterupting:
                    this.clearInstances();
                    this.addInstance(looped);
                    break;
                case InstanceType.Multiple:
                    this.addInstance(looped);
                    break;
                default:
                    break;
            }
            
        }


        public void stop() {
            foreach (InstanceWrapper item in this.instances) {
                item.Instance.Stop();
            }
            this.clearInstances();
        }

        public void pause() {
            foreach (InstanceWrapper item in this.instances) {
                item.Instance.Pause();
            }
        }

        public void resume() {
            foreach (InstanceWrapper item in this.instances) {
                item.Instance.Resume();
            }
        }

        public void setVolume(float volume) {
            this.volume = volume;
            foreach (InstanceWrapper item in this.instances) {
                item.Instance.Volume = volume;
            }
        }


        private void addInstance(bool looped) {
            this.instances.Add(new InstanceWrapper(this.soundEffect.CreateInstance(), (int)(this.soundEffect.Duration.TotalMilliseconds)));
            this.instances.Last().Instance.IsLooped = looped;
            this.instances.Last().Instance.Volume = this.volume;
            this.instances.Last().Instance.Play();
        }

        private void clearInstances() { 
            foreach (InstanceWrapper item in this.instances) {
                item.Instance.Dispose();
            }
            this.instances.Clear();
        }


        /// <summary>
        /// Returns a new fresh clone of the actual sound object.
        /// </summary>
        /// <returns>The new object</returns>
        public Sound clone () {
            return new Sound(this.Identifier, this.IsMusic, this.soundEffect, this.instanceType);
        }
    
    }
}
