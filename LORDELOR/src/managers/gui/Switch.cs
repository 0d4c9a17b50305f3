/*
 * A Button that also holds an on/off state: each click flips IsOn after the base click has run,
 * and each update picks one of two source rectangles on the shared Visual. The off rectangle is
 * the visual's source when the switch is built, and the on rectangle is that rectangle moved by
 * stateOnTextureOffset. Each constructor needs visual.Source to have a value, because init reads
 * it through Nullable.Value, which throws InvalidOperationException when it is empty. The
 * constructors differ only in the input region they give the base: an explicit region, or a
 * RegionBox built from bodily.Position and bodily.Size.
 */
using LORDELOR.agent;
using LORDELOR.agent.visual;
using LORDELOR.managers.gui.toolbox;
using LORDELOR.managers.input.regions;
using LORDELOR.common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LORDELOR.managers.gui
{
    public class Switch : Button
    {
        public bool IsOn;
        /// <summary>
        /// The visual's source rectangle when the switch is built; shown while IsOn is false.
        /// </summary>
        Rectangle offSource;
        //x y w h, offset +xOff+yOff
        Rectangle onSource;

        #region constructor

        public Switch(string name, Audible audible, Bodily bodily, Visual visual, Vector2 stateOnTextureOffset, Region region, InterfaceClickEvent.ClickMethod clickMethod, InterfaceHoverEvent.HoverMethod hoverMethod, VisualEffect clickEffect, VisualEffect hoverEffect, int clickSoundId, int hoverSoundId)
            : base(name, audible, visual, region, clickMethod, hoverMethod, clickEffect, hoverEffect, clickSoundId, hoverSoundId)
        {
            // Runs after the base constructor, so the base's hooked elements already exist when
            // init moves the first one.
            init(stateOnTextureOffset, visual.Source.Value);
        }

        public Switch(string name, Audible audible, Bodily bodily, Visual visual, Vector2 stateOnTextureOffset, InterfaceClickEvent.ClickMethod clickMethod, InterfaceHoverEvent.HoverMethod hoverMethod, VisualEffect clickEffect, VisualEffect hoverEffect, int clickSoundId, int hoverSoundId)
            : base(name, audible, visual, new RegionBox(bodily.Position, bodily.Size), clickMethod, hoverMethod, clickEffect, hoverEffect, clickSoundId, hoverSoundId)
        {
            init(stateOnTextureOffset, visual.Source.Value);
        }

        public Switch(string name, Audible audible, Bodily bodily, Visual visual, Vector2 stateOnTextureOffset, string label, bool centered, SpriteFont font, InterfaceClickEvent.ClickMethod clickMethod, InterfaceHoverEvent.HoverMethod hoverMethod, VisualEffect clickEffect, VisualEffect hoverEffect, int clickSoundId, int hoverSoundId)
            : base(name, audible, visual, new RegionBox(bodily.Position, bodily.Size), clickMethod, hoverMethod, clickEffect, hoverEffect, label, centered, font, clickSoundId, hoverSoundId)
        {
            init(stateOnTextureOffset, visual.Source.Value);
        }

        public Switch(string name, Audible audible, Bodily bodily, Visual visual, Vector2 stateOnTextureOffset, string label, bool centered, SpriteFont font, RegionBox region, InterfaceClickEvent.ClickMethod clickMethod, InterfaceHoverEvent.HoverMethod hoverMethod, VisualEffect clickEffect, VisualEffect hoverEffect, int clickSoundId, int hoverSoundId)
            : base(name, audible, visual, region, clickMethod, hoverMethod, clickEffect, hoverEffect, label, centered, font, clickSoundId, hoverSoundId)
        {
            init(stateOnTextureOffset, visual.Source.Value);
        }

        #endregion constructor

        #region init

        void init(Vector2 stateOnTextureOffset, Rectangle source)
        {
            offSource = source;
            // The on rectangle comes from the off one and the given texture offset, so both states
            // must sit in the same texture.
            onSource = Util.translateRectangle(source, stateOnTextureOffset);

            // Every switch starts off, whatever the visual showed before.
            IsOn = false;

            // Shifts the first hooked element by (40, -3); the base must have registered at least
            // one element, or this index throws.
            hookedElements[0].move(new Vector2(40, -3));
        }

        #endregion init

        public override void update(GameTime gameTime)
        {
            // Base update runs first, so the source chosen below is the one left in place for this
            // frame.
            base.update(gameTime);

            // Only replaces a source that already exists, so a visual whose source was cleared
            // stays without one.
            if (VisualPart.Source.HasValue)
                VisualPart.Source = IsOn ? onSource : offSource;
        }

        public override void click(string sender)
        {
            // Runs before the toggle, so anything base.click does sees the state from before this
            // click; the new source shows at the next update.
            base.click(sender);

            IsOn = !IsOn;
        }
    }
}
