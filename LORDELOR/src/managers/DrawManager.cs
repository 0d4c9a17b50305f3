using System;
using System.Collections.Generic;

using System.Linq;
using System.Linq.Expressions;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using LORDELOR.managers.draw;

namespace LORDELOR.managers
{
    /// <summary>
    /// The manager class for drawing 
    /// </summary>
    public class DrawManager
    {
        /// <summary>
        /// types of layers
        /// </summary>
        public enum LayerType
        {
            Map,
            Interface
        }

        /// <summary>
        /// types of the Layers
        /// </summary>
        protected LayerType[] layerTypes;

        

        /// <summary>
        /// the layer number that is used to draw textual debug information onto the screen
        /// </summary>
        private int debugLayer;

        /// <summary>
        /// The DebugLayer... no further comments needed!
        /// </summary>
        public int DebugLayer { get { return debugLayer; } }

        /// <summary>
        /// the layer number that is used to generate images that are not displayed on the screen, but rendered to the texture instead
        /// </summary>
        private int offScreenLayer;

        /// <summary>
        /// The OffScreenLayer... no further comments needed!
        /// </summary>
        public int OffScreenLayer { get { return offScreenLayer; } }

        /// <summary>
        /// the list of drawables that need to be processed to draw the scene
        /// </summary>
        protected List<Drawable>[] drawTasks;

        /// <summary>
        /// the spritebatch object - used for batch operations
        /// </summary>
        protected static SpriteBatch spriteBatch;

        /// <summary>
        /// the sprite sort mode provided to the stock spritebatch instance is stored here
        /// </summary>
        protected SpriteSortMode spriteSortMode;

        /// <summary>
        /// the base blend state provided to the stock spritebatch instance is stored here
        /// </summary>
        protected BlendState blendState;

        /// <summary>
        /// the rendertarget on which the screen should be rendered at first
        /// </summary>
        private RenderTarget2D renderTarget;

        /// <summary>
        /// should the drawmanager render the current scene onto the rendertarget first? 
        /// false is only valid for games where no shaders are going to be used
        /// as soon as a shader is used this has to be true or the screen isnt going to be updates as expected
        /// (probably no update at all)
        /// </summary>
        protected bool useRenderTarget;

        /// <summary>
        /// texture of the rendered scene
        /// </summary>
        private Texture2D renderTexture;

        /// <summary>
        /// background color of the application
        /// </summary>
        protected Color backgroundColor
        {
            get
            {
                return Resolution.BackgroundColor;
            }
            set
            {
                Resolution.BackgroundColor = value;
            }
        }

        public delegate void DrawDelegate();

        /// <summary>
        /// the manager to handle all textures
        /// </summary>
        public TextureHandler Textures;

        /// <summary>
        /// the manager to handle all fonts
        /// </summary>
        public FontHandler Fonts;

        /// <summary>
        /// the manager to handle all particles
        /// </summary>
        public draw.particle.ParticleHandler Particles;

        /// <summary>
        /// the manager to all shaders needed to draw the game
        /// </summary>
        public ShaderSet Shaders;

        /// <summary>
        /// standard constructor
        /// </summary>
        protected DrawManager() 
        { 
        }

        /// <summary>
        /// the init method for the drawmanager
        /// loads needed textures, sets the background color
        /// and initializes some variables needed to draw a scene
        /// </summary>
        /// <param name="gameRef">reference to the standard game class used in the programm</param>
        public virtual void initialize(Game2D gameRef)
        {
            // black background color
            backgroundColor = Color.Black;
            // should drawn scene be passed to a rendertarget first? this is true to apply shaders and filters onto the whole scene
            useRenderTarget = true;
            // set the sprite sorting order of all textures to deferred, 
            // this means first drawn sprites are rendered a first, then the following ones, the next following ones,...
            spriteSortMode = SpriteSortMode.Deferred;
            // blending the textures means defining which parts of the colors of which sprite have to be taken or mixed together to have either
            // transparencies or lighting or other effects
            // we are using BlendState.NonPremultiplied as the default works without any effects
            blendState = BlendState.NonPremultiplied; 
            initializeShader();

            // reset the draw layers for the new scene
            reset();
        }

