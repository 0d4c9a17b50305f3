using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.common;

namespace LORDELOR.managers.draw
{
    /// <summary>
    /// Shaderclass utilities for all shaders that are defined via a setter (foorexample a float value)
    /// </summary>
    public class ShaderIntensity : Shader
    {
        /// <summary>
        /// the 'intensity'
        /// </summary>
        private Interpolation intensity;

        /// <summary>
        /// is this interpolation cyclic?
        /// </summary>
        private bool cyclic;

        /// <summary>
        /// returns the intensity value
        /// </summary>
        public float Intensity { get { return intensity.Current; } }

        /// <summary>
        /// is this interpolation cyclic?
        /// </summary>
        public bool Cyclic { get { return cyclic; } }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="effect">the effect/shader to use</param>
        /// <param name="intensity">the intensity attribute</param>
        public ShaderIntensity(Effect effect, Interpolation intensity) : base(effect)
        {
            init(intensity, false);
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="effect">the effect/shader to use</param>
        /// <param name="intensity">the intensity attribute</param>
        public ShaderIntensity(Effect effect, Interpolation intensity, bool cyclic) : base(effect)
        {
            init(intensity, cyclic);
        }

        /// <summary>
        /// init all stuff
        /// </summary>
        /// <param name="intensity">the intensity</param>
        /// <param name="cyclic">is the interpolation cyclic</param>
        private void init(Interpolation intensity, bool cyclic)
        {
            this.intensity = intensity;
            this.cyclic = cyclic;
        }

        /// <summary>
        /// update!
        /// </summary>
        /// <param name="gameTime">game timing</param>
        public override void update(GameTime gameTime)
        {
            base.update(gameTime);
            intensity.update(gameTime);

            // set the parameter inside the shader file (requires to fit the parameterstructure!)
            effect.Parameters["weight"].SetValue(intensity.Current);
            
            // check if it is cyclic
            if (cyclic && intensity.IsEnded)
                intensity.reset();
            
        }

        /// <summary>
        /// reset the parameter
        /// </summary>
        public void reset()
        {
            intensity.reset();
        }
    }
}
