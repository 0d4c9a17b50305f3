using System;

using System.Linq.Expressions;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LORDELOR.managers.draw
{
    /// <summary>
    /// params object to store all information needed to draw a texture
    /// </summary>
    public class DrawTextureParams : DrawParams
    {
        public Texture2D Texture;
        public Rectangle? Destination;
        public Rectangle? Source;

        /// <summary>
        /// constructor to add all information that is needed for a draw texture call
        /// not really convenient as it expects all possible information that is needed by the draw texture call :/
        /// </summary>
        /// <param name="texture">texture</param>
        /// <param name="position">position</param>
        /// <param name="destination">destination</param>
        /// <param name="source">source</param>
        /// <param name="color">color</param>
        /// <param name="rotation">rotation</param>
        /// <param name="origin">origin</param>
        /// <param name="scale">scale</param>
        /// <param name="spriteEffects">spriteEffects</param>
        public DrawTextureParams(Texture2D texture, Vector2 position, Rectangle? destination, Rectangle? source, 
            Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects spriteEffects) : 
            base(position, color, rotation, origin, scale, spriteEffects)
        {
            DrawType = Type.Texture;
            Texture = texture;
            Source = source;
            Destination = destination;
        }

        
    }
}
