using Microsoft.Xna.Framework;



namespace LORDELOR.managers.input.regions

{
    /// <summary>
    /// regionbox is the standard extension of region using rectangles. Only this standard region
    /// exposes the position, width and height value. It is supposed to be as default way to to things.
    /// </summary>
    public class RegionBox : Region

    {

        #region Fields and Properties



        public Rectangle Box;

        /// <summary>
        /// returns the position of this region, which defines the top left point
        /// </summary>
        public Vector2 Position { get { return new Vector2(X, Y); } }

        /// <summary>
        /// returns the x value of the top left position
        /// </summary>
        public float X { get { return Box.X; } }

        /// <summary>
        /// returns the y value of the top left position
        /// </summary>
        public float Y { get { return Box.Y; } }

        /// <summary>
        /// returns the width of the region in pixel
        /// </summary>
        public int Width { get { return Box.Width; } }

        /// <summary>
        /// returns the height of the region in pixel
        /// </summary>
        public int Height { get { return Box.Height; } }
       

        #endregion



        #region Initialization and Loading

        /// <summary>
        /// constructor that takes a rectangle and uses the rectangle bounds as the ones of the region.<br />
        /// like this, given a rectangle with x=410,y=36,width=80 and height=110, the region is located with<br />
        /// top left position x=410,y=36, width=80 and height=110.
        /// </summary>
        /// <param name="box">the rectangle to be turned into a region</param>
        public RegionBox(Rectangle box)

        {

            this.Box = box;

        }
        
        /// <summary>
        /// constructor that takes 4 values, a starting x,y coordinate and a width and height. This delimitates the area of the rectangle:<br />
        /// given say x=179, y=72, width=39 and height=361, the region is located with top left position x=179,y=72, width=39 and height=361
        /// </summary>
        /// <param name="x">start x position</param>
        /// <param name="y">start y position</param>
        /// <param name="width">width in pixel</param>
        /// <param name="height">height in pixel</param>
        public RegionBox(int x, int y, int width, int height)

        {

            Box = new Rectangle(x, y, width, height);

        }



        /// <summary>
        /// constructor that takes a startting vector2d position and a Point, whereas the point defines width and height.
        /// </summary>
        /// <param name="position">the starting position</param>
        /// <param name="size">the widht and height</param>
        public RegionBox(Vector2 position, Point size)

        {

            Box = new Rectangle((int)position.X, (int)position.Y, size.X, size.Y);

        }

        #endregion



        #region Methods

        /// <summary>
        /// the top left position of this kind of region
        /// </summary>
        /// <returns></returns>
        protected override Vector2 getTopLeftPosition()
        {
            return new Vector2(Box.X, Box.Y);
        }

        /// <summary>
        /// the center position of this kind of region
        /// </summary>
        /// <returns></returns>
        protected override Vector2 getCenterPosition()
        {
            return new Vector2(Box.X+Box.Width/2f, Box.Y+Box.Height/2f);
        }

        /// <summary>
        /// the size of this kind of region
        /// </summary>
        /// <returns></returns>
        protected override Point getSize()
        {
            return new Point(Box.Width, Box.Height);
        }


        /// <summary>
        /// check if a vector2 stored position is inside the area of the region
        /// </summary>
        /// <param name="position">vector2</param>
        /// <returns>true if position is in region area</returns>
        public override bool IsInRegion(Vector2 position)
        {

            if ((position.X >= Box.X && position.X <= Box.X + Box.Width)

            && (position.Y >= Box.Y && position.Y <= Box.Y + Box.Height))

                return true;



            return false;

        }
        /// <summary>
        /// method to easily convert a rectangle into a region object
        /// </summary>
        /// <param name="rectangle">rectangle</param>
        /// <returns>the equal region object</returns>
        public static RegionBox rectangleToRegion(Rectangle rectangle)
        {
            return new RegionBox(rectangle);
        }

        /// <summary>
        /// updates the position information of the regionbox
        /// </summary>
        /// <param name="position">the new position</param>
        public override void updatePositionInformation(Vector2 position)
        {
            Box = new Rectangle((int)position.X, (int)position.Y, this.Box.Width, this.Box.Height);
        }

        /// <summary>
        /// adds offset to the current regionbox position
        /// </summary>
        /// <param name="offset">the offset to be added</param>
        public override void move(Vector2 offset)
        {
            Box = new Rectangle(Box.X + (int)offset.X, Box.Y + (int)offset.Y, Box.Width, Box.Height);
        }

        /// <summary>
        /// grows the width and the height of this regionbox
        /// </summary>
        /// <param name="offset">a Point whose x grows the width and whose y grows the height</param>
        public override void grow(object offset)
        {
            Point op = (Point)offset;
            Box = new Rectangle(Box.X, Box.Y, Box.Width+op.X, Box.Height+op.Y);
        }

        /// <summary>
        /// basic clone function for this regionbox
        /// </summary>
        /// <returns>equal regionbox class instance</returns>
        public override Region clone()
        {
            return new RegionBox(new Vector2(Box.X, Box.Y), new Point(Box.Width, Box.Height));
        }
        #endregion
    }
}
