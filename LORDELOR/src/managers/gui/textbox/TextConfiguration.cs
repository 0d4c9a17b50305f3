/*
 * Groups the three parts of a text setup, conversation, box and section, and exposes the box and
 * section fields as properties that read and write straight through to those objects. Nothing is
 * stored here apart from the three references, so a change made through a property reaches every
 * holder of the same sub-configuration. Every constructor that takes no conversation configuration
 * makes a new TextConversationConfiguration. clone rebuilds the object from a clone of each part.
 */
using LORDELOR.managers.gui.toolbox;
using LORDELOR.managers.input.regions;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LORDELOR.managers.gui.textbox
{
    public class TextConfiguration
    {
        /// <summary>
        /// All three references are public and can be swapped at any time; the properties below
        /// always use whichever object is assigned now.
        /// </summary>
        public TextConversationConfiguration ConversationConfig;
        public TextBoxConfiguration TextBoxConfig;
        public TextSectionConfiguration TextSectionConfig;

        #region textBoxConfig

        /// <summary>
        /// Each property in this region forwards to TextBoxConfig and throws a
        /// NullReferenceException if it is null.
        /// </summary>
        public bool ProgressSkipable
        {
            get
            {
                return TextBoxConfig.ProgressSkipable;
            }
            set
            {
                TextBoxConfig.ProgressSkipable = value;
            }
        }

        public Color BackgroundColor
        {
            get
            {
                return TextBoxConfig.BackgroundColor;
            }
            set
            {
                TextBoxConfig.BackgroundColor = value;
            }
        }

        public Texture2D BackgroundFillTexture
        {
            get
            {
                return TextBoxConfig.BackgroundFillTexture;
            }
            set
            {
                TextBoxConfig.BackgroundFillTexture = value;
            }
        }

        /// <summary>
        /// Point is a struct, so the getter returns a copy; change it by assigning a whole new
        /// Point, since setting X through the property does not compile.
        /// </summary>
        public Point BackgroundFillTextureSquareSize
        {
            get
            {
                return TextBoxConfig.BackgroundFillTextureSquareSize;
            }
            set
            {
                TextBoxConfig.BackgroundFillTextureSquareSize = value;
            }
        }

        public int ProgressInterval
        {
            get
            {
                return TextBoxConfig.ProgressInterval;
            }
            set
            {
                TextBoxConfig.ProgressInterval = value;
            }
        }

        /// <summary>
        /// Same as with the square size: assign a whole new Vector2 to move the box.
        /// </summary>
        public Vector2 Position
        {
            get
            {
                return TextBoxConfig.Position;
            }
            set
            {
                TextBoxConfig.Position = value;
            }
        }

        public int Padding
        {
            get
            {
                return TextBoxConfig.Padding;
            }
            set
            {
                TextBoxConfig.Padding = value;
            }
        }

        public float Transparency
        {
            get
            {
                return TextBoxConfig.Transparency;
            }
            set
            {
                TextBoxConfig.Transparency = value;
            }
        }

        public int BackgroundLayer
        {
            get
            {
                return TextBoxConfig.BackgroundLayer;
            }
            set
            {
                TextBoxConfig.BackgroundLayer = value;
            }
        }

        public int TextLayer
        {
            get
            {
                return TextBoxConfig.TextLayer;
            }
            set
            {
                TextBoxConfig.TextLayer = value;
            }
        }

        #endregion textBoxConfig

        #region textSectionConfig

        /// <summary>
        /// Each property in this region forwards to TextSectionConfig in the same way and needs it
        /// to be non-null.
        /// </summary>
        public Color ForegroundColor
        {
            get
            {
                return TextSectionConfig.ForegroundColor;
            }
            set
            {
                TextSectionConfig.ForegroundColor = value;
            }
        }

        public SpriteFont Font
        {
            get
            {
                return TextSectionConfig.Font;
            }
            set
            {
                TextSectionConfig.Font = value;
            }
        }

        public int SectionWidth
        {
            get
            {
                return TextSectionConfig.SectionWidth;
            }
            set
            {
                TextSectionConfig.SectionWidth = value;
            }
        }

        public int SectionPaddingTop
        {
            get
            {
                return TextSectionConfig.SectionPaddingTop;
            }
            set
            {
                TextSectionConfig.SectionPaddingTop = value;
            }
        }

        public int SectionPaddingLeft
        {
            get
            {
                return TextSectionConfig.SectionPaddingLeft;
            }
            set
            {
                TextSectionConfig.SectionPaddingLeft = value;
            }
        }

        public int LineSpacing
        {
            get
            {
                return TextSectionConfig.LineSpacing;
            }
            set
            {
                TextSectionConfig.LineSpacing = value;
            }
        }

        /// <summary>
        /// Even this state-like flag lives in the section configuration, so setting it changes that
        /// shared object.
        /// </summary>
        public bool FullyProgressed
        {
            get
            {
                return TextSectionConfig.FullyProgressed;
            }
            set
            {
                TextSectionConfig.FullyProgressed = value;
            }
        }

        public bool WrapWords
        {
            get
            {
                return TextSectionConfig.WrapWords;
            }
            set
            {
                TextSectionConfig.WrapWords = value;
            }
        }

        public bool Centered 
        {
            get
            {
                return TextSectionConfig.Centered;
            }
            set
            {
                TextSectionConfig.Centered = value;
            }
        }

        #endregion textSectionConfig

        /// <summary>
        /// Builds a box configuration with its defaults from the two layers; the section
        /// configuration is kept as given, not copied.
        /// </summary>
        public TextConfiguration(int backgroundLayer, int textLayer, TextSectionConfiguration textSectionConfig)
        {
            init(new TextConversationConfiguration(), new TextBoxConfiguration(backgroundLayer, textLayer), textSectionConfig);
        }

        /// <summary>
        /// Shares the given box configuration, so later changes through either holder show up in
        /// both.
        /// </summary>
        public TextConfiguration(TextBoxConfiguration textBoxConfig, TextSectionConfiguration textSectionConfig)
        {
            init(new TextConversationConfiguration(), textBoxConfig, textSectionConfig);
        }

        public TextConfiguration(TextConversationConfiguration conversationConfig, TextBoxConfiguration textBoxConfig, TextSectionConfiguration textSectionConfig)
        {
            init(conversationConfig, textBoxConfig, textSectionConfig);
        }

        /// <summary>
        /// Stores the three references as given, without null checks.
        /// </summary>
        private void init(TextConversationConfiguration conversationConfig, TextBoxConfiguration textBoxConfig, TextSectionConfiguration textSectionConfig)
        {
            ConversationConfig = conversationConfig;
            TextBoxConfig = textBoxConfig;
            TextSectionConfig = textSectionConfig;
        }

        public TextConfiguration clone()
        {
            // The clone's box configuration is a new object, though its fill texture is still
            // shared; how far the other two parts are copied depends on their clone methods.
            return new TextConfiguration(ConversationConfig.clone(), TextBoxConfig.clone(), TextSectionConfig.clone());
        }
    }
}
