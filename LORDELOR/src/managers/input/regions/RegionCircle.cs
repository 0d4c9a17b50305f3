/*
 * Circular input region given by a center and radius, providing its bounding box, a hit test,
 * movement, growth and cloning.
 */
using Microsoft.Xna.Framework;

namespace LORDELOR.managers.input.regions
{
    public class RegionCircle : Region
    {
        private Vector2 center;
        private float radius;

        public RegionCircle(Vector2 center, float radius)
        {
            this.center = center;
            this.radius = radius;
        }

        protected override Vector2 getTopLeftPosition()
        {
            return new Vector2(center.X - radius, center.Y - radius);
        }

        protected override Vector2 getCenterPosition()
        {
            return center;
        }

        protected override Point getSize()
        {
            // The radius is truncated before doubling, so a radius of 2.7 gives a 4x4 box.
            return new Point(2 * (int)radius, 2 * (int)radius);
        }

        public override bool IsInRegion(Vector2 position)
        {
            // Inclusive test: points exactly on the rim count as inside.
            return ((center - position).Length() <= radius);
        }

        public override void updatePositionInformation(Vector2 position)
        {
            center = position;
        }

        public override void move(Vector2 offset)
        {
            updatePositionInformation(center + offset);
        }


        public override void grow(object offset)
        {
            // Unboxing requires a boxed float; a boxed int or double throws InvalidCastException.
            // Negative offsets shrink the circle.
            radius += (float)offset;
        }

        public override Region clone()
        {
            // Builds a new region from the current center and radius, so moving or growing the
            // clone leaves this one unchanged.
            return new RegionCircle(new Vector2(center.X, center.Y), radius);
        }
    }
}
