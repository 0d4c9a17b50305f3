/*
 * Marks a span of text, starting at Index and Length characters long, to be drawn with its own
 * font, color and offset, plus flags for a carriage return and a line break. clone makes an
 * independent copy and compareByIndex orders highlights by start position.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace LORDELOR.managers.gui.textbox
{
    public class Highlight
    {
        //aka markers
        public SpriteFont Font;
        public Color Color;
        public int Index;
        public int Length;
        public Vector2 Offset;
        /// <summary>
        /// Both flags are only stored here and default to false in the short constructor.
        /// </summary>
        public bool CarriageReturn;
        public bool LineBreak;

        public Highlight(SpriteFont font, Color color, int index, int length)
        {
            init(font, color, index, length, Vector2.Zero, false, false);
        }

        public Highlight(SpriteFont font, Color color, int index, int length, Vector2 offset, bool carriageReturn, bool lineBreak)
        {
            init(font, color, index, length, offset, carriageReturn, lineBreak);
        }

        private void init(SpriteFont font, Color color, int index, int length, Vector2 offset, bool carriageReturn, bool lineBreak)
        {
            Font = font;
            Color = color;
            Index = index;
            Length = length;
            Offset = offset;
            CarriageReturn = carriageReturn;
            LineBreak = lineBreak;
        }

        public Highlight clone()
        {
            // Color and Vector2 are structs, so the new ones hold equal values that cannot change
            // with the original's; Font is a class and the same SpriteFont instance is shared.
            return new Highlight(Font, new Color(Color.R, Color.G, Color.B, Color.A), Index, Length, new Vector2(Offset.X, Offset.Y), CarriageReturn, LineBreak);
        }

        /// <summary>
        /// Fits Comparison&lt;Highlight&gt; for List.Sort: null sorts before any highlight, two
        /// nulls are equal, and others go by ascending Index, so Index 3 against 7 gives -1.
        /// </summary>
        public static int compareByIndex(Highlight x, Highlight y)
        {
            int returnValue = 0;

            if (x == null)
            {
                if (y == null)
                {
                    returnValue = 0;
                }
                else
                {
                    returnValue = -1;
                }
            }
            else
            {
                if (y == null)
                {
                    returnValue = 1;
                }
                else
                {
                    if (x.Index < y.Index)
                    {
                        returnValue = -1;
                    }
                    else if (x.Index > y.Index)
                    {
                        returnValue = 1;
                    }
                    else
                    {
                        // Equal start positions count as equal, and List.Sort is not stable, so
                        // highlights sharing an Index may come out in any order.
                        returnValue = 0;
                    }
                }
            }

            return returnValue;
        }
    }
}
