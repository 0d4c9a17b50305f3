using System;

using System.Linq.Expressions;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LORDELOR.managers.draw
{
    /// <summary>
    /// params object to store all information needed to draw an externally defined thing
    /// </summary>
    public class DrawExtern : Drawable
    {
        private DrawManager.DrawDelegate drawDelegateMethod;

        /// <summary>
        /// expose the function pointer
        /// </summary>
        public DrawManager.DrawDelegate DrawDelegateMethod { get { return drawDelegateMethod; } }

        /// <summary>
        /// standard constructor
        /// </summary>
        /// <param name="drawDelegateMethod">the method to execute</param>
        public DrawExtern(DrawManager.DrawDelegate drawDelegateMethod)
        {
            DrawType = Type.Extern;
            this.drawDelegateMethod = drawDelegateMethod;
            
        }
    }
}