        /// <summary>
        /// initializes the layers defined in the given array as interface layers
        /// </summary>
        /// <param name="interfaceLayers">defines all the layers which are supposed to be interface layer</param>
        /// <param name="totalLayerCount">defines the total amount of layers of the game</param>
        /// <param name="debugLayer">defines the layer which is used to draw the debug-information</param>
        /// <param name="offScreenLayer">defines the layer which is used to draw offscreen images</param>
        protected void initializeLayers(int[] interfaceLayers, int totalLayerCount, int debugLayer, int offScreenLayer)
        {
            this.debugLayer = debugLayer;
            this.offScreenLayer = offScreenLayer;
            layerTypes = new LayerType[totalLayerCount];
            foreach (int layer in interfaceLayers)
            {
                layerTypes[layer] = LayerType.Interface;
            }
        }

        /// <summary>
        /// initializes the spritebatch to the current graphics device
        /// </summary>
        public static void initializeSpriteBatch()
        {
            spriteBatch = new SpriteBatch(Game2D.graphics.GraphicsDevice);
        }

        /// <summary>
        /// initializes the shaders (if shaders are activated, this is just a pointer to the non container doInitializeShader call)
        /// </summary>
        private void initializeShader()
        {
            if (Manager2D.Opts.Shaders)
            {
                doInitializeShader();
            }
        }
        
        /// <summary>
        /// loads the shaders for the gameplay
        /// </summary>
        protected virtual void doInitializeShader()
        {
        }

        /// <summary>
        /// do all the necessary things to start drawing the screen
        /// </summary>
        public void reset()
        {
            if (useRenderTarget)
            {
                //get the current presentation parameters - necessary for new rendertarget
                PresentationParameters pp = Game2D.graphics.GraphicsDevice.PresentationParameters;

                // and reconstruct the rendertarget depending on the current resolution
                renderTarget = new RenderTarget2D(Game2D.graphics.GraphicsDevice, Manager2D.ScreenManager.WindowSize.X,
                    Manager2D.ScreenManager.WindowSize.Y, false, Game2D.graphics.GraphicsDevice.DisplayMode.Format,
                        DepthFormat.Depth24);
            }
        }

        /// <summary>
        /// check if the given draw layer type is of the given type
        /// </summary>
        /// <param name="layer">draw layer index</param>
        /// <param name="type">type to check for</param>
        /// <returns>true if the draw layer is of the type</returns>
        public bool checkLayerType(int layer, LayerType type)
        {
            return layerTypes[layer] == type;
        }

        /// <summary>
        /// add a spritebatch operation onto the list
        /// </summary>
        /// <param name="blendState">restart with this blendstate</param>
        /// <param name="layer">draw layer</param>
        public void spriteBatchOperation(BlendState blendState, int layer)
        {
            drawTasks[layer].Add(new DrawBatchOperation(blendState));
        }

        /// <summary>
        /// draw a sprite onto the screen colored in white
        /// </summary>
        /// <param name="texture">texture to draw</param>
        /// <param name="position">destination position</param>
        /// <param name="source">source position in texture</param>
        /// <param name="layer">draw layer</param>
        public void drawSprite(Texture2D texture, Vector2 position, Rectangle? source, int layer)
        {
            drawSpriteExt(texture, position, source, Color.White, 0.0f, Vector2.Zero, Vector2.One, SpriteEffects.None, layer);
        }

        /// <summary>
        /// draw a sprite onto the screen colored in white, the draw layer given as an enum value
        /// </summary>
        public void drawSprite(Texture2D texture, Vector2 position, Rectangle? source, object layer)
        {
            drawSprite(texture, position, source, (int)layer);
        }

