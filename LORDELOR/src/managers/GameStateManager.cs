using System.Linq.Expressions;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LORDELOR.managers
{
    public class GameStateManager
    {

        public GameStateManager()
        {
        }

        /// <summary>
        /// initialize stuff
        /// </summary>
        public virtual void initialize()
        {

        }

        /// <summary>
        /// update stuff
        /// </summary>
        /// <param name="gameTime">remaining ticks and TotalGameTime</param>
        public virtual void update(GameTime gameTime)
        {
        }

        public virtual void draw(GameTime gameTime)
        {
            
        }

        /// <summary>
        /// called on shutting down the game
        /// </summary>
        /// <param name="gameTime">remaining ticks and TotalGameTime</param>
        public virtual void onExit(GameTime gameTime)
        {

        }
    }
}
