/*
 * Turns left-button mouse drags inside a rectangular region into a slide state clamped to 0..1.
 * Each update, a click records the cursor position, and every drag step adds the cursor delta
 * along the axis, divided by the region's length, to the state. Whenever the state is set, by drag
 * or through the State setter, slide calls the slide callback and the hooked callback, plays the
 * sound and shows the visual effect.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using LORDELOR;
using LORDELOR.common;
using LORDELOR.agent;
using LORDELOR.managers.input;
using LORDELOR.managers.input.regions;

namespace LORDELOR.managers.gui.toolbox
{
    public class InterfaceSlideEvent : InterfaceEvent
    {
        public delegate void SlideMethod(string sender, float state);
        /// <summary>
        /// The caller's callback; while it is null, update checks no input at all.
        /// </summary>
        private SlideMethod slideMethod;
        /// <summary>
        /// The owner's callback, called after slideMethod; slide calls it without a null check, so
        /// it must be set.
        /// </summary>
        private SlideMethod hookedSlideMethod;

        public int EffectId;
        public int SoundId;

        private string buttonName;

        private Util.Axis axis;
        public Util.Axis Axis
        {
            get { return axis; }
        }

        /// <summary>
        /// Two mouse inputs, each on its own clone of the region: the left click anchors the drag,
        /// and the drag start applies each step.
        /// </summary>
        private InputMouse inputStart;
        private InputMouse inputEnd;

        /// <summary>
        /// True while the click input is active.
        /// </summary>
        public bool Slided
        {
            get { return inputStart.Active; }
        }

        /// <summary>
        /// Cursor position at the previous drag step; each step measures its delta from here and
        /// then moves it to the current cursor.
        /// </summary>
        private Vector2 dragStart;
        private float slideLength;

        private float _state;
        public float State
        {
            get { return _state; }
            // Clamps to 0..1 and calls slide, so setting the value also plays the sound and
            // effect; setting 1.4 stores 1.
            set
            {
                _state = Util.forceFloat(value, 0, 1);
                slide(_state);
            }
        }

        /// <summary>
        /// Starts true so that a left press already held when the event is created is ignored;
        /// update clears it once the button is seen released.
        /// </summary>
        private bool inputLocked;

        public InterfaceSlideEvent
        (
            Visual visual,
            string buttonName,
            Region region,
            Util.Axis axis,
            SlideMethod slideMethod,
            bool screenRelated,
            int effectId,
            int soundId,
            SlideMethod hookedSlideMethod
        ) : base(visual)
        {
            init(buttonName, region, axis, slideMethod, screenRelated, effectId, soundId, hookedSlideMethod);
        }

        private void init
        (
            string buttonName,
            Region region,
            Util.Axis axis,
            SlideMethod slideMethod,
            bool screenRelated,
            int effectId,
            int soundId,
            SlideMethod hookedSlideMethod
        )
        {
            this.buttonName = buttonName;

            // The event and both inputs each hold their own clone, which is why
            // updatePositionInformation and move below update all three.
            Region = region.clone();
            this.axis = axis;
            this.slideMethod = slideMethod;
            this.screenRelated = screenRelated;

            inputStart = new InputMouse(
                PlayerInput.UsePressLock.Yes,
                region.clone(),
                screenRelated,
                InputMouse.MouseEvent.LeftClick
            );

            inputEnd = new InputMouse(
                PlayerInput.UsePressLock.Yes,
                region.clone(),
                screenRelated,
                InputMouse.MouseEvent.LeftDragStart
            );

            EffectId = effectId;
            SoundId = soundId;

            this.hookedSlideMethod = hookedSlideMethod;

            dragStart = Vector2.Zero;
            // The region must be a RegionBox; its width or height, chosen by axis, is the full
            // travel of the slider.
            RegionBox box = (RegionBox)Region;
            slideLength = axis == Util.Axis.X ? box.Width : box.Height;
            _state = 0;

            inputLocked = true;
        }

        public override void update(GameTime gameTime)
        {
            if (slideMethod != null)
            {
                if (!MouseHandler.MouseButtonLeftPressed)
                {
                    inputLocked = false;
                }

                inputStart.check(gameTime, PlayerIndex.One);
                // Anchors the drag at the cursor when the click registers.
                if (inputStart.Active && !inputLocked)
                {
                    dragStart = Manager2D.GuiManager.CursorPosition;
                }

                inputEnd.check(gameTime, PlayerIndex.One);
                if (inputEnd.Active && !inputLocked)
                {
                    // The delta is measured since the last step, not since the click, because
                    // dragStart moves to the cursor right after.
                    Vector2 dragEnd = Manager2D.GuiManager.CursorPosition - dragStart;
                    dragStart = Manager2D.GuiManager.CursorPosition;

                    float dragDistance = axis == Util.Axis.X ? dragEnd.X : dragEnd.Y;
                    // The step is a fraction of the travel clamped to -1..1: on a 200-long slider
                    // a 50-unit move gives 0.25, and from state 0.9 the clamp below yields 1.
                    float dragState = Util.forceFloat(dragDistance / slideLength, -1, 1);

                    _state = Util.forceFloat(_state + dragState, 0, 1);
                    // Fires on every drag step, even when the clamped state did not change.
                    slide(_state);
                }
            }
        }

        public void slide(float state)
        {
            slideMethod(buttonName, state);
            hookedSlideMethod(buttonName, state);

            // A negative SoundId means no sound.
            if (SoundId >= 0)
            {
                Manager2D.SoundManager.play(SoundId);
            }

            // When the effects array exists, EffectId must be a valid index into it.
            if (visual.VisualEffects != null && visual.VisualEffects[EffectId] != null)
            {
                visual.VisualEffects[EffectId].showEffect();
            }
        }

        /// <summary>
        /// The region and both input areas are updated together so the hit areas follow the
        /// element.
        /// </summary>
        public override void updatePositionInformation(Vector2 position)
        {
            base.updatePositionInformation(position);
            inputStart.Area.updatePositionInformation(position);
            inputEnd.Area.updatePositionInformation(position);
        }

        public override void move(Vector2 offset)
        {
            base.move(offset);
            inputStart.Area.move(offset);
            inputEnd.Area.move(offset);
        }
    }
}