        /// <summary>
        /// draw a sprite onto the screen colored in the given color
        /// </summary>
        /// <param name="texture">texture to draw</param>
        /// <param name="position">destination position</param>
        /// <param name="source">source position in texture</param>
        /// <param name="color">color to recolor that texture with</param>
        /// <param name="layer">draw layer</param>
        public void drawSpriteColored(Texture2D texture, Vector2 position, Rectangle? source, Color color, int layer)
        {
            drawSpriteExt(texture, position, source, color, 0.0f, Vector2.Zero, Vector2.One, SpriteEffects.None, layer);
        }

        /// <summary>
        /// draw a sprite onto the screen with the given parameters
        /// </summary>
        /// <param name="texture">texture to draw</param>
        /// <param name="destination">destination rectangle</param>
        /// <param name="source">source position in texture</param>
        /// <param name="color">color to recolor that texture with</param>
        /// <param name="rotation">rotation of the texture</param>
        /// <param name="origin">origin of the texture - which point defines the drawing coordinates</param>
        /// <param name="scale">image scaling</param>
        /// <param name="spriteEffects">any sprite effects defined for this texture - like mirroring</param>
        /// <param name="layer">draw layer</param>
        public void drawSpriteDest(Texture2D texture, Rectangle? destination, Rectangle? source, 
            Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects spriteEffects, int layer)
        {
            Rectangle? _destination = null;
            if (destination.HasValue)
            {
                Vector2 pos = convert(new Vector2(destination.Value.X, destination.Value.Y), layer);
                _destination = new Rectangle((int)pos.X, (int)pos.Y, destination.Value.Width, destination.Value.Height);
            }
            drawTasks[layer].Add(new DrawTextureParams(texture, Vector2.Zero, _destination, source, color, rotation, origin, scale, spriteEffects));
        }

        /// <summary>
        /// draw a sprite onto the screen with the given parameters
        /// </summary>
        /// <param name="texture">texture to draw</param>
        /// <param name="position">destination rectangle</param>
        /// <param name="source">source position in texture</param>
        /// <param name="color">color to recolor that texture with</param>
        /// <param name="rotation">rotation of the texture</param>
        /// <param name="origin">origin of the texture - which point defines the drawing coordinates</param>
        /// <param name="scale">image scaling</param>
        /// <param name="spriteEffects">any sprite effects defined for this texture - like mirroring</param>
        /// <param name="layer">draw layer</param>
        public void drawSpriteExt(Texture2D texture, Vector2 position, Rectangle? source, 
            Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects spriteEffects, int layer)
        {
            drawTasks[layer].Add(new DrawTextureParams(texture, convert(position, layer), null, source, color, rotation, origin, scale, spriteEffects));
        }

        /// <summary>
        /// draw a sprite onto the screen with the given parameters, the draw layer given as an enum value
        /// </summary>
        public void drawSpriteExt(Texture2D texture, Vector2 position, Rectangle? source,
            Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects spriteEffects, object layer)
        {
            drawSpriteExt(texture, position, source, color, rotation, origin, scale, spriteEffects, (int)layer);
        }

        /// <summary>
        /// draw a text onto the screen
        /// </summary>
        /// <param name="font">font to use for rendering the text</param>
        /// <param name="text">text to be written</param>
        /// <param name="position">position to draw text at</param>
        /// <param name="color">color of the text</param>
        /// <param name="layer">draw layer</param>
        public void drawText(SpriteFont font, string text, Vector2 position, Color color, int layer)
        {
            drawTasks[layer].Add(new DrawStringParams(font, text, convert(position, layer), color, 0.0f, Vector2.Zero, Vector2.One, SpriteEffects.None));
        }

