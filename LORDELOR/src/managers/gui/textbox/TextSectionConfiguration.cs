/*
 * Mutable settings for laying out one text section: colour, font, width, padding, line spacing and
 * three flags. Either constructor fills every field, and clone builds a new instance through the
 * full constructor, so the copy's fields can be changed without touching the original. The font is
 * a reference type, so a clone shares the same SpriteFont object.
 */
using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;

using LORDELOR.common;



namespace LORDELOR.managers.gui.textbox

{
    public class TextSectionConfiguration

    {

    #region Fields and Properties

 

        public Color ForegroundColor;

        public SpriteFont Font;



        public int SectionWidth;

        public int SectionPaddingTop; 

        public int SectionPaddingLeft;

        public int LineSpacing;

        

        public bool FullyProgressed;

        public bool WrapWords;

        public bool Centered;

        

 

    #endregion



    #region Initialization and Loading



        /// <summary>
        /// Defaults are white text, a section width of 400, zero padding and line spacing,
        /// FullyProgressed and WrapWords on, and Centered off.
        /// </summary>
        public TextSectionConfiguration(SpriteFont font)

        {

            this.ForegroundColor = Color.White;

            this.Font = font;

            this.SectionWidth = 400;

            this.SectionPaddingTop = 0;

            this.SectionPaddingLeft = 0;

            this.LineSpacing = 0;

            this.FullyProgressed = true;

            this.WrapWords = true;

            this.Centered = false;

        }



        public TextSectionConfiguration(Color foregroundColor, SpriteFont font, int sectionWidth, int sectionPaddingTop, int sectionPaddingLeft,  

            int lineSpacing, bool fullyProgressed, bool wrapWords, bool centered)

        {

            this.ForegroundColor = foregroundColor;

            this.Font = font;

            this.SectionWidth = sectionWidth;

            this.SectionPaddingTop = sectionPaddingTop;

            this.SectionPaddingLeft = sectionPaddingLeft;

            this.LineSpacing = lineSpacing;

            this.FullyProgressed = fullyProgressed;

            this.WrapWords = wrapWords;

            this.Centered = centered;

        }

        

        /// <summary>
        /// Fields are passed in the full constructor's parameter order, so a new field must be
        /// added to both that constructor and this call, or clones will lose its value.
        /// </summary>
        public TextSectionConfiguration clone() {

            return new TextSectionConfiguration(this.ForegroundColor, 

                this.Font, 

                this.SectionWidth, 

                this.SectionPaddingTop,

                this.SectionPaddingLeft,

                this.LineSpacing, 

                this.FullyProgressed, 

                this.WrapWords, 

                this.Centered);

        }

    #endregion

 

    }
}
