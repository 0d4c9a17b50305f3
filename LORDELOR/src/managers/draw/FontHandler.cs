using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LORDELOR.managers.draw
{
    public class FontHandler
    {
        public class IdFont
        {
            public int Index;
            public string Name;
            public string FileName;
            
            
            public IdFont(object index, string fileName)
            {
                this.Index = (int)index;
                this.Name = index.ToString();
                this.FileName = fileName;
            }
        }


        Color standardColor;
        /// <summary>
        /// Gets the standard font color.
        /// </summary>
        public Color StandardColor { get { return this.standardColor; } }

        int standardFontId;
        /// <summary>
        /// Gets the standard SpriteFont. SpriteFont may be null.
        /// </summary>
        public SpriteFont StandardFont { get { return this.get(this.standardFontId); } }
        /// <summary>
        /// Gets the specified standard SpriteFont id, which StandardFont uses.
        /// </summary>
        public int StandardFontId { get { return this.standardFontId; } }


        SpriteFont[] fonts;
        string[] fontNames;


        /// <summary>
        /// Initializes a new instance of FontHandler, specifying standard SpriteFont and color.
        /// </summary>
        /// <param name="idFonts">id-fonname-list, consisting of id's with corresponding fonts names</param>
        /// <param name="standardColor">standard Color for DrawString methods</param>
        /// <param name="standardFont">index of standard SpriteFont</param>
        public FontHandler(Game2D gameRef, string folder, IdFont[] idFonts, Color standardColor, object standardFont)
        {
            init(gameRef, folder, idFonts, standardColor, standardFont);
        }

        void init(Game2D gameRef, string folder, IdFont[] idFonts, Color standardColor, object standardFont)
        {
            this.standardColor = standardColor;
            this.standardFontId = (int)standardFont;

            this.fonts = new SpriteFont[idFonts.Length];
            this.fontNames = new string[this.fonts.Length];
            for (int i = 0; i < fonts.Length; i++)
            {
                fonts[idFonts[i].Index] = gameRef.Content.Load<SpriteFont>(folder + "/" + idFonts[i].FileName);
                fontNames[idFonts[i].Index] = idFonts[i].Name;
            }
        }

        public SpriteFont get(object index)
        {
            return fonts[(int)index];
        }

        public SpriteFont this[object index]
        {
            get { return get(index); }
        }

        public SpriteFont getByName(string name)
        {
            for (int i = 0; i < this.fontNames.Length; i++)
                if (this.fontNames[i] == name)
                    return this.fonts[i];
                    
            return this.StandardFont;
        }
    }
}
