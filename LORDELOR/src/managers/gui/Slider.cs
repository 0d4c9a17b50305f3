/*
 * Implements a draggable knob over a bar. An InterfaceSlideEvent turns mouse drags into a state
 * between 0 and 1, and the slide callback moves the knob's visual offset along the chosen axis. A
 * separate background Agent sized from the region draws the bar before the knob. Position updates
 * and moves go both to the base element and to that background, so the two stay aligned.
 */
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
using LORDELOR.managers.gui.toolbox;

namespace LORDELOR.managers.gui
{
    public class Slider : InterfaceElement
    {
        public InterfaceSlideEvent SlideEvent;

        /// <summary>
        /// The bar agent is not part of the base element, so every positional change here must also
        /// be applied to it by hand.
        /// </summary>
        private Agent background;

        /// <summary>
        /// The region sets both the body and the slide area; visual must have a Source rectangle,
        /// since init reads visual.Source.Value.
        /// </summary>
        public Slider
        (
            string name,
            Audible audible,
            Visual visual,
            VisualFill3x3 visualBackground,
            Region region,
            Util.Axis axis,
            bool screenRelated,
            InterfaceSlideEvent.SlideMethod slideMethod,
            VisualEffect slideEffect,
            int slideSoundId
        ) : base (
            name,
            audible,
            new BodilyInterface(region.toRectangle()),
            null,
            null,
            visual,
            null
        )
        {
            init
            (
                name,
                audible,
                visual,
                visualBackground,
                region,
                axis,
                screenRelated,
                slideMethod,
                slideEffect,
                slideSoundId
            );
        }

        private void init
        (
            string name,
            Audible audible,
            Visual visual,
            VisualFill3x3 visualBackground,
            Region region,
            Util.Axis axis,
            bool screenRelated,
            InterfaceSlideEvent.SlideMethod slideMethod,
            VisualEffect slideEffect,
            int slideSoundId
        )
        {
            initializeEffects(false, new VisualEffect[] { slideEffect }, visual);
            
            // The effect index counts back from the last effect slot by the registered-event
            // counter; when there is no effects array, the length is taken as 0.
            SlideEvent = new InterfaceSlideEvent(
                visual,
                name,
                region,
                axis,
                slideMethod,
                screenRelated,
                (visual.VisualEffects != null ? visual.VisualEffects.Length : 0) - 1 - getRegisteredEventsCounter(),
                slideSoundId,
                slide
            );

            initializeEvents(new InterfaceEvent[] { SlideEvent });

            // The bar starts half the knob width right of the region's left edge and covers the
            // middle half of its height. For a region at (0, 0) sized 200x40 with a 20-wide knob,
            // the bar sits at (10, 10) sized 200x20.
            background = new Agent(
                "sliderbackground",
                null,
                new Bodily(
                    region.TopLeftPosition.X + visual.Source.Value.Width/2f,
                    region.TopLeftPosition.Y + region.Size.Y/4f,
                    region.Size.X,
                    (int)(region.Size.Y/2f)
                ),
                null,
                null,
                visualBackground,
                null
            );

            // Centres the knob sprite on its position, matching the half-width shift of the bar.
            visual.Origin = new Vector2(visual.Source.Value.Width/2f, visual.Source.Value.Height/2f);

            // The bar receives the same effects array reference as the knob, so an effect
            // triggered by a slide shows on both.
            visualBackground.VisualEffects = visual.VisualEffects;
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            SlideEvent.update(gameTime);

            background.update(gameTime);
        }

        public override void doDraw(GameTime gameTime)
        {
            // The bar is drawn first so the knob is drawn over it.
            background.doDraw(gameTime);

            base.doDraw(gameTime);
        }

        /// <summary>
        /// Hooked callback of SlideEvent. The state 0..1 is scaled by the body's length on the
        /// slide axis, so on a 200-wide X slider a state of 0.25 shifts the knob 50 units right.
        /// </summary>
        public virtual void slide(string sender, float state)
        {
            int length = SlideEvent.Axis == Util.Axis.X ? BodilyPart.Size.X : BodilyPart.Size.Y;

            VisualPart.Offset = new Vector2(
                (SlideEvent.Axis == Util.Axis.X ? state : 0)*length,
                (SlideEvent.Axis == Util.Axis.X ? 0 : state)*length
            );
        }

        public override void updatePositionInformation(Vector2 position)
        {
            base.updatePositionInformation(position);
            // Recomputes the bar position with the same half-knob-width and quarter-height offsets
            // used in init.
            background.BodilyPart.Position = position + new Vector2(VisualPart.Source.Value.Width/2f, BodilyPart.Size.Y/4f);
        }

        public override void move(Vector2 offset)
        {
            base.move(offset);
            background.BodilyPart.Position += offset;
        }
    }
}
