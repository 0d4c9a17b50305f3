/*
 * Keeps the real window size and the virtual size in static fields and derives a letterboxed
 * viewport and a scale matrix from them. Init must run first, since every other call reaches the
 * device manager it stores. Each setter marks the cached matrix dirty, so the next
 * getTransformationMatrix rebuilds it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace LORDELOR.managers
{
    // Draws a virtual screen of fixed size into the real window: the virtual screen is scaled to the
    // largest size that keeps its aspect, the rest of the window is filled with BackgroundColor
    public static class Resolution
    {
        public static Color BackgroundColor = Color.Black;

        private static GraphicsDeviceManager device;
        private static int width, height;
        private static int virtualWidth, virtualHeight;
        private static Matrix scaleMatrix;
        private static bool dirtyMatrix = true;


        public static void Init(ref GraphicsDeviceManager deviceManager)
        {
            device = deviceManager;
            width = device.PreferredBackBufferWidth;
            height = device.PreferredBackBufferHeight;
            // Until SetVirtualResolution is called, the virtual size equals the window, so the
            // scale is 1.
            virtualWidth = width;
            virtualHeight = height;
            dirtyMatrix = true;
        }

        public static void SetVirtualResolution(int w, int h)
        {
            virtualWidth = w;
            virtualHeight = h;
            dirtyMatrix = true;
        }

        public static void SetResolution(int w, int h, bool fullScreen)
        {
            width = w;
            height = h;
            device.PreferredBackBufferWidth = w;
            device.PreferredBackBufferHeight = h;
            device.IsFullScreen = fullScreen;
            device.ApplyChanges();
            dirtyMatrix = true;
        }

        public static Matrix getTransformationMatrix()
        {
            if (dirtyMatrix)
            {
                // Viewport width over virtual width equals the fitted scale, up to pixel rounding.
                float scale = getViewport().Width / (float)virtualWidth;
                scaleMatrix = Matrix.CreateScale(scale, scale, 1f);
                dirtyMatrix = false;
            }
            return scaleMatrix;
        }

        // clears the whole window, then restricts drawing to the scaled virtual screen
        public static void BeginDraw()
        {
            // The full-window viewport is set first so that Clear also fills the bars outside the
            // virtual screen.
            device.GraphicsDevice.Viewport = new Viewport(0, 0, width, height);
            device.GraphicsDevice.Clear(BackgroundColor);
            device.GraphicsDevice.Viewport = getViewport();
        }

        private static Viewport getViewport()
        {
            // For a 1920x1200 window and a 1280x720 virtual screen: scale is min(1.5, 1.667) =
            // 1.5, size 1920x1080, viewport at (0, 60) with bars of 60 px above and below.
            float scale = System.Math.Min(width / (float)virtualWidth, height / (float)virtualHeight);
            int w = (int)(virtualWidth * scale);
            int h = (int)(virtualHeight * scale);
            return new Viewport((width - w) / 2, (height - h) / 2, w, h);
        }
    }
}