        /// <summary>
        /// draw a text onto the screen
        /// </summary>
        /// <param name="font">font to use for rendering the text</param>
        /// <param name="text">text to be written</param>
        /// <param name="position">position to draw text at</param>
        /// <param name="color">color of the text</param>
        /// <param name="rotation">the rotation of the text</param>
        /// <param name="origin">the origin the text is drawn "around"/at</param>
        /// <param name="scale">the scaling factor for the text drawing</param>
        /// <param name="spriteEffects">SpriteEffects like Mirroring</param>
        /// <param name="layer">draw layer</param>
        public void drawTextExt(SpriteFont font, string text, Vector2 position, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects spriteEffects, int layer)
        {
            drawTasks[layer].Add(new DrawStringParams(font, text, convert(position, layer), color, rotation, origin, scale, spriteEffects));
        }

        /// <summary>
        /// draw a text onto the screen, the draw layer given as an enum value
        /// </summary>
        public void drawTextExt(SpriteFont font, string text, Vector2 position, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects spriteEffects, object layer)
        {
            drawTextExt(font, text, position, color, rotation, origin, scale, spriteEffects, (int)layer);
        }

        /// <summary>
        /// add a delegate method to the draw list
        /// </summary>
        /// <param name="drawDelegate">delegate method to set into the draw list</param>
        /// <param name="layer">draw layer</param>
        public void drawDelegate(DrawDelegate drawDelegate, int layer) 
        {
            drawTasks[layer].Add(new DrawExtern(drawDelegate));
        }

        /// <summary>
        /// convert the position on a layer which is dependant on the map, into a 
        /// screen position
        /// </summary>
        /// <param name="position">map based position</param>
        /// <param name="layer">draw layer</param>
        /// <returns>screen based position</returns>
        public Vector2 convert(Vector2 position, int layer)
        {
            if (layerTypes[layer]!=LayerType.Interface) 
                return Manager2D.ScreenManager.mapCoordToScreenCoord(position);
            else 
                return position;
        }

        /// <summary>
        /// update routine of the drawmanager
        /// </summary>
        /// <param name="gameTime">the gametime for time management</param>
        public virtual void update(GameTime gameTime)
        {
            if (Shaders != null)
                Shaders.update(gameTime);
            if (Particles != null)
                Particles.update(gameTime);
        }

        /// <summary>
        /// this is called during the draw method execution <br />
        /// must be used to draw stock stuff without shaders onto the framebuffer using a stock spritebatch <br />
        /// the drawn stuff does not be affected by shaders but will always be displayed without using the render target
        /// </summary>
        public virtual void draw(GameTime gameTime)
        {
            if (Particles!=null)
                Particles.draw(gameTime);
            drawAll();
        }

        /// <summary>
        /// this is called during the draw method execution <br />
        /// must call drawAll to draw all elements registered with the draw manager
        /// </summary>
        protected virtual void drawAll()
        {
            if (Game2D.CurrentPlatform == Game2D.Platform.Linux)
            {
                Manager2D.ScreenManager.resetScreen();
            }

            Game2D.graphics.GraphicsDevice.Clear(Color.Black);
            spriteBatchStart(spriteBatch, false);

            foreach (List<Drawable> taskList in drawTasks)
            {
                foreach (Drawable drawable in taskList)
                {
                    // drawing strings
                    if (drawable.DrawType == Drawable.Type.String)
                    {
                        DrawStringParams drawString = (DrawStringParams)drawable;
                        spriteBatch.DrawString(drawString.Font, drawString.Text, drawString.Position, drawString.Color,
                            drawString.Rotation, drawString.Origin, drawString.Scale, drawString.SpriteEffects, 1.0f);
                    }
                    // drawing textures
                    else if (drawable.DrawType == Drawable.Type.Texture)
                    {
                        DrawTextureParams drawTexture = (DrawTextureParams)drawable;
                        Rectangle? dest = drawTexture.Destination;
                        if (dest == null)
                        {
                            // source rect is allowed in this case
                            spriteBatch.Draw(drawTexture.Texture, drawTexture.Position, drawTexture.Source, drawTexture.Color,
                                drawTexture.Rotation, drawTexture.Origin, drawTexture.Scale, drawTexture.SpriteEffects, 1.0f);
                        }
                        else
                        {
                            // the scaling is already inbuild into the destination rectangle
                            // source rect is allowed in this case as well
                            spriteBatch.Draw(drawTexture.Texture, (Rectangle)drawTexture.Destination, drawTexture.Source, drawTexture.Color,
                                drawTexture.Rotation, drawTexture.Origin, drawTexture.SpriteEffects, 1.0f);
                        }

                    }
                    // drawing external methods
                    else if (drawable.DrawType == Drawable.Type.Extern)
                    {
                        DrawExtern d = (DrawExtern)drawable;
                        d.DrawDelegateMethod();
                    }
                    // drawing spritebatch operations
                    else if (drawable.DrawType == Drawable.Type.Operation)
                    {
                        spriteBatchEnd(spriteBatch, false);
                        blendState = ((DrawBatchOperation)drawable).BatchBlendState;
                        spriteBatchStart(spriteBatch, true);
                    }
                }
            }

            spriteBatchEnd(spriteBatch, true);
            foreach (List<Drawable> taskList in drawTasks)
            {
                taskList.Clear();
            }
        }

