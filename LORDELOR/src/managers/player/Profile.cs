/*
 * Holds a player's name with a default to fall back on, plus overridable hooks that ProfileManager
 * calls after loading, each frame and before saving, and on an invalid name.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using LORDELOR;
using LORDELOR.common;

namespace LORDELOR.managers.player
{
    public class Profile
    {
        /// <summary>
        /// Upper bound on name length, read by ProfileManager.nameIsValid and shared by all
        /// profiles.
        /// </summary>
        static public int MaxNameSize;

        public string Name;

        protected string defaultName;

        public Profile(string defaultName)
        {
            this.defaultName = defaultName;
            this.Name = defaultName;
        }

        public virtual void afterLoading()
        {
        }

        public virtual void update(GameTime gameTime)
        {
        }

        public virtual void beforeSaving()
        {
        }

        /// <summary>
        /// Restores only the name; a subclass override can reset its own fields as well.
        /// </summary>
        public virtual void reset()
        {
            Name = defaultName;
        }
    }
}
