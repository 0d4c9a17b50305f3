using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.common;

namespace LORDELOR.managers.draw
{
    /// <summary>
    /// a set of shaders of which one can be activated at a time
    /// </summary>
    public class ShaderSet
    {
        /// <summary>
        /// is a shader of this set active?
        /// </summary>
        public bool Active;

        /// <summary>
        /// all shaders of this set
        /// </summary>
        private Shader[] shaders;

        /// <summary>
        /// index of the active shader
        /// </summary>
        private int _shaderPointer;

        /// <summary>
        /// returns the active shader or null if the set is not active
        /// </summary>
        public Shader ActiveShader
        {
            get
            {
                if (!Active)
                    return null;
                return shaders[shaderPointer];
            }
        }

        /// <summary>
        /// returns the effect of the active shader or null if there is none
        /// </summary>
        public Effect ActiverShaderEffect
        {
            get
            {
                if (ActiveShader == null)
                    return null;
                return ActiveShader.Effect;
            }
        }

        /// <summary>
        /// index of the active shader, kept inside the bounds of the set
        /// </summary>
        private int shaderPointer
        {
            get { return _shaderPointer; }
            set { _shaderPointer = Util.forceInt(value, 0, shaders.Length - 1); }
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="shaders">the shaders of this set</param>
        public ShaderSet(params Shader[] shaders)
        {
            this.shaders = shaders;
        }

        /// <summary>
        /// check if the shader with the given index is the active one
        /// </summary>
        /// <param name="index">shader index</param>
        /// <returns>true if the set is active and the index points to the active shader</returns>
        public bool isActive(int index)
        {
            return Active && index == _shaderPointer;
        }

        /// <summary>
        /// activate the shader with the given index
        /// </summary>
        /// <param name="index">shader index</param>
        public void activateShader(object index)
        {
            shaderPointer = (int)index;
            Active = true;
        }

        /// <summary>
        /// deactivate the set
        /// </summary>
        public void deactivateShader()
        {
            Active = false;
        }

        /// <summary>
        /// update all shaders while the set is active
        /// </summary>
        /// <param name="gameTime">game timing</param>
        public void update(GameTime gameTime)
        {
            if (Active)
            {
                foreach (Shader shader in shaders)
                    shader.update(gameTime);
            }
        }

        /// <summary>
        /// returns the shader with the given index
        /// </summary>
        /// <param name="index">shader index</param>
        /// <returns>the shader</returns>
        public Shader @get(object index)
        {
            return shaders[(int)index];
        }
    }
}
