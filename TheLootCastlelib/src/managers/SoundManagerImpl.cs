/*
 * Registers every music track and sound effect under an integer id taken from SoundNames, and
 * keeps background music going. initialize loads all assets at once through the game's content
 * manager, so every clip is loaded before the first play call. update runs each frame: it lets the
 * base class update first, then starts the ambient track when no music is playing in the main menu
 * or during play.
 */
using LORDELOR;
using LORDELOR.managers;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using LORDELOR.managers.sound;

namespace TheLootCastle.lib.managers
{
    public class SoundManagerImpl : SoundManager
    {
        public SoundManagerImpl()
        {
            
        }

        /// <summary>
        /// The int values of these names are the sound ids. Inserting a name shifts the id of every
        /// name after it. A name with no matching Sound in initialize has nothing loaded under its
        /// id.
        /// </summary>
        public enum SoundNames
        {
            Intro,
            Ambient,
            DieKnight,
            DieKnight2,
            DieKnight3,
            DieSkeleton,
            DieSkeleton2,
            Resurrect,
            BlockSkeleton,
            BlockKnight,
            HitSuccess,
            HitSuccess2,
            HitSuccessCrit,
            HitSuccessCrit2,
            Missed,
            GenerateSkill,
            Rank,
            LevelUp,
            NewWave,
            SocketItem,
            Click,
            MouseHover,
            PauseOff,
            PauseOn
        };

        public override void initialize()
        {
            base.initialize();

            // Ids come from the enum casts, not from the position in this array: Click is third
            // here, but its id is 20. Only the two tracks from the music folder get the extra true
            // argument. ContentManager.Load throws if an asset is missing, so one bad path stops
            // initialization.
            base.initializeStandards(new Sound[] { 
                new Sound((int)SoundNames.Intro, true, Game2D.content.Load<SoundEffect>("music/intro")),
                new Sound((int)SoundNames.Ambient, true, Game2D.content.Load<SoundEffect>("music/ambient")),
                new Sound((int)SoundNames.Click, Game2D.content.Load<SoundEffect>("sounds/click")),
                new Sound((int)SoundNames.DieKnight, Game2D.content.Load<SoundEffect>("sounds/dieknight")),
                new Sound((int)SoundNames.DieKnight2, Game2D.content.Load<SoundEffect>("sounds/dieknight2")),
                new Sound((int)SoundNames.DieKnight3, Game2D.content.Load<SoundEffect>("sounds/dieknight3")),
                new Sound((int)SoundNames.DieSkeleton, Game2D.content.Load<SoundEffect>("sounds/dieskelly")),
                new Sound((int)SoundNames.DieSkeleton2, Game2D.content.Load<SoundEffect>("sounds/dieskelly2")),
                new Sound((int)SoundNames.GenerateSkill, Game2D.content.Load<SoundEffect>("sounds/generateskills")),
                new Sound((int)SoundNames.BlockSkeleton, Game2D.content.Load<SoundEffect>("sounds/blockskelly")),
                new Sound((int)SoundNames.BlockKnight, Game2D.content.Load<SoundEffect>("sounds/blockknight")),
                new Sound((int)SoundNames.HitSuccess, Game2D.content.Load<SoundEffect>("sounds/hitsuccess")),
                new Sound((int)SoundNames.HitSuccess2, Game2D.content.Load<SoundEffect>("sounds/hitsuccess2")),
                new Sound((int)SoundNames.HitSuccessCrit, Game2D.content.Load<SoundEffect>("sounds/hitsuccesscrit")),
                new Sound((int)SoundNames.HitSuccessCrit2, Game2D.content.Load<SoundEffect>("sounds/hitsuccesscrit2")),
                new Sound((int)SoundNames.Missed, Game2D.content.Load<SoundEffect>("sounds/missed")),
                new Sound((int)SoundNames.Resurrect, Game2D.content.Load<SoundEffect>("sounds/resurrect")),
                new Sound((int)SoundNames.Rank, Game2D.content.Load<SoundEffect>("sounds/investskillpoint")),

                new Sound((int)SoundNames.NewWave, Game2D.content.Load<SoundEffect>("sounds/newwave")),
                new Sound((int)SoundNames.LevelUp, Game2D.content.Load<SoundEffect>("sounds/levelup")),

                new Sound((int)SoundNames.SocketItem, Game2D.content.Load<SoundEffect>("sounds/socketitem")),
                new Sound((int)SoundNames.MouseHover, Game2D.content.Load<SoundEffect>("sounds/mousehover")),
  
                new Sound((int)SoundNames.PauseOff, Game2D.content.Load<SoundEffect>("sounds/pauseoff")),
                new Sound((int)SoundNames.PauseOn, Game2D.content.Load<SoundEffect>("sounds/pauseon"))
             });
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            //background music
            if (!sounds[(int)SoundNames.Intro].IsPlaying && !sounds[(int)SoundNames.Ambient].IsPlaying  )
            {
                // Music is started only when both the intro and ambient tracks are silent, so a
                // playing intro is never cut off and the ambient track is not restarted while it
                // runs. Only the main menu and Playing states qualify; in any other state the
                // silence lasts until one of them is entered.
                if (Manager.GameStateManager.CurrentProgramState == GameStateManagerImpl.ProgramState.MainMenu || Manager.GameStateManager.CurrentProgramState == GameStateManagerImpl.ProgramState.Playing)
                {
                    // Intro is never started here, so after any music stops it is the ambient
                    // track that returns. The check repeats every frame.
                    this.play(SoundNames.Ambient);
                }
            }
        }
    }
}
