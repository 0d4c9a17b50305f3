/*
 * Wraps an XNA Effect so that a per-frame update call can push one float into a named shader
 * parameter. The base update does nothing. ShaderTimed writes its public Current field to
 * "current" and ShaderWeighted writes its weight to "weight", so a changed value reaches the
 * shader only when update next runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.common;

namespace LORDELOR.managers.draw
{
    public class Shader
    {
        protected Effect effect;
        public Effect Effect { get { return effect; } }
        
        //###########################################################################
        public Shader(Effect effect)
        {
            this.effect = effect;
        }
        //###########################################################################
        public virtual void update(GameTime gameTime) { }
    }
    public class ShaderTimed : Shader
    {
        public float Current;

        public ShaderTimed(Effect effect) : base(effect)
        {
            Current = 0;
        }
        
        public override void update(GameTime gameTime)
        {
            base.update(gameTime);
            effect.Parameters["current"].SetValue(Current);
        }
    }
    public class ShaderWeighted : Shader
    {
        float weight;
        public float Weight
        {
            get { return weight; }
            // Every assignment through Weight passes through Util.forceFloat with bounds 0 and 1,
            // while the constructor stores startWeight as given.
            set { weight = Util.forceFloat(value, 0, 1); }
        }

        public ShaderWeighted(Effect effect,float startWeight) : base(effect)
        {
            weight = startWeight;
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);
            effect.Parameters["weight"].SetValue(weight);
        }
    }
}
