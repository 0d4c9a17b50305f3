/*
 * Stores a body position separately from an adjustable offset, so the reported Position is the
 * stored position plus PositionOffset, and all three constructors start with a zero offset.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LORDELOR.agent
{
    public class BodilyInterface : Bodily
    {
        private Vector2 position;
        public Vector2 PositionOffset;

        public override Vector2 Position
        {
            get { return position + PositionOffset; }
            // The setter subtracts the current offset so that reading Position returns what was
            // set: with offset (5,0), setting (10,10) stores (5,10), which reads back as (10,10).
            set { position = value - PositionOffset; }
        }

        public BodilyInterface(Vector2 position, Point size):
            base(position.X, position.Y, size.X, size.Y)
        {
            init(position.X, position.Y);
        }

        public BodilyInterface(float positionX, float positionY, int width, int height) :
            base(positionX, positionY, width, height)
        {
            init(positionX, positionY);
        }

        public BodilyInterface(Rectangle body) :
            base(body.X, body.Y, body.Width, body.Height)
        {
            init(body.X, body.Y);
        }

        private void init(float positionX, float positionY)
        {
            // With a zero offset, Position starts equal to the constructor's coordinates.
            PositionOffset = Vector2.Zero;
            position = new Vector2(positionX, positionY);
        }
    }
}
