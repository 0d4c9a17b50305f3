/*
 * Base effect attached to a Visual: initialize stores the holder, update and draw do nothing here,
 * and show records whether the effect is on.
 */
using Microsoft.Xna.Framework;

namespace LORDELOR.agent.visual
{
    public class VisualEffect
    {
        protected Visual holder;
        private bool show;

        public bool Show { get { return show; } }

        /// <summary>
        /// This effect will not show its effectual action unless called with .showEffect()
        /// </summary>
        public VisualEffect()
        {
            show = false;
        }

        public virtual void initialize(Visual holder)
        {
            this.holder = holder;
        }
        public virtual void update(GameTime gameTime) { }
        public virtual void draw(GameTime gameTime) { }

        public virtual void showEffect() 
        { 
            // Hiding first resets the effect, so showing it again restarts it from the beginning.
            hideEffect();
            show = true;
        }
        public virtual void hideEffect() { reset(); }
        public virtual void reset() { show = false; }

        public virtual VisualEffect clone()
        {
            // The copy shares the holder reference and starts hidden.
            VisualEffect result = new VisualEffect();
            result.holder = this.holder;
            return result;
        }

    }
}
