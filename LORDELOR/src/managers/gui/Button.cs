/*
 * Builds a clickable interface element whose click and hover reactions are each wrapped in an
 * interface event bound to the button's region. Every constructor passes a BodilyInterface sized
 * from the region to the base element and then calls init. The constructors differ only in how the
 * optional text label is supplied: none, a plain string, a list of sections or a ready TextBox.
 * When a label is present, init can grow the button's height to fit it before the events capture
 * the region. Each frame, update runs the base element and then the click and hover events, which
 * call back into the overridable click and hover hooks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using LORDELOR;
using LORDELOR.common;
using LORDELOR.agent;
using LORDELOR.agent.visual;
using LORDELOR.managers.input;
using LORDELOR.managers.input.regions;
using LORDELOR.managers.gui.textbox;
using LORDELOR.managers.gui.toolbox;

namespace LORDELOR.managers.gui
{
    public class Button : InterfaceElement
    {
        /// <summary>
        /// Created in init and updated every frame; besides the caller's clickMethod it is given
        /// this button's click method as its hooked callback.
        /// </summary>
        public InterfaceClickEvent ClickEvent;
        public InterfaceHoverEvent HoverEvent;

        protected TextBox label;
        /// <summary>
        /// Set from the constructor's font argument in init; the label-less constructor passes
        /// null.
        /// </summary>
        protected SpriteFont font;

        /// <summary>
        /// Label-less variant: accepts any Region, passes a null label and font, and always makes
        /// the events screen-related.
        /// </summary>
        public Button
        (
            string name,
            Audible audible,
            Visual visual,
            Region region,
            InterfaceClickEvent.ClickMethod clickMethod,
            InterfaceHoverEvent.HoverMethod hoverMethod,
            VisualEffect clickEffect,
            VisualEffect hoverEffect,
            int clickSoundId,
            int hoverSoundId
        ) : base(
            name,
            audible,
            new BodilyInterface(region.toRectangle()),
            null,
            null,
            visual,
            null
        )
        {
            init(
                name,
                audible,
                visual,
                region,
                true,
                clickMethod,
                hoverMethod,
                clickEffect,
                hoverEffect,
                null,
                null,
                clickSoundId,
                hoverSoundId
            );
        }

        /// <summary>
        /// String-label variant: wraps the text in one white TextSection as wide as the box,
        /// centred or not as asked. It places the label a quarter of the region height below the
        /// top edge, so a box at (100, 50) with height 40 puts the label at (100, 60).
        /// </summary>
        public Button
        (
            string name,
            Audible audible,
            Visual visual,
            RegionBox region,
            InterfaceClickEvent.ClickMethod clickMethod,
            InterfaceHoverEvent.HoverMethod hoverMethod,
            VisualEffect clickEffect,
            VisualEffect hoverEffect,
            string label,
            bool centered,
            SpriteFont font,
            int clickSoundId,
            int hoverSoundId
        ) : base(
            name,
            audible,
            new BodilyInterface(region.toRectangle()),
            null,
            null,
            visual,
            null
        )
        {
            init(
                name,
                audible,
                visual,
                region,
                true,
                clickMethod,
                hoverMethod,
                clickEffect,
                hoverEffect,
                new TextBox(
                    "btn",
                    new TextSection(
                        label,
                        Color.White,
                        font,
                        region.Box.Width,
                        0,
                        0,
                        0,
                        true,
                        true,
                        centered
                    ),
                    null,
                    new Vector2(region.Box.X, region.Box.Y + region.Size.Y/4f),
                    new Point(0,0),
                    visual.Layer
                ),
                font,
                clickSoundId,
                hoverSoundId
            );
        }

        /// <summary>
        /// Like the string-label variant, but the caller chooses screenRelated, the text is always
        /// centred, the section is wrapped in a list, and 5 is passed where that variant passes 0
        /// as the seventh TextSection argument.
        /// </summary>
        public Button
        (
            string name,
            Audible audible,
            Visual visual,
            RegionBox region,
            bool screenRelated,
            InterfaceClickEvent.ClickMethod clickMethod,
            InterfaceHoverEvent.HoverMethod hoverMethod,
            VisualEffect clickEffect,
            VisualEffect hoverEffect,
            string label,
            SpriteFont font,
            int clickSoundId,
            int hoverSoundId
        ) : base(
            name,
            audible,
            new BodilyInterface(region.toRectangle()),
            null,
            null,
            visual,
            null
        )
        {
            init(
                name,
                audible,
                visual,
                region,
                screenRelated,
                clickMethod,
                hoverMethod,
                clickEffect,
                hoverEffect,
                new TextBox(
                    "btn",
                    new List<TextSection>()
                    {
                        new TextSection(
                            label,
                            Color.White,
                            font,
                            region.Box.Width,
                            0,
                            0,
                            5,
                            true,
                            true,
                            true
                        )
                    },
                    null,
                    new Vector2(region.Box.X, region.Box.Y + region.Size.Y/4f),
                    Point.Zero,
                    visual.Layer
                ),
                font,
                clickSoundId,
                hoverSoundId
            );
        }

        /// <summary>
        /// Multi-section variant: the caller's sections go into one TextBox at the same
        /// quarter-height offset, and screenRelated is always true.
        /// </summary>
        public Button
        (
            string name,
            Audible audible,
            Visual visual,
            RegionBox region,
            InterfaceClickEvent.ClickMethod clickMethod,
            InterfaceHoverEvent.HoverMethod hoverMethod,
            VisualEffect clickEffect,
            VisualEffect hoverEffect,
            List<TextSection> sections,
            SpriteFont font,
            int clickSoundId,
            int hoverSoundId
        ) : base(
            name,
            audible,
            new BodilyInterface(region.toRectangle()),
            null,
            null,
            visual,
            null
        )
        {
            init(
                name,
                audible,
                visual,
                region,
                true,
                clickMethod,
                hoverMethod,
                clickEffect,
                hoverEffect,
                new TextBox(
                    "btn",
                    sections,
                    null,
                    new Vector2(region.Box.X, region.Box.Y + region.Size.Y/4f),
                    Point.Zero,
                    visual.Layer
                ),
                font,
                clickSoundId,
                hoverSoundId
            );
        }

        /// <summary>
        /// Pre-built label variant: the TextBox is used as given, so its position and layer are the
        /// caller's; init reads its BodilyPart size to fit the button around it.
        /// </summary>
        public Button
        (
            string name,
            Audible audible,
            Visual visual,
            RegionBox region,
            InterfaceClickEvent.ClickMethod clickMethod,
            InterfaceHoverEvent.HoverMethod hoverMethod,
            VisualEffect clickEffect,
            VisualEffect hoverEffect,
            TextBox label,
            SpriteFont font,
            int clickSoundId,
            int hoverSoundId
        ) : base(
            name,
            audible,
            new BodilyInterface(region.toRectangle()),
            null,
            null,
            visual,
            null
        )
        {
            init(
                name,
                audible,
                visual,
                region,
                true,
                clickMethod,
                hoverMethod,
                clickEffect,
                hoverEffect,
                label,
                font,
                clickSoundId,
                hoverSoundId
            );
        }

        /// <summary>
        /// Shared setup for every constructor. Effects are registered first, then the label (if
        /// any) resizes the button, and only afterwards are the events built, so they receive the
        /// resized region.
        /// </summary>
        private void init
        (
            string name,
            Audible audible,
            Visual visual,
            Region region,
            bool screenRelated,
            InterfaceClickEvent.ClickMethod clickMethod,
            InterfaceHoverEvent.HoverMethod hoverMethod,
            VisualEffect clickEffect,
            VisualEffect hoverEffect,
            TextBox label,
            SpriteFont font,
            int clickSoundId,
            int hoverSoundId
        )
        {
            // Registers the click and hover effects with the visual before either event below
            // reads visual.VisualEffects.
            initializeEffects(false, new VisualEffect[] { clickEffect, hoverEffect }, visual);
            this.font = font;
            
            if (label != null)
            {
                // Only the RegionBox constructors pass a label, so the cast holds; the Region-only
                // constructor always passes null.
                RegionBox box = (RegionBox)region;
                int height = 0;
                // A label taller than the button sets the height to half the button plus the
                // label, so a 40-high button with a 60-high label becomes 20 + 60 = 80. Otherwise
                // height stays 0 here and the Max below keeps the original height.
                if (label.BodilyPart.Size.Y > BodilyPart.Size.Y)
                {
                    height = (int)(BodilyPart.Size.Y/2f + label.BodilyPart.Size.Y);
                }
                height = Math.Max(BodilyPart.Size.Y, height);
                // The replacement region keeps the original left, top and width but takes the new
                // height, and it is the region both events receive.
                region = new RegionBox(box.Box.X, box.Box.Y, box.Box.Width, height);
                box = (RegionBox)region;
                // Body position and size are brought in line with the new region so the element's
                // body matches the area the events react to.
                BodilyPart.Position = new Vector2(box.Box.X, box.Box.Y);
                BodilyPart.Size = new Point(BodilyPart.Size.X, height);

                label.show();
                // The label is shown and stored as the element's only hooked element.
                hookedElements = new InterfaceElement[] { label };
            }        

            // Both events compute their effect index the same way, counting back from the last
            // entry of visual.VisualEffects by getRegisteredEventsCounter().
            HoverEvent = new InterfaceHoverEvent(
                visual,
                name,
                region,
                hoverMethod,
                screenRelated,
                (visual.VisualEffects.Length - 1) - getRegisteredEventsCounter(),
                hoverSoundId,
                hover
            );

            ClickEvent = new InterfaceClickEvent(
                visual,
                name,
                region,
                clickMethod,
                screenRelated,
                (visual.VisualEffects.Length - 1) - getRegisteredEventsCounter(),
                clickSoundId,
                click
            );

            // Registers both events with the base element only once both exist.
            initializeEvents(new InterfaceEvent[] { ClickEvent, HoverEvent });
        }

        /// <summary>
        /// Base update comes first, then click before hover, so within one frame the click
        /// callbacks run before the hover callbacks.
        /// </summary>
        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            ClickEvent.update(gameTime);
            HoverEvent.update(gameTime);
        }

        /// <summary>
        /// Empty hook that ClickEvent calls with the sender name; override it in a subclass to
        /// react to clicks alongside the caller's clickMethod.
        /// </summary>
        public virtual void click(string sender)
        {
        }

        /// <summary>
        /// Empty hook that HoverEvent calls with the sub-event kind; override it to react to hover
        /// changes.
        /// </summary>
        public virtual void hover(string sender, InterfaceHoverEvent.SubEvent subEvent)
        {

        }
    }
}
