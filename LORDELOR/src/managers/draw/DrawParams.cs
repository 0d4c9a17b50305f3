using System.Linq.Expressions;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LORDELOR.managers.draw
{
    /// <summary>
    /// parameters storing which need to be stored for all kind of drawables
    /// this class is not to be instantiated directly!
    /// </summary>
    public class DrawParams : Drawable
    {
        /// <summary>
        /// default standard constructor
        /// </summary>
        protected DrawParams(Vector2 position, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects spriteEffects)
        {
            Position = position;
            Color = color;
            Rotation = rotation;
            Origin = origin;
            Scale = scale;
            SpriteEffects = spriteEffects;
        }

        public Vector2 Position;
        public Color Color;
        public float Rotation;
        public Vector2 Origin;
        public Vector2 Scale;
        public SpriteEffects SpriteEffects;
    }
}
