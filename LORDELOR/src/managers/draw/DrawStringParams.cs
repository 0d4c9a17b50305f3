using System;

using System.Linq.Expressions;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LORDELOR.managers.draw
{
    /// <summary>
    /// params object to store all information needed to draw a string
    /// </summary>
    public class DrawStringParams : DrawParams
    {
        public SpriteFont Font;
        public string Text;

        /// <summary>
        /// constructor to add all information that is needed for a draw string call
        /// not really convenient as it expects all possible information that is needed by the draw string call :/
        /// </summary>
        /// <param name="font">font</param>
        /// <param name="text">text</param>
        /// <param name="position">position</param>
        /// <param name="color">color</param>
        /// <param name="rotation">rotation</param>
        /// <param name="origin">origin</param>
        /// <param name="scale">scale</param>
        /// <param name="spriteEffects">spriteEffects</param>
        public DrawStringParams(SpriteFont font, string text, Vector2 position, Color color, 
            float rotation, Vector2 origin, Vector2 scale, SpriteEffects spriteEffects) :
            base(position, color, rotation, origin, scale, spriteEffects)
        {
            DrawType = Type.String;
            Font = font;
            Text = text;
        }
    }
}
