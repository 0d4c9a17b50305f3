/*
 * Renders a texture sprite, a text string, or both for its parent agent through
 * Manager2D.DrawManager, placed at the parent body position plus an offset. Its settings live in
 * three nested holders, and the public properties forward to them. The basic holder keeps texture
 * and font ids, source rectangle, text and layer; the position holder keeps offset and origin; the
 * effect holder keeps color, rotation, scale, sprite effect and the attached VisualEffect list.
 * Every public constructor ends in init, which resolves texture, font and silhouette from the ids
 * and binds each VisualEffect to this visual. Each frame, update advances the effects, and draw
 * recomputes position and on-screen state before calling the overridable doDraw and then the
 * visible effects.
 */
using LORDELOR.agent.visual;
using LORDELOR.managers;
using LORDELOR.managers.map;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;

namespace LORDELOR.agent
{
    public class Visual : Part
    {
        /// <summary>
        /// Resolved from TextureId by init; doDraw draws a sprite only when this is set and
        /// TextureId is not negative.
        /// </summary>
        public Texture2D Texture;
        /// <summary>
        /// Loaded from FontId by init, or assigned directly by the text constructor; a non-null
        /// font lets doDraw draw Text.
        /// </summary>
        public SpriteFont Font;
        public Texture2D SilhouetteTexture;

        /// <summary>
        /// init asks the texture store about the current TextureId even when that id is -1;
        /// SilhouetteTexture is fetched only when this is true.
        /// </summary>
        public bool HasSilhouette;
        /// <summary>
        /// Refreshed by checkForDrawing at the start of each draw, so between draws it reflects the
        /// last computed position.
        /// </summary>
        private bool isOnScreen;

        /// <summary>
        /// Parent body position plus Offset, recomputed on each draw; doDraw and subclasses read it
        /// through DrawPosition.
        /// </summary>
        private Vector2 drawPosition;

        /// <summary>
        /// Protected so subclasses can clone these holders; the properties below read and write the
        /// holder fields directly.
        /// </summary>
        protected BasicProperties basicProperties;
        protected PositionProperties positionProperties;
        protected EffectProperties effectProperties;


        public bool IsOnScreen
        {
            get { return this.isOnScreen; }
        }

        public Vector2 DrawPosition
        {
            get { return this.drawPosition; }
        }

        public int TextureId
        {
            get { return this.basicProperties.TextureId; }
            set { this.basicProperties.TextureId = value; }
        }

        public int FontId
        {
            get { return this.basicProperties.FontId; }
            set { this.basicProperties.FontId = value; }
        }

        public string Text
        {
            get { return this.basicProperties.Text; }
            set { this.basicProperties.Text = value; }
        }

        public Rectangle? Source
        {
            get { return this.basicProperties.Source; }
            set { this.basicProperties.Source = value; }
        }

        public int Layer
        {
            get { return this.basicProperties.Layer; }
            set { this.basicProperties.Layer = value; }
        }

        public Vector2 Origin
        {
            get { return this.positionProperties.Origin; }
            set { this.positionProperties.Origin = value; }
        }

        /// <summary>
        /// The getter adds Origin to the stored offset, but the setter stores the value as given,
        /// so reading and writing back is not neutral. With Origin (8,8) and stored offset (2,0),
        /// Offset reads (10,8). Assigning that value back makes the next read (18,16).
        /// </summary>
        public Vector2 Offset
        {
            get { return this.Origin + this.positionProperties.Offset; }
            set { this.positionProperties.Offset = value; }
        }

        public float Rotation
        {
            get { return this.effectProperties.Rotation; }
            set { this.effectProperties.Rotation = value; }
        }

        public Vector2 Scale
        {
            get { return this.effectProperties.Scale; }
            set { this.effectProperties.Scale = value; }
        }

        public Color TextureColor
        {
            get { return this.effectProperties.TextureColor; }
            set { this.effectProperties.TextureColor = value; }
        }

        public SpriteEffects UsedSpriteEffect
        {
            get { return this.effectProperties.UsedSpriteEffect; }
            set { this.effectProperties.UsedSpriteEffect = value; }
        }

        /// <summary>
        /// Null means no effects; update, draw, initializeEffects and clone all skip a null array.
        /// </summary>
        public VisualEffect[] VisualEffects
        {
            get { return this.effectProperties.VisualEffects; }
            set { this.effectProperties.VisualEffects = value; }
        }


        private Visual()
            : base(typeof(Visual).ToString())
        {
        }

        /// <summary>
        /// Position and effect settings start at their defaults: zero offset and origin, white
        /// color, no rotation, unit scale and no sprite effect.
        /// </summary>
        public Visual(BasicProperties basicProperties)
            : base(typeof(Visual).ToString())
        {
            this.init(basicProperties, new PositionProperties(), new EffectProperties());
        }

