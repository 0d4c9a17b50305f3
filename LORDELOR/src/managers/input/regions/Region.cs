using System.Linq;





using Microsoft.Xna.Framework;



namespace LORDELOR.managers.input.regions

{
    /// <summary>
    /// region class aims to cover all possibilities regarding any form of region...
    /// </summary>
    public abstract class Region

    {

        /// <summary>
        /// any kind of region has a top left position - this has to be implemented by every kind of region
        /// </summary>
        /// <returns>(random?) top left position</returns>
        protected abstract Vector2 getTopLeftPosition();

        /// <summary>
        /// exposing the Top left position of the region
        /// </summary>
        public Vector2 TopLeftPosition { get { return getTopLeftPosition(); } }


        /// <summary>
        /// any kind of region has a center position - this has to be implemented by every kind of region
        /// </summary>
        /// <returns>center position</returns>
        protected abstract Vector2 getCenterPosition();

        /// <summary>
        /// exposing the Center position of the region
        /// </summary>
        public Vector2 CenterPosition { get { return getCenterPosition(); } }

        /// <summary>
        /// any kind of region has a size - this has to be implemented by every kind of region
        /// </summary>
        /// <returns>size point object, resembling width and height</returns>
        protected abstract Point getSize();

        /// <summary>
        /// exposing the Size of the region
        /// </summary>
        public Point Size { get { return getSize(); } }

        /// <summary>
        /// check if the givne position is inside of the region
        /// </summary>
        /// <param name="position">position to check</param>
        /// <returns>true of the given position is inside the region</returns>
        public abstract bool IsInRegion(Vector2 position);

        protected Region()
        {
        }

        /// <summary>
        /// update position information of the region
        /// </summary>
        /// <param name="position">new position</param>
        public virtual void updatePositionInformation(Vector2 position)
        {
        }

        /// <summary>
        /// move the region
        /// </summary>
        /// <param name="offset">add this to the original postion</param>
        public virtual void move(Vector2 offset)
        {
        }

        /// <summary>
        /// grow the region by the given offset
        /// </summary>
        /// <param name="offset">growth offset</param>
        public virtual void grow(object offset)
        {
        }

        /// <summary>
        /// convert from region to rectangle
        /// only the standard rectangle
        /// </summary>
        /// <returns>equivalent rectangle to top left pos, size and ...</returns>
        public Rectangle toRectangle()
        {
            return new Rectangle((int)TopLeftPosition.X,(int) TopLeftPosition.Y, Size.X, Size.Y);
        }

        /// <summary>
        /// clone a region - virtual to get the specific class type!
        /// </summary>
        /// <returns>clone</returns>
        public virtual Region clone()
        {
            return null;
        }
    }
}
