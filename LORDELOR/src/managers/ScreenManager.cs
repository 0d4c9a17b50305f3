/*
 * Keeps the screen geometry of a 2D game. It clamps a requested window size, works out a virtual
 * resolution, the part of it actually shown (RealScreenSize) and whether black bars are needed,
 * then pushes these to the Resolution helper, the graphics device and the saved options. A derived
 * class calls initialize, then initializeStandards, which runs setScreen. setScreen and
 * setFullScreenIfPossible both end in resetScreen, which makes the GUI and draw managers rebuild
 * resolution-dependent state. Each update eases Camera toward CameraTarget, and map and screen
 * coordinates differ only by Camera. draw issues the debug camera readout, the bars around the
 * original virtual area and the current screen text.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using LORDELOR.managers.draw;
using LORDELOR.common;

namespace LORDELOR.managers
{
    public class ScreenManager
    {
        /// <summary>
        /// Read once, when the type is first used, from the default adapter's current display mode.
        /// setScreen caps window sizes to these, and full screen is only allowed at exactly this
        /// size.
        /// </summary>
        public static int DeviceWidth = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width;
        public static int DeviceHeight = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height;

        //Other
        private Point virtualScreenSize;
        private Point realScreenSize;
        private Point windowSize;
        private Point minimalWindowSize;
        private bool useRenderOffset;

        /// <summary>
        /// Virtual size given to initializeStandards. setScreen starts from it on every call, so a
        /// virtual size widened by an earlier large window does not carry over.
        /// </summary>
        private Point originalVirtualScreenSize;


        public Point VirtualScreenSize
        {
            get { return virtualScreenSize; }
        }

        public Point VirtualScreenSizeHalf
        {
            get { return new Point(virtualScreenSize.X / 2, virtualScreenSize.Y / 2); }
        }

        public Point RealScreenSize
        {
            get { return realScreenSize; }
        }

        public Point RealScreenSizeHalf
        {
            get { return new Point(realScreenSize.X / 2, realScreenSize.Y / 2); }
        }

        public Point WindowSize
        {
            get { return windowSize; }
        }

        public Point MinimalWindowSize
        {
            get { return new Point(minimalWindowSize.X, minimalWindowSize.Y); }
        }

        public bool UseRenderOffset
        {
            get { return useRenderOffset; }
        }

        /// <summary>
        /// Centres a 768-pixel-square area in the window. A 1024x600 window gives (128, 0), because
        /// the negative Y half is clamped to zero. drawOffScreen uses this as the bar thickness.
        /// </summary>
        public Vector2 RenderOffset
        {
            get { return new Vector2(Math.Max(0f, (WindowSize.X - 768) / 2f), Math.Max(0f, (WindowSize.Y - 768) / 2f)); }
        }

        /// <summary>
        /// Takes the smaller of the original and current virtual heights and subtracts the shown
        /// height. With original 768 and real 600 it is 168, and at that camera Y map row 768 lands
        /// on screen row 600, the bottom of the shown area.
        /// </summary>
        public float BottomCameraPosition
        {
            get { return Math.Min(originalVirtualScreenSize.Y, VirtualScreenSize.Y) - RealScreenSize.Y; }
        }


        //Camera Params
        public Vector2 Camera;

        public bool PlayerCameraMovementEnabled;
        public Vector2 CameraTarget;
        public float CameraTargetMoveFactor;


        // Screenmanager Params
        private bool bigScreenX;
        private bool bigScreenY;
        private bool scaled;
        private bool currentFullScreen;
        public bool BigScreenX
        {
            get { return bigScreenX; }
        }

        public bool BigScreenY
        {
            get { return bigScreenY; }
        }
        public bool CurrentFullScreen 
        {  
            get { return currentFullScreen; }
        }


        public ScreenManager() {
           
        }

        public virtual void initialize()
        {

            // Initialize Camera
            Camera = new Vector2(0.0f, 0.0f);
            PlayerCameraMovementEnabled = true;
            CameraTarget = new Vector2(Camera.X, Camera.Y);
            CameraTargetMoveFactor = 0.04f;

            currentFullScreen = false;
        }


		/// <summary>
		/// With useDefault, the caller's window size and full screen flag are replaced by the
		/// device resolution in full screen. Call this before any other setScreen call, because
		/// setScreen builds on originalVirtualScreenSize and clamps against minimalWindowSize, and
		/// both are set here.
		/// </summary>
		protected void initializeStandards(Point virtSize, Point winSize, bool fullScreen, bool scale, Point minimalSize, bool useDefault) {
            if (useDefault)
            {
                fullScreen = true;
                winSize = new Point(DeviceWidth, DeviceHeight);
            }


            originalVirtualScreenSize = new Point(virtSize.X, virtSize.Y);
			scaled = scale;

			minimalWindowSize = minimalSize;

            setScreen(winSize, fullScreen);
		}

        public virtual void initializeScreenTexts()
        {
            
        }

        // Changes Screen 
        public void setScreen(Point winSize, bool fullScreen)
        {
            Point vSize = new Point(originalVirtualScreenSize.X, originalVirtualScreenSize.Y);


            // Set Minimal window size
            if (winSize.X < minimalWindowSize.X)
            {
                winSize = new Point(minimalWindowSize.X, winSize.Y);
            }
            if (winSize.Y < minimalWindowSize.Y)
            {
                winSize = new Point(winSize.X, minimalWindowSize.Y);
            }

            // The device cap runs after the minimum, so the device size wins when the minimum
            // exceeds the display. A minimum of 800x600 on a 1920x1080 display turns a requested
            // 640x2000 into 800x1080.
            if (winSize.X > DeviceWidth)
            {
                winSize = new Point(DeviceWidth, winSize.Y);
            }
            if (winSize.Y > DeviceHeight)
            {
                winSize = new Point(winSize.X, DeviceHeight);
            }

            // Scaled mode keeps the virtual size fixed. The shown area is the whole virtual size
            // as soon as the window is larger on either axis; otherwise it equals the window.
            if (scaled)
            {
                virtualScreenSize = vSize;
                windowSize = winSize;

                if (windowSize.X > virtualScreenSize.X || windowSize.Y > virtualScreenSize.Y)
                {
                    realScreenSize = new Point(virtualScreenSize.X, virtualScreenSize.Y);
                }
                else
                {
                    realScreenSize = windowSize;
                }
            }
            else
            {
                // Unscaled mode handles each axis on its own. Where the window is larger, the
                // virtual size grows to the window on that axis, the shown area stays at the
                // original size and the offset and big-screen flags are set; otherwise the shown
                // area equals the window. Original 768x768 with a 1024x600 window gives virtual
                // 1024x768, real 768x600, bigScreenX true and bigScreenY false.
                virtualScreenSize = vSize;
                windowSize = winSize;

                useRenderOffset = false;


                //X-Size
                if (windowSize.X > virtualScreenSize.X)
                {
                    bigScreenX = true;
                    useRenderOffset = true;

                    virtualScreenSize = new Point(windowSize.X, virtualScreenSize.Y);
                    realScreenSize = new Point(originalVirtualScreenSize.X, realScreenSize.Y);
                }
                else
                {
                    bigScreenX = false;
                    realScreenSize = new Point(windowSize.X, realScreenSize.Y);
                }



                //Y-Size
                if (windowSize.Y > virtualScreenSize.Y)
                {
                    // Reached when the window is taller than the virtual height, which the X
                    // branch above left at its original value.
                    bigScreenY = true;
                    useRenderOffset = true;

                    virtualScreenSize = new Point(virtualScreenSize.X, windowSize.Y);
                    realScreenSize = new Point(realScreenSize.X, originalVirtualScreenSize.Y);
                }
                else
                {
                    bigScreenY = false;
                    realScreenSize = new Point(realScreenSize.X, windowSize.Y);
                }
            }

            // Full screen is kept only when the clamped window matches the device resolution
            // exactly; otherwise the window stays windowed.
            fullScreen = fullScreen && fullScreenPossible(windowSize);




            //Set Resolution
			Resolution.Init(ref Game2D.graphics);
			Resolution.SetVirtualResolution(virtualScreenSize.X, virtualScreenSize.Y);
			Resolution.SetResolution(windowSize.X, windowSize.Y, fullScreen);


            currentFullScreen = fullScreen;
            resetScreen();


            
            // Saves the effective size and flag, taken after clamping and the full screen check,
            // into the shared options.
            Manager2D.Opts.FullScreen = fullScreen;
            Manager2D.Opts.ResolutionX = windowSize.X;
            Manager2D.Opts.ResolutionY = windowSize.Y;


            // Hook for derived classes, called once all screen state and options hold the new
            // values.
            changedScreenSettings();
        }

        protected virtual void changedScreenSettings()
        {
            
        }        
        
        

        



        public void setFullScreenIfPossible(bool fullScreen)
        {
            // Switching full screen off is always applied. Switching it on only happens when the
            // current window already equals the device size. The virtual resolution and window
            // size are left unchanged.
            if (!fullScreen || fullScreenPossible())
            {
                Resolution.SetResolution(WindowSize.X, WindowSize.Y, fullScreen);
                currentFullScreen = fullScreen;
                resetScreen();
                Manager2D.Opts.FullScreen = fullScreen;
            }
        }

        public bool fullScreenPossible()
        {
            return fullScreenPossible(WindowSize);
        }

        public bool fullScreenPossible(Point size)
        {
            // Both axes must match exactly, so a size even one pixel smaller rules out full
            // screen.
            return (size.X == DeviceWidth && size.Y == DeviceHeight);
        }


        public void resetScreen()
        {
            // The GUI manager is reset before the back buffer takes WindowSize and the draw
            // manager after ApplyChanges, so WindowSize must already hold the new size when this
            // runs.
            Manager2D.GuiManager.resetResolutionDependentSettings();

            // Sets new window size
            Game2D.graphics.PreferredBackBufferWidth = WindowSize.X;
            Game2D.graphics.PreferredBackBufferHeight = WindowSize.Y;
            Game2D.graphics.ApplyChanges();

            Manager2D.DrawManager.reset();
        }










        //Methods



        public Vector2 mapCoordToScreenCoord(Vector2 mapCoord)
        {
            // Subtracts the camera and rounds to whole pixels. A map point (100.6, 50) with Camera
            // (20, 0) becomes (81, 50). The reverse mapping below adds Camera back without
            // rounding.
            return new Vector2((float)Math.Round(mapCoord.X - Camera.X), (float)Math.Round(mapCoord.Y - Camera.Y));
        }

        public Line mapCoordToScreenCoord(Line mapCoord)
        {
            return new Line(mapCoordToScreenCoord(new Vector2(mapCoord.P1.X, mapCoord.P1.Y)), mapCoordToScreenCoord(new Vector2(mapCoord.P2.X, mapCoord.P2.Y)));
        }

        public Vector2 screenCoordToMapCoord(Vector2 screenCoord)
        {
            return new Vector2(screenCoord.X + Camera.X, screenCoord.Y + Camera.Y);
        }

        public bool isScreenCoordOnMap(Vector2 screenCoord)
        {
            Vector2 mapPosition = screenCoordToMapCoord(screenCoord);

            // Bounds are inclusive, so a point exactly at the map size still counts as on the map.
            return (mapPosition.X >= 0 && mapPosition.X <= Manager2D.MapManager.MapSize.X && mapPosition.Y >= 0 && mapPosition.Y <= Manager2D.MapManager.MapSize.Y);
        }


        // Returns true if at least one edge of the area lies within the screen range
        public bool isScreenCoordOnScreen(Vector2 screenCoord, Vector2 size)
        {

            //Checks if vector is in rect at least on of the four points
            Rectangle r = new Rectangle((int)screenCoord.X, (int)screenCoord.Y, (int)size.X, (int)size.Y);

            // Each edge is tested only against its own axis. A 100x100 rectangle at (-500, 10)
            // passes because its top, 10, lies within the shown height, even though the whole
            // rectangle is left of the screen.
            if ((r.Top >= 0 && r.Top <= realScreenSize.Y) ||
                (r.Right >= 0 && r.Right <= realScreenSize.X) ||
                (r.Bottom >= 0 && r.Bottom <= realScreenSize.Y) ||
                (r.Left >= 0 && r.Left <= realScreenSize.X))
            {
                return true;
            }
            return false;
        }

        // Returns true, if mapCoord is on the currently visible part of the map
        public bool isMapCoordOnScreen(Vector2 mapCoord)
        {
            Vector2 screenCoord = mapCoordToScreenCoord(mapCoord);
            // The rounded screen coordinate must lie within the shown area, with all four bounds
            // inclusive.
            return (screenCoord.X >= 0 && screenCoord.X <= realScreenSize.X && screenCoord.Y >= 0 && screenCoord.Y <= realScreenSize.Y);
        }

        public bool isMapCoordOnMap(Vector2 mapCoord)
        {
            return Manager2D.MapManager.isMapCoordOnMap(mapCoord);
        }








        //Game-Methods

        public virtual void update(GameTime gameTime)
        {
            //Camera Position Update
            if (Camera.X != CameraTarget.X || Camera.Y != CameraTarget.Y)
            {
                Vector2 direction = CameraTarget - Camera;
                // Snaps to the target when closer than 3 pixels. Otherwise it moves a fixed
                // fraction of the remaining distance each update, so motion slows near the target:
                // 100 pixels away with factor 0.04 moves 4, then 3.84, and so on.
                if (direction.Length() < 3)
                {
                    Camera = CameraTarget;
                }
                else
                {
                    Vector2 move = new Vector2(direction.X * CameraTargetMoveFactor, direction.Y * CameraTargetMoveFactor);
                    Camera = Camera + move;
                    // Shifts the GUI cursor by the same step. The snap above does not shift it.
                    Manager2D.GuiManager.CursorPosition = Manager2D.GuiManager.CursorPosition + move;
                }
            }
        }

        public virtual void draw(GameTime gameTime, int cameraId)
        {
            if (Manager2D.DebugManager.ShowCameraCoordinates)
            {
                Manager2D.DrawManager.drawText(Manager2D.DebugManager.NormalFont, "X/Y: " + Camera.X + "/" + Camera.Y, new Vector2(10, 5), Color.Yellow, Manager2D.DrawManager.DebugLayer);
            }
        }


        // Current Screen Text
        public int CurrentScreenText = -1;
        /// <summary>
        /// CurrentScreenText selects one entry of this list by index. At -1, with a null list, or
        /// with an index past the end, no text is drawn.
        /// </summary>
        public List<ScreenText> ScreenTexts;
        /// <summary>
        /// Updated only while a screen text is shown. Its Current value becomes that text's uniform
        /// scale.
        /// </summary>
        public Interpolation ScreenTextScale = new Interpolation(1, 0.001f, 3);

        public void draw(GameTime gameTime)
        {
            // The overridable draw runs first, so the bars and screen text are issued after its
            // draw calls.
            this.draw(gameTime, 0);

            // Bars are drawn only when unscaled mode found the window larger than the original
            // virtual size on some axis.
            if (BigScreenX || BigScreenY)
                drawOffScreen();



            if (CurrentScreenText >= 0)
            {
                if (ScreenTexts != null && CurrentScreenText < ScreenTexts.Count)
                {
                    ScreenTextScale.update(gameTime);
                    ScreenTexts[CurrentScreenText].Scale = new Vector2(ScreenTextScale.Current, ScreenTextScale.Current);
                    ScreenTexts[CurrentScreenText].draw(gameTime);
                }
            }

        }






        private void drawOffScreen()
        {
            // Four black rectangles frame the original virtual area at negative or beyond-edge
            // coordinates. The side bars span the full height including both offsets, while top
            // and bottom cover only the original width, so each corner is covered once. With
            // offset (128, 0) and 768x768, the side bars are 128x768 at x -128 and x 768, and the
            // top and bottom bars have zero height.
            Vector2 p = RenderOffset;

            //x < 0 (left)
            drawOffScreenPart(-p.X, -p.Y, (p.X), p.Y * 2 + originalVirtualScreenSize.Y);

            //x > 0 (right)
            drawOffScreenPart(originalVirtualScreenSize.X, -p.Y, p.X, p.Y * 2 + originalVirtualScreenSize.Y);

            //y < 0 (top)
            drawOffScreenPart(0, -p.Y, originalVirtualScreenSize.X, p.Y);

            //y > 0 (bottom)
            drawOffScreenPart(0, originalVirtualScreenSize.Y, originalVirtualScreenSize.X, p.Y);

        }


        /// <summary>
        /// Stretches the white pixel texture to the given size, tinted black, on the off-screen
        /// layer, so each call fills one rectangle.
        /// </summary>
        private void drawOffScreenPart(float positionX, float positionY, float sizeX, float sizeY)
        {
                Manager2D.DrawManager.drawSpriteExt(
                    Manager2D.DrawManager.Textures.WhitePixel, 
                    new Vector2(positionX, positionY), 
                    null, 
                    Color.Black, 
                    0, 
                    Vector2.Zero, 
                    new Vector2(sizeX, sizeY), 
                    SpriteEffects.None, 
                    Manager2D.DrawManager.OffScreenLayer);
        }


        /// <summary>
        /// Scale is the zero vector until ScreenManager.draw assigns it just before each draw.
        /// </summary>
        public class ScreenText
        {
            public SpriteFont Font;
            public string Text;
            public Vector2 Position;
            public Color FontColor;
            public int Layer;
            public Vector2 Scale;
            public Vector2 Origin;

            public ScreenText(SpriteFont font, string text, Vector2 position, Color fontColor, int layer)
            {
                Font = font;
                Text = text;
                Position = position;
                FontColor = fontColor;
                Layer = layer;

                // The origin is half the measured size, and draw adds it back to Position, so
                // Position stays the top-left corner at scale 1 and scaling grows the text about
                // its centre. A 200x40 text at (100, 100) is drawn around (200, 120).
                Vector2 stringMiddle = font.MeasureString(text);
                Origin = new Vector2(stringMiddle.X / 2, stringMiddle.Y / 2);
            }

            public void draw(GameTime gameTime)
            {
                Manager2D.DrawManager.drawTextExt(Font, Text, Position + Origin, FontColor, 0, Origin, Scale, SpriteEffects.None, Layer);
            }
        }



        public virtual void onExit(GameTime gameTime)
        {
            
        }



     
        
    }

}