        /// <summary>
        /// Builds a visual with no texture or font, since BasicProperties(layer) leaves both ids at
        /// -1. The layer is unboxed to int, so it must be a boxed int or an int-based enum.
        /// </summary>
        public Visual(EffectProperties effectProperties, object layer)
            : base(typeof(Visual).ToString())
        {
            this.init(new BasicProperties(layer), new PositionProperties(), effectProperties);
        }

        public Visual(BasicProperties basicProperties, EffectProperties effectProperties)
            : base(typeof(Visual).ToString())
        {
            this.init(basicProperties, new PositionProperties(), effectProperties);
        }

        public Visual(BasicProperties basicProperties, PositionProperties positionProperties)
            : base(typeof(Visual).ToString())
        {
            this.init(basicProperties, positionProperties, new EffectProperties());
        }

        public Visual(BasicProperties basicProperties, PositionProperties positionProperties, EffectProperties effectProperties)
            : base(typeof(Visual).ToString())
        {
            this.init(basicProperties, positionProperties, effectProperties);
        }

        /// <summary>
        /// Visual part that draw a texture on the screen
        /// </summary>
        /// <param name="textureId">the index of the texture in the DrawManager.ImageCore</param>
        /// <param name="source">the source Rectangle of the texture to perform clipping</param>
        /// <param name="offset">a Vector2 offset corresponding to the distance from the origin of the visible part</param>
        /// <param name="color">the Color of the texture to be drawn</param>
        /// <param name="rotation">the rotation of the sheet in the DrawManager.SpriteBatch</param>
        /// <param name="origin">the center of the Visual Body that correspond to the 0,0 position of the DrawManager.SpriteBatch</param>
        /// <param name="scale">the scale applied on the Visual Body</param>
        /// <param name="usedSpriteEffects">the SpriteEffect to apply to the sprite during the draw</param>
        /// <param name="layer">the layer during the Visual draw time</param>
        public Visual(
            object textureId,
            Rectangle? source,
            Vector2 offset,
            Color color,
            float rotation,
            Vector2 origin,
            Vector2 scale,
            SpriteEffects usedSpriteEffects,
            object layer
            )
            : base(typeof(Visual).ToString())
        {
            // A null textureId becomes -1, giving a visual with no sprite; the layer is unboxed to
            // int.
            this.init(new BasicProperties(textureId, source, layer), new PositionProperties(offset, origin), new EffectProperties(color, rotation, scale, usedSpriteEffects));
        }

        public Visual(
            SpriteFont font,
            string text,
            Vector2 offset,
            Color color,
            float rotation,
            Vector2 origin,
            Vector2 scale,
            SpriteEffects usedSpriteEffects,
            object layer
            )
            : base(typeof(Visual).ToString())
        {
            // Both ids stay -1 here, so init loads neither texture nor font. The font is assigned
            // after init, and doDraw then draws the text because Text is non-null.
            BasicProperties textProperties = new BasicProperties(layer);
            textProperties.Text = text;
            this.init(textProperties, new PositionProperties(offset, origin), new EffectProperties(color, rotation, scale, usedSpriteEffects));
            this.Font = font;
        }

        /// <summary>
        /// Null position or effect holders are replaced with defaults, but basicProperties is
        /// dereferenced and must not be null. The holders are stored before the lookups, and
        /// effects are initialized last, after Texture, Font and the silhouette are resolved.
        /// </summary>
        private void init(BasicProperties basicProperties, PositionProperties positionProperties, EffectProperties effectProperties)
        {
            if (positionProperties == null)
            {
                positionProperties = new PositionProperties();
            }
            if (effectProperties == null)
            {
                effectProperties = new EffectProperties();
            }

            this.basicProperties = basicProperties;
            this.positionProperties = positionProperties;
            this.effectProperties = effectProperties;
            if (basicProperties.FontId >= 0)
            {
                this.Font = Manager2D.DrawManager.Fonts.get(basicProperties.FontId);
            }
            if (basicProperties.TextureId >= 0)
            {
                this.Texture = Manager2D.DrawManager.Textures.get(basicProperties.TextureId);
            }
            this.HasSilhouette = Manager2D.DrawManager.Textures.hasSilhouette(basicProperties.TextureId);
            if (this.HasSilhouette)
            {
                this.SilhouetteTexture = Manager2D.DrawManager.Textures.getSilhouette(basicProperties.TextureId);
            }
            if (effectProperties != null)
            {
                effectProperties.initializeEffects(this);
            }
        }

        /// <summary>
        /// if needed by a more specific Visual, initializes textures
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public virtual void initializeTextures(int width, int height)
        {
        }