        /// <summary>
        /// defines the start of the spriteBatch drawing
        /// </summary>
        /// <param name="spriteBatch">the stock sprite batch</param>
        /// <param name="restart">dont reset the screen between drawings</param>
        protected virtual void spriteBatchStart(SpriteBatch spriteBatch, bool restart)
        {
            // reset the drawmanager
            if (!restart)
                Resolution.BeginDraw();

            // check if a rendertarget is to be used or not
            if (useRenderTarget)
            {
                if (!restart)
                {
                    // set rendertarget to our own rendertarget
                    Game2D.graphics.GraphicsDevice.SetRenderTarget(renderTarget);
                }

                // start the drawing process
                spriteBatch.Begin(spriteSortMode, blendState, SamplerState.PointClamp, DepthStencilState.Default,
                    RasterizerState.CullNone, null, Resolution.getTransformationMatrix());

                // set backgroundcolor
                if (!restart)
                    Game2D.graphics.GraphicsDevice.Clear(backgroundColor);
            }
            else
            {
                spriteBatch.Begin(spriteSortMode, blendState, SamplerState.PointClamp, DepthStencilState.Default, RasterizerState.CullNone,
                    Shaders!=null ? Shaders.ActiverShaderEffect : null, Resolution.getTransformationMatrix());
                if (!restart)
                    Game2D.graphics.GraphicsDevice.Clear(backgroundColor);
            }
   
        }

        /// <summary>
        /// defines the end of the spriteBatch drawing
        /// </summary>
        /// <param name="spriteBatch">the stock sprite batch</param>
        /// <param name="renderScene">draw the stuff on the rendertarget onto the actual screen</param>
        protected virtual void spriteBatchEnd(SpriteBatch spriteBatch, bool renderScene)
        {
            // end the drawing process
            spriteBatch.End();

            // if a rendertarget was used
            if (renderScene && useRenderTarget)
            {
                // we draw everything that was stored inside the rendertarget with some "posteffects". 
                // in this case we only scale/stretch it to fit the size of the screen
                ScreenManager sreenManager = Manager2D.ScreenManager;

                // reset rendertarget
                Game2D.graphics.GraphicsDevice.SetRenderTarget(null);
                // clear screen
                Game2D.graphics.GraphicsDevice.Clear(Color.Black);

                // get the texture from the renderer
                renderTexture = renderTarget;

                spriteBatch.Begin(spriteSortMode, blendState, null, null, null, Shaders!=null ? Shaders.ActiverShaderEffect : null);

                spriteBatch.Draw(renderTexture, Manager2D.ScreenManager.UseRenderOffset ? Manager2D.ScreenManager.RenderOffset : Vector2.Zero, Color.White);
                spriteBatch.End();
            }
        }

        /// <summary>
        /// method called on exit of the application
        /// </summary>
        /// <param name="gameTime">current running time of the application</param>
        public virtual void onExit(GameTime gameTime)
        {
        }
    }
}
