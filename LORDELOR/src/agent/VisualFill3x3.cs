/*
 * Draws a rectangular background for the parent's body, either as one solid-colored texture or as
 * a nine-slice fill cut from a 3x3 grid of equal squares in the visual's texture. init chooses the
 * mode once from the texture id and folds Transparency into the alpha of both the background color
 * and TextureColor. In solid mode, initializeTextures must build the texture before doDraw uses
 * it. In textured mode, drawFilled tiles corners, edges and center to the parent's Size, and
 * drawPart picks each piece's source cell in the grid. The properties below read and write the
 * FillProperties object directly.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Grid = LORDELOR.common.Util.Grid;

namespace LORDELOR.agent
{
    public class VisualFill3x3 : Visual
    {

        /// <summary>
        /// Held by reference, so the wrapper properties and the caller's instance see the same
        /// values; clone makes a separate copy.
        /// </summary>
        protected FillProperties fillProperties;
        /// <summary>
        /// Set only in init: true when the texture id is negative, which selects the solid-color
        /// path in initializeTextures and doDraw.
        /// </summary>
        private bool useBackgroundColor;
        public Vector2 SourceOffset { get { return fillProperties.SourceOffset; } set { fillProperties.SourceOffset = value; } }
        public Point BackgroundFillTextureSquareSize { get { return fillProperties.BackgroundFillTextureSquareSize; } set { fillProperties.BackgroundFillTextureSquareSize = value; } }
        public Color BackgroundColor { get { return fillProperties.BackgroundColor; } set { fillProperties.BackgroundColor = value; } }
        /// <summary>
        /// Setting this after construction only stores the value; the alpha derived from it is
        /// computed once, in init.
        /// </summary>
        public float Transparency { get { return fillProperties.Transparency; } set { fillProperties.Transparency = value; } }

        /// <summary>
        /// Each constructor passes null to the base for the property set it omits, and each ends in
        /// init.
        /// </summary>
        public VisualFill3x3(BasicProperties basicProperties, EffectProperties effectProperties, FillProperties fillProperties)
            : base(basicProperties, null, effectProperties)
        {
            init(basicProperties, fillProperties);
        }
        public VisualFill3x3(BasicProperties basicProperties, PositionProperties positionProperties, FillProperties fillProperties)
            : base(basicProperties, positionProperties, null)
        {
            init(basicProperties, fillProperties);
        }
        public VisualFill3x3(BasicProperties basicProperties, PositionProperties positionProperties, EffectProperties effectProperties, FillProperties fillProperties)
            : base(basicProperties, positionProperties, effectProperties)
        {
            init(basicProperties, fillProperties);
        }
        private void init(BasicProperties basicProperties, FillProperties fillProperties)
        {
            this.fillProperties = fillProperties;
            useBackgroundColor = basicProperties.TextureId < 0;
            // Maps Transparency 0..1 to an alpha byte; the cast truncates, so 0.5 gives 127.5 and
            // then 127.
            byte Alpha = (byte)(fillProperties.Transparency * 255);
            // BackgroundColor is a field of a class instance, so this writes the alpha into the
            // FillProperties object, where the solid texture later picks it up.
            fillProperties.BackgroundColor.A = Alpha;
            // Keeps the base TextureColor's RGB and replaces only its alpha; both draw paths use
            // this as the tint.
            TextureColor = new Color(TextureColor.R, TextureColor.G, TextureColor.B, Alpha);
        }
        public override void initializeTextures(int width, int height)
        {
            // Only solid mode creates a texture here: one of width×height, with every pixel set to
            // BackgroundColor, whose alpha is already applied.
            if (useBackgroundColor)
            {
                this.Texture = new Texture2D(Game2D.graphics.GraphicsDevice, width, height);
                Color[] data = new Color[Texture.Width * Texture.Height];
                Texture.GetData(data);
                for (int i = 0; i < data.Length; i++) data[i] = fillProperties.BackgroundColor;
                Texture.SetData(data);
            }
        }
        public override void doDraw(GameTime gameTime)
        {
            if (useBackgroundColor)
            {
                // Solid mode draws one sprite with the visual's rotation, origin, scale and sprite
                // effect, while the nine-slice path draws unrotated, unscaled pieces.
                managers.Manager2D.DrawManager.drawSpriteExt(Texture, Parent.BodilyPart.Position,
                    null, TextureColor, Rotation, Origin, Scale, UsedSpriteEffect, Layer);
            }
            else drawFilled();
        }
        private void drawFilled()
        {
            // Every piece is cut from a grid cell of this size, and full edge and center tiles are
            // drawn at this size.
            Point borderSize = fillProperties.BackgroundFillTextureSquareSize;
            Vector2 position = Parent.BodilyPart.Position;
            Point visualSize = Parent.BodilyPart.Size;

            // times counts whole tiles between the two border squares and leftOver the pixels that
            // remain; e.g. width 100 with 16-pixel squares gives an inner span of 68, times1 = 4,
            // leftOver1 = 68 − 64 = 4.
            int times1 = (int)Math.Floor((double)(visualSize.X - 2 * borderSize.X) / borderSize.X);
            int leftOver1 = (int)Math.Floor((double)(visualSize.X - 2 * borderSize.X - times1 * borderSize.X));
            int times2 = (int)Math.Floor((double)(visualSize.Y - 2 * borderSize.Y) / borderSize.Y);
            int leftOver2 = (int)Math.Floor((double)(visualSize.Y - 2 * borderSize.Y - times2 * borderSize.Y));

            // Offset of the right column and bottom row from position; in the example 16 + 64 + 4
            // = 84, so the right border covers 84..100 and meets the visual's edge.
            int outerWidth = borderSize.X + times1 * borderSize.X + leftOver1;
            int outerHeight = borderSize.Y + times2 * borderSize.Y + leftOver2;

            drawPart(Grid.TopLeft, position + new Vector2(0, 0));
            drawPart(Grid.TopRight, position + new Vector2(outerWidth, 0));
            drawPart(Grid.BottomLeft, position + new Vector2(0, outerHeight));
            drawPart(Grid.BottomRight, position + new Vector2(outerWidth, outerHeight));

            // Edge tiles start one square in, and a partial tile leftOver pixels wide closes the
            // gap before the far corner, e.g. at x = 80 with width 4.
            for (int i = 0; i < times1; i++)
                drawPart(Grid.TopMiddle, position + new Vector2(borderSize.X * (i + 1), 0));
            if (leftOver1 > 0) drawPart(Grid.TopMiddle, position + new Vector2(borderSize.X * (times1 + 1), 0), leftOver1, borderSize.Y);

            for (int i = 0; i < times1; i++)
                drawPart(Grid.BottomMiddle, position + new Vector2(borderSize.X * (i + 1), outerHeight));
            if (leftOver1 > 0) drawPart(Grid.BottomMiddle, position + new Vector2(borderSize.X * (times1 + 1), outerHeight), leftOver1, borderSize.Y);

            // The vertical edges repeat the same scheme along Y with times2 and leftOver2.
            for (int i = 0; i < times2; i++)
                drawPart(Grid.MiddleLeft, position + new Vector2(0, borderSize.Y * (i + 1)));
            if (leftOver2 > 0) drawPart(Grid.MiddleLeft, position + new Vector2(0, borderSize.Y * (times2 + 1)), borderSize.X, leftOver2);

            for (int i = 0; i < times2; i++)
                drawPart(Grid.MiddleRight, position + new Vector2(outerWidth, borderSize.Y * (i + 1)));
            if (leftOver2 > 0) drawPart(Grid.MiddleRight, position + new Vector2(outerWidth, borderSize.Y * (times2 + 1)), borderSize.X, leftOver2);

            // Center fill: full squares in the times1×times2 block, then a partial row at the
            // bottom (height leftOver2), a partial column at the right (width leftOver1) and, when
            // both remain, one leftOver1×leftOver2 piece.
            for (int i = 0; i < times1; i++)
            {
                for (int j = 0; j < times2; j++)
                    drawPart(Grid.MiddleMiddle, position + new Vector2(borderSize.X * (i + 1), borderSize.Y * (j + 1)));
                // outerHeight − leftOver2 equals borderSize.Y × (times2 + 1), the row just below
                // the last full tile.
                if (leftOver2 > 0) drawPart(Grid.MiddleMiddle, position + new Vector2(borderSize.X * (i + 1), outerHeight - leftOver2), borderSize.X, leftOver2);
            }
            if (leftOver1 > 0)
            {
                for (int j = 0; j < times2; j++)
                    drawPart(Grid.MiddleMiddle, position + new Vector2(outerWidth - leftOver1, borderSize.Y * (j + 1)), leftOver1, borderSize.Y);
                if (leftOver2 > 0) drawPart(Grid.MiddleMiddle, position + new Vector2(outerWidth - leftOver1, outerHeight - leftOver2), leftOver1, leftOver2);
            }
        }

        /*
         * Introducing a new method that draws a certain border at a certain position 
         * on the calling instance of the class by using only the required information.
         */
        private void drawPart(Grid grid, Vector2 position)
        {
            drawPart(grid, position, fillProperties.BackgroundFillTextureSquareSize.X, fillProperties.BackgroundFillTextureSquareSize.Y);
        }
        /*
         * Same method as the one above, but also with scaling properties. This method was created for the
         * rendering of filled backgrounds that are smaller than the background fill texture.
         */
        private void drawPart(Grid grid, Vector2 position, int lengthX, int lengthY)
        {
            Point borderSize = fillProperties.BackgroundFillTextureSquareSize;
            int positionX = 0, positionY = 0, widthWanted = lengthX, heightWanted = lengthY;
            // Column 0, 1 or 2 of the grid, times the square width, by horizontal position; the
            // row is chosen the same way below. E.g. BottomRight with 16-pixel squares starts at
            // (32, 32).
            if (grid == Grid.TopMiddle || grid == Grid.MiddleMiddle || grid == Grid.BottomMiddle)
                positionX = borderSize.X;
            else if (grid == Grid.TopRight || grid == Grid.MiddleRight || grid == Grid.BottomRight)
                positionX = 2 * borderSize.X;

            if (grid == Grid.MiddleLeft || grid == Grid.MiddleMiddle || grid == Grid.MiddleRight)
                positionY = borderSize.Y;
            else if (grid == Grid.BottomLeft || grid == Grid.BottomMiddle || grid == Grid.BottomRight)
                positionY = 2 * borderSize.Y;

            // SourceOffset shifts the whole 3x3 grid within the texture and is truncated to whole
            // pixels.
            positionX += (int)fillProperties.SourceOffset.X;
            positionY += (int)fillProperties.SourceOffset.Y;

            // A partial piece takes the top-left lengthX×lengthY of its cell, so it is cropped
            // rather than scaled; it is drawn with no rotation, a zero origin and unit scale.
            managers.Manager2D.DrawManager.drawSpriteExt(Texture, position, new Rectangle(positionX, positionY, widthWanted, heightWanted),
                TextureColor, 0f, Vector2.Zero, Vector2.One, SpriteEffects.None, Layer);
        }
        public override Visual clone()
        {
            // Chooses the constructor that matches which optional property sets are present and
            // clones each set, so the copy shares no property objects with this one.
            if (positionProperties != null && effectProperties != null)
                return new VisualFill3x3(basicProperties.clone(), positionProperties.clone(), effectProperties.clone(), fillProperties.clone());
            else if (effectProperties != null)
                return new VisualFill3x3(basicProperties.clone(), effectProperties.clone(), fillProperties.clone());
            else return new VisualFill3x3(basicProperties.clone(), positionProperties.clone(), fillProperties.clone());
        }

        /// <summary>
        /// Mutable container whose public fields the visual reads and writes directly.
        /// </summary>
        public class FillProperties
        {
            public Vector2 SourceOffset;
            public Point BackgroundFillTextureSquareSize;
            public Color BackgroundColor;
            public float Transparency;
            /// <summary>
            /// SourceOffset and BackgroundColor, which only solid mode reads, keep their default
            /// values.
            /// </summary>
            public FillProperties(Point backgroundFillTextureSquareSize, float transparency)
            {
                this.BackgroundFillTextureSquareSize = backgroundFillTextureSquareSize;
                this.Transparency = transparency;
            }
            public FillProperties(Vector2 sourceOffset, Point backgroundFillTextureSquareSize, Color backgroundColor, float transparency)
            {
                this.SourceOffset = sourceOffset;
                this.BackgroundFillTextureSquareSize = backgroundFillTextureSquareSize;
                this.BackgroundColor = backgroundColor;
                this.Transparency = transparency;
            }

            /// <summary>
            /// Rebuilds each struct value component by component, so edits to the copy leave this
            /// instance unchanged.
            /// </summary>
            public FillProperties clone()
            {
                return new FillProperties(new Vector2(SourceOffset.X, SourceOffset.Y),
                    new Point(BackgroundFillTextureSquareSize.X, BackgroundFillTextureSquareSize.Y),
                    new Color(BackgroundColor.R, BackgroundColor.G,
                    BackgroundColor.B, BackgroundColor.A), Transparency);
            }

        }
    }
}
