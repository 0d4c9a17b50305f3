/*
 * Draws a Visual as tiles supplied by a TileFactory instead of as a single sprite. The inherited
 * draw still computes the position and on-screen test, then doDraw hands the whole visual to the
 * factory's drawFilledRectangle. drawSpecific draws single tile pieces of the stored tile type at
 * an offset from the parent body.
 */
using LORDELOR.common;
using LORDELOR.managers;
using LORDELOR.managers.map;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LORDELOR.agent
{
    public class VisualFill : Visual
    {
        private TileFactory tileFactory;
        private string tileType;

        public VisualFill(TileFactory tileFactory, object tileType, BasicProperties basicProperties, PositionProperties positionProperties, EffectProperties effectProperties)
            : base(basicProperties, positionProperties, effectProperties)
        {
            this.tileFactory = tileFactory;
            this.tileType = tileType.ToString();
        }

        public override void doDraw(GameTime gameTime)
        {
            this.tileFactory.drawFilledRectangle(this, gameTime);
        }

        public void drawSpecific(object orientation, Point offset)
        {
            // Uses the full tile height from TileFactory.TextureBounds.
            this.drawSpecific(orientation.ToString(), offset, TileFactory.TextureBounds.Y);
        }

        public void drawSpecific(object orientation, Point offset, int sliceY)
        {
            // Position is the parent body position plus the given offset, truncated to whole
            // pixels. The visual's own Offset is not applied, but Origin, color, rotation, scale
            // and layer are. The sprite effect comes from the factory for the orientation, and
            // sliceY limits how many texture rows from the top of the tile are drawn.
            Point origin = new Point((int)this.Parent.BodilyPart.Position.X + offset.X, (int)this.Parent.BodilyPart.Position.Y + offset.Y);
            Point texCoord = this.tileFactory.getTextureCoordinate(this.tileType, orientation.ToString());
            Manager2D.DrawManager.drawSpriteExt(this.Texture,
                    Util.pointToVector2(origin),
                    new Rectangle(texCoord.X, texCoord.Y, TileFactory.TextureBounds.X, sliceY),
                    this.TextureColor,
                    this.Rotation,
                    this.Origin,
                    this.Scale,
                    this.tileFactory.getSpriteEffects(orientation.ToString()),
                    this.Layer);
        }

        public override Visual clone()
        {
            VisualFill visiClone = new VisualFill(this.tileFactory.clone(),
                    this.tileType,
                    this.basicProperties.clone(),
                    this.positionProperties.clone(),
                    this.effectProperties.clone());
            return visiClone;
        }
    }
}
