/*
 * Describes the sprite each particle draws: a texture id, an optional source rectangle within it,
 * the resulting size, and an origin set to the center and passed to the draw call.
 */
using Microsoft.Xna.Framework;

using LORDELOR.managers;


namespace LORDELOR.managers.draw.particle
{
    public class ParticleType
    {
        private int textureId;
        private Rectangle? source;

        /// <summary>
        /// Origin is public and starts equal to the private origin; changing it alters how
        /// particles are drawn but not the stored center.
        /// </summary>
        public Vector2 Origin;
        private Vector2 origin;

        private Point size;



        public int TextureId
        {
            get { return textureId; }
        }

        public Rectangle? Source
        {
            get { return source; }
        }

        public Point Size
        {
            get { return size; }
        }




        public ParticleType(object textureId)
            : this(textureId, null)
        {
        }

        public ParticleType(object textureId, Rectangle? source)
        {
            this.textureId = (int)textureId;
            this.source = source;

            if (source != null)
            {
                size = new Point(source.Value.Width, source.Value.Height);
            }
            else
            {
                // Without a source rectangle the whole texture's size is used, so the texture must
                // already be available through DrawManager when the type is created.
                Microsoft.Xna.Framework.Graphics.Texture2D texture = Manager2D.DrawManager.Textures.get(textureId);
                size = new Point(texture.Width, texture.Height);
            }

            // The origin is the center: a 16x8 source gives (8,4).
            origin = new Vector2((float)size.X / 2, (float)size.Y / 2);
            Origin = origin;
        }


        /// <summary>
        /// Rebuilds through the constructor, so any change made to Origin is reset to the center in
        /// the copy.
        /// </summary>
        public ParticleType clone()
        {
            Rectangle? tmpSource = null;
            if (source != null)
            {
                Rectangle tmp = (Rectangle)source;
                tmpSource = new Rectangle(tmp.X, tmp.Y, tmp.Width, tmp.Height);
            }
            return new ParticleType(textureId, tmpSource);
        }
    }
}
