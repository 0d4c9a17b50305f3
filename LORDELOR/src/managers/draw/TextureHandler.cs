/*
 * Loads a fixed set of textures from one content folder into an array, placing each at the index
 * its entry names. For flagged entries it also builds a white copy that keeps only the original
 * alpha. A 1×1 white texture is always created and can also be put into a chosen slot. Callers
 * pass indexes as boxed values and read textures back through get, getSilhouette and
 * hasSilhouette.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LORDELOR.managers.draw
{
    public class TextureHandler
    {
        public class IdTexture
        {
            public int Index;
            public string FileName;
            public bool CreateSilhouette;
            /// <summary>
            /// The index is taken as object and unboxed to int, so the argument must hold an
            /// int-compatible boxed value or the cast throws.
            /// </summary>
            public IdTexture(object index, string fileName)
            {
                init(index, fileName, false);
            }
            public IdTexture(object index, string fileName, bool createSilhouette)
            {
                init(index, fileName, createSilhouette);
            }
            private void init(object index, string fileName, bool createSilhouette)
            {
                Index = (int)index;
                FileName = fileName;
                CreateSilhouette = createSilhouette;
            }
        }
        public Texture2D WhitePixel;

        private Texture2D[] textures;
        private Texture2D[] silhouettes;
        private bool[] silhouetteIsSet;

        public TextureHandler(Game2D gameRef,string folder,IdTexture[] idTextures)
        {
            init(gameRef, folder, idTextures, -1);
        }
        public TextureHandler(Game2D gameRef, string folder, IdTexture[] idTextures,object whitePixelTextureIndex)
        {
            init(gameRef,folder,idTextures,whitePixelTextureIndex);
        }
        
        private void init(Game2D gameRef, string folder, IdTexture[] idTextures, object whitePixelTextureIndex)
        {
            // Each array gets one slot more than the entry count, so indexes may run from 0 to
            // idTextures.Length. With three entries, slots 0 to 3 exist and one stays free, for
            // example for the white pixel. Slots that no entry uses stay null.
            textures = new Texture2D[idTextures.Length+1];
            silhouettes = new Texture2D[idTextures.Length + 1];
            silhouetteIsSet = new bool[idTextures.Length+1];
            int i;
            for (i = 0; i < idTextures.Length; i++)
            {
                int index = idTextures[i].Index;
                textures[index] = gameRef.Content.Load<Texture2D>(folder + "/" + idTextures[i].FileName);
                if (idTextures[i].CreateSilhouette)
                {
                    silhouetteIsSet[index] = true;
                    silhouettes[index] = new Texture2D(gameRef.GraphicsDevice, textures[index].Width, textures[index].Height);
                    Color[] colors = new Color[textures[index].Width*textures[index].Height];
                    textures[index].GetData<Color>(colors);
                    for (int j = 0; j < colors.Length; j++)
                    {
                        // Color is replaced by white while alpha is kept, so a pixel (30, 60, 90,
                        // 128) becomes (255, 255, 255, 128) and the copy shows only the sprite's
                        // shape.
                        colors[j] = new Color(255, 255, 255, (int)colors[j].A);
                    }
                    silhouettes[index].SetData<Color>(colors);
                }
                else { silhouetteIsSet[index] = false; }
            }
            WhitePixel = new Texture2D(Game2D.graphics.GraphicsDevice, 1, 1);
            Color[] white = { Color.White };
            WhitePixel.SetData<Color>(white);
            // The shorter constructor passes -1, which skips this step so no slot is overwritten.
            if ((int)whitePixelTextureIndex>=0)
            {
                textures[(int)whitePixelTextureIndex] = WhitePixel;
            }
        }
        public Texture2D get(object index)
        {
            return textures[(int)index];
        }
        public Texture2D this[object index]
        {
            get { return get(index); }
        }
        public Texture2D getSilhouette(object index)
        {
            return silhouettes[(int)index];
        }
        public bool hasSilhouette(object index)
        {
            if ((int)index < 0) { return false; }
            return silhouetteIsSet[(int)index];
        }
    }
}
