/*
 * Holds a text box's look and timing settings: background color or fill texture, how text
 * progresses, position, padding, transparency and draw layers. The short constructor fills in
 * defaults and clone copies every field into a new instance.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LORDELOR.managers.gui.textbox
{
    public class TextBoxConfiguration
    {
        public bool ProgressSkipable;
        public Color BackgroundColor;
        public Texture2D BackgroundFillTexture;
        /// <summary>
        /// A Point, so it carries a width and a height in X and Y.
        /// </summary>
        public Point BackgroundFillTextureSquareSize;
        public int ProgressInterval;
        public Vector2 Position;
        public int Padding;        
        public float Transparency;
        public int BackgroundLayer;
        public int TextLayer;

        /// <summary>
        /// Defaults: not skipable, black background, no fill texture with a zero square size,
        /// interval 0, position (100, 100), padding 10 and transparency 1.0; only the two layers
        /// come from the caller.
        /// </summary>
        public TextBoxConfiguration(int backgroundLayer, int textLayer)
        {
            ProgressSkipable = false;
            BackgroundColor = Color.Black;
            BackgroundFillTexture = null;
            BackgroundFillTextureSquareSize = Point.Zero;
            ProgressInterval = 0;
            Position = new Vector2(100, 100);
            Padding = 10;            
            Transparency = 1.0f;
            BackgroundLayer = backgroundLayer;
            TextLayer = textLayer;
        }

        public TextBoxConfiguration(bool progressSkipable, Color backgroundColor, Texture2D backgroundFillTexture, Point backgroundFillTextureSquareSize, int progressInterval, Vector2 position, int padding, float transparency, int backgroundLayer, int textLayer)
        {
            ProgressSkipable = progressSkipable;
            BackgroundColor = backgroundColor;
            BackgroundFillTexture = backgroundFillTexture;
            BackgroundFillTextureSquareSize = backgroundFillTextureSquareSize;
            ProgressInterval = progressInterval;
            Position = position;
            Padding = padding;            
            Transparency = transparency;
            BackgroundLayer = backgroundLayer;
            TextLayer = textLayer;
        }

        /// <summary>
        /// Color, Point and Vector2 are structs and are copied, but BackgroundFillTexture is a
        /// class, so the clone and the original share the same texture.
        /// </summary>
        public TextBoxConfiguration clone()
        {
            return new TextBoxConfiguration(ProgressSkipable, BackgroundColor, BackgroundFillTexture, BackgroundFillTextureSquareSize, ProgressInterval, Position, Padding, Transparency, BackgroundLayer, TextLayer);
        }
    }
}