        /// <summary>
        /// updates all the VisualEffect objects
        /// </summary>
        /// <param name="gameTime">GameTime du jeu</param>
        public virtual void update(GameTime gameTime)
        {
            // Effects advance even while the visual is off screen, since this does not depend on
            // the on-screen test made in draw.
            if (VisualEffects != null)
            {
                foreach (VisualEffect effect in VisualEffects)
                {
                    effect.update(gameTime);
                }
            }
        }

        public void draw(GameTime gameTime)
        {
            // Must run before doDraw, which reads DrawPosition; its on-screen result also decides
            // whether anything below is drawn.
            this.checkForDrawing();

            if (this.IsOnScreen)
            {
                this.doDraw(gameTime);

                // Effects are drawn after the raw visual, only while it is on screen and only when
                // their Show flag is set.
                if (VisualEffects != null)
                {
                    foreach (VisualEffect effect in VisualEffects)
                    {
                        if (effect.Show)
                        {
                            effect.draw(gameTime);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// draws the raw Visual into the SpriteBatch
        /// </summary>
        /// <param name="gameTime">GameTime du jeu</param>
        public virtual void doDraw(GameTime gameTime)
        {
            // Sprite and text are checked separately, so a visual holding both draws both with the
            // same position, color, rotation, origin, scale, sprite effect and layer.
            if (this.Texture != null && TextureId >= 0)
            {
                Manager2D.DrawManager.drawSpriteExt(this.Texture, this.DrawPosition, this.Source, this.TextureColor, this.Rotation, this.Origin, this.Scale, this.UsedSpriteEffect, this.Layer);
            }
            // Text is drawn when a font is present and either a FontId was given or Text was set.
            if (this.Font != null && (FontId >= 0 || this.Text != null))
            {
                Manager2D.DrawManager.drawTextExt(this.Font, this.Text, this.DrawPosition, this.TextureColor, this.Rotation, this.Origin, this.Scale, this.UsedSpriteEffect, this.Layer);
            }
        }

        protected void checkForDrawing()
        {
            // Requires Parent and its BodilyPart to be set. For example, a body at (100,50) with
            // Origin (8,8) and stored offset (2,0) gives a draw position of (110,58). The body's
            // width and height serve as the extent for the on-screen test.
            this.drawPosition = this.Parent.BodilyPart.Position + this.Offset;
            this.isOnScreen = Manager2D.ScreenManager.isScreenCoordOnScreen(
                this.DrawPosition,
                new Vector2(this.Parent.BodilyPart.Body.Width,
                    this.Parent.BodilyPart.Body.Height)
                );
        }

        /// <summary>
        /// Texture, Font and silhouette are not copied but re-resolved by init from the copied ids.
        /// As a result, a font assigned directly while FontId is -1 is not carried over. The copied
        /// effects are initialized against the new visual.
        /// </summary>
        public virtual Visual clone()
        {
            Visual visiClone = new Visual(this.basicProperties.clone(), this.positionProperties.clone(), this.effectProperties.clone());
            return visiClone;
        }

        /// <summary>
        /// Texture and font ids of -1 mean none; Layer is passed through to every draw call.
        /// </summary>
        public class BasicProperties
        {
            public int TextureId = -1;
            public int FontId = -1;
            public Rectangle? Source;
            public String Text;
            public int Layer;

            private BasicProperties()
            {
            }

            /// <summary>
            /// Only sets the layer, so both ids remain -1.
            /// </summary>
            public BasicProperties(object layer)
            {
                this.Layer = (int)layer;
            }

            /// <summary>
            /// Values arrive as objects and are unboxed to int, so a null fontId or layer makes the
            /// cast throw.
            /// </summary>
            public BasicProperties(object fontId, string text, object layer)
            {
                this.FontId = (int)fontId;
                this.Text = text;
                this.Layer = (int)layer;
                this.TextureId = -1;
            }

            public BasicProperties(object textureId, object layer)
            {
                this.FontId = -1;
                // A null texture id is accepted and stored as -1, meaning no texture.
                if (textureId == null)
                {
                    this.TextureId = -1;
                }
                else
                {
                    this.TextureId = (int)textureId;
                }
                this.Layer = (int)layer;
            }

            public BasicProperties(object textureId, Rectangle? source, object layer)
            {
                this.FontId = -1;
                if (textureId == null)
                {
                    this.TextureId = -1;
                }
                else
                {
                    this.TextureId = (int)textureId;
                }
                this.Source = source;
                this.Layer = (int)layer;
            }

            /// <summary>
            /// Copies every field; a null Source stays null on the copy.
            /// </summary>
            public BasicProperties clone()
            {
                BasicProperties clone = new BasicProperties();

                clone.TextureId = this.TextureId;
                clone.Text = this.Text;
                if (this.Source != null)
                {
                    clone.Source = new Rectangle(this.Source.Value.X, this.Source.Value.Y, this.Source.Value.Width, this.Source.Value.Height);
                }
                clone.FontId = this.FontId;
                clone.Layer = this.Layer;

                return clone;
            }
        }

        /// <summary>
        /// Offset is stored raw, and Visual.Offset adds Origin when read. Origin is also passed to
        /// the draw calls as the rotation and scaling origin.
        /// </summary>
        public class PositionProperties
        {
            public Vector2 Offset;
            public Vector2 Origin;

            public PositionProperties()
            {
                this.Offset = Vector2.Zero;
                this.Origin = Vector2.Zero;
            }

            public PositionProperties(Vector2 offset, Vector2 origin)
            {
                this.setDefaultValues();
                this.Offset = offset;
                this.Origin = origin;
            }

            private void setDefaultValues()
            {
                this.Offset = Vector2.Zero;
                this.Origin = Vector2.Zero;
            }

            /// <summary>
            /// Returns an independent holder with the same offset and origin.
            /// </summary>
            public PositionProperties clone()
            {
                return new PositionProperties(new Vector2(Offset.X, Offset.Y), new Vector2(Origin.X, Origin.Y));
            }
        }

        /// <summary>
        /// Every constructor first applies setDefaultValues and then overrides only the settings it
        /// receives; VisualEffects stays null unless given.
        /// </summary>
        public class EffectProperties
        {
            public Color TextureColor;
            public float Rotation;
            public Vector2 Scale;
            public SpriteEffects UsedSpriteEffect;
            public VisualEffect[] VisualEffects;

            public EffectProperties()
            {
                this.setDefaultValues();
            }

            public EffectProperties(Color textureColor)
            {
                this.setDefaultValues();
                this.TextureColor = textureColor;
            }

            public EffectProperties(Color textureColor, VisualEffect[] visualEffects)
            {
                this.setDefaultValues();
                this.TextureColor = textureColor;
                this.VisualEffects = visualEffects;
            }

            public EffectProperties(float rotation)
            {
                this.setDefaultValues();
                this.Rotation = rotation;
            }

            public EffectProperties(Vector2 scale)
            {
                this.setDefaultValues();
                this.Scale = scale;
            }

            public EffectProperties(SpriteEffects usedSpriteEffects)
            {
                this.setDefaultValues();
                this.UsedSpriteEffect = usedSpriteEffects;
            }

            public EffectProperties(VisualEffect[] visualEffects)
            {
                this.setDefaultValues();
                this.VisualEffects = visualEffects;
            }

            public EffectProperties(Color textureColor, float rotation, Vector2 scale, SpriteEffects usedSpriteEffects)
            {
                this.setDefaultValues();
                this.TextureColor = textureColor;
                this.Rotation = rotation;
                this.Scale = scale;
                this.UsedSpriteEffect = usedSpriteEffects;
            }

            public EffectProperties(Color textureColor, float rotation, Vector2 scale, SpriteEffects usedSpriteEffects, VisualEffect[] visualEffects)
            {
                this.setDefaultValues();
                this.TextureColor = textureColor;
                this.Rotation = rotation;
                this.Scale = scale;
                this.UsedSpriteEffect = usedSpriteEffects;
                this.VisualEffects = visualEffects;
            }

            private void setDefaultValues()
            {
                // A white tint leaves the texture's colors unchanged, and a scale of one draws at
                // native size.
                this.TextureColor = Color.White;
                this.Rotation = 0f;
                this.Scale = Vector2.One;
                this.UsedSpriteEffect = SpriteEffects.None;
            }


            /// <summary>
            /// Called from Visual.init with the visual being built, so each effect receives the
            /// visual it belongs to.
            /// </summary>
            public void initializeEffects(Visual holder)
            {
                if (VisualEffects != null)
                {
                    foreach (VisualEffect effect in VisualEffects)
                    {
                        effect.initialize(holder);
                    }
                }
            }

            /// <summary>
            /// Each effect is cloned one by one into a new array, so the copy holds the cloned
            /// effects rather than these ones. The clones are initialized later, when a Visual is
            /// built around the copy.
            /// </summary>
            public EffectProperties clone()
            {
                VisualEffect[] clonedEffects = null;
                if (VisualEffects != null)
                {
                    clonedEffects = new VisualEffect[this.VisualEffects.Length];
                    for (int i = 0; i < clonedEffects.Length; i++)
                    {
                        clonedEffects[i] = this.VisualEffects[i].clone();
                    }
                }
                return new EffectProperties(new Color(TextureColor.R, TextureColor.G, TextureColor.B, TextureColor.A), Rotation, new Vector2(Scale.X, Scale.Y), UsedSpriteEffect, clonedEffects);
            }
        }
    }
}
