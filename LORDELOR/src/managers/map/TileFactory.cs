using LORDELOR.agent;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace LORDELOR.managers.map
{
    /// <summary>
    /// This TileFactory / Template is for the purpose of demonstration and modification,
    /// feel free to modifiy it how you like.
    /// </summary>
    public class TileFactory
    {
        /// <summary>
        /// Simple Types
        /// </summary>
        protected String[] types;

        /// <summary>
        /// Simple Orientations (e.g. Top, Bottom, Left, Right)
        /// Note that DirectX does not support rotation - s the texture atlas
        /// has to contain entries for each orientation
        /// </summary>
        protected String[] orientations;

        /// <summary>
        /// How big is one texture in the atlas
        /// </summary>
        public static Point TextureBounds;

        /// <summary>
        /// Creates a TileFactory using types and orientraitons
        /// </summary>
        /// <param name="types">a list of types the TileFactory supports</param>
        /// <param name="orientations">a list of orientations the TileFactory supports</param>
        /// <param name="textureBounds">the size of an tile in the atlas</param>
        public TileFactory(String[] types, String[] orientations, Point textureBounds) {
            this.types = types;
            this.orientations = orientations;
            TextureBounds = textureBounds;
        }

        // methods of the super class are mainly virutal void methods
        // since it will not work without ANY implementation.
        // for simplicity, methods are only described here

        /// <summary>
        /// returns the texture coordinates in a texture atlas for a given type and orientation.
        /// </summary>
        /// <param name="strTileType">string with the name of a supported type</param>
        /// <param name="strOrientation">string with the name of a supported orientation</param>
        /// <returns></returns>
        public virtual Point getTextureCoordinate(String strTileType, String strOrientation) {
            return Point.Zero;
        }

        /// <summary>
        /// Returns the sprite effect for the given orientation
        /// </summary>
        /// <param name="strOrientation">string with the name of a supported orientation</param>
        /// <returns>SpriteEffect to be applied on the texture</returns>
        public virtual SpriteEffects getSpriteEffects(String strOrientation) {
            return SpriteEffects.None;
        }

        /// <summary>
        /// Draws a filled rectangle using the textures of the texture atlas.
        /// Usefull for drawing e.g. a grid of grass for example.
        /// </summary>
        /// <param name="visual"></param>
        /// <param name="gameTime"></param>
        public virtual void drawFilledRectangle(VisualFill visual, GameTime gameTime) {
            // not implemented here ...
        }

        /// <summary>
        /// Cloning method for creating a TileFactory based on a given one
        /// </summary>
        /// <returns></returns>
        public TileFactory clone() {
            String[] tempTypes = new String[types.Length];
            for (int i = 0; i < tempTypes.Length; i++) {
                tempTypes[i] = types[i];
            }
            String[] tempOrientations = new String[orientations.Length];
            for (int i = 0; i < tempOrientations.Length; i++) {
                tempOrientations[i] = orientations[i];
            }

            TileFactory copy = (TileFactory)MemberwiseClone();
            copy.types = tempTypes;
            copy.orientations = tempOrientations;
            return copy;
        }
    }

    /// <summary>
    /// TileFactoryTemplate example class for showing basic concepts
    /// </summary>
    public class TileFactoryTemplate : TileFactory
    {
        public enum Type
        {
            Normal
        }

        public enum SubOrientation
        {
            Top
        }

        /// <summary>
        /// TileFactoryTemplate inits with its own template example
        /// this is for demo usage, has to be modified for any other
        /// specific types in an application
        /// The Texture Atlas given in this Template is a screenshot of the game
        /// "toCode a Snake" - therefore all textures will look somehow strange.
        /// </summary>
        public TileFactoryTemplate()
            : base(Enum.GetNames(typeof(Type)),
            Enum.GetNames(typeof(SubOrientation)),
            new Point(40, 40)) {
                // all stuff done in the base constuctor
        }        

        /// <summary>
        /// Mapping function between a type and an orientation
        /// to its correct texture location on the texture atlas.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="orientation"></param>
        /// <returns></returns>
        public override Point getTextureCoordinate(String strTileType, String strOrientation) {
            // convert strings into their enum values for mapping by switch statement
            Type tileType = (Type)Enum.Parse(typeof(Type), strTileType);
            SubOrientation orientation = (SubOrientation)Enum.Parse(typeof(SubOrientation), strOrientation);

            if (tileType == Type.Normal) {
                switch (orientation) {
                    case SubOrientation.Top:
                        return new Point(0, 40);
                }
            }
            // note that this is a template-only example which is messy when it
            // comes to non existing type-orientation combinations
            // so, in real: texture atlas should be a realy rectangle containing
            // all possibiliies.
            return Point.Zero;
        }

        /// <summary>
        /// Mapping of a sprite effect to its corresponding orientation
        /// </summary>
        /// <param name="strOrientation"></param>
        /// <returns></returns>
        public override SpriteEffects getSpriteEffects(String strOrientation) {
            SubOrientation orientation = (SubOrientation)Enum.Parse(typeof(SubOrientation), strOrientation);
            switch (orientation) {
                case SubOrientation.Top:
                    return SpriteEffects.None;    
            }
            return SpriteEffects.None;
        }

        /// <summary>
        /// Drawing a filled rectangle using a fill type fitting the original size.
        /// E.g. the body/VisualFill belongs to is 120x80 (or pixel) in size and
        /// the default fill texture (with a bound of e.g. 40x40 pixel located
        /// at bottom-left/Origin) is used 6x2 times.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="orientation"></param>
        /// <returns></returns>
        public override void drawFilledRectangle(VisualFill visual, GameTime gameTime) {
            // The size of one texture in the atlas
            Point textureBounds = TileFactory.TextureBounds;

            // The size the shape will cover in the game
            Point drawingSize = new Point(visual.Parent.BodilyPart.Body.Width,
                    visual.Parent.BodilyPart.Body.Height);

            // The translation/position of the point of origin (e.g. Top-Left or Bottom-Middle)
            Point offset = new Point((int)visual.Parent.BodilyPart.Position.X,
                 (int)visual.Parent.BodilyPart.Position.Y);

            // The number of horizontal texture tiles to double draw the filltype
            float _floatHorizontalTiles = (float)drawingSize.X / textureBounds.X;
            int iHorizontalTextureTiles = (int)Math.Floor(_floatHorizontalTiles);

            // The number of vertical texture tiles to double draw the filltype
            float _floatVerticalTiles = (float)drawingSize.Y / textureBounds.Y;
            int iVerticalTextureTiles = (int)Math.Floor(_floatVerticalTiles);
        }
    }
}
