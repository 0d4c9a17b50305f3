/*
 * Turns mouse hovering over a region into callbacks, sounds and visual effects for a named
 * interface element. Construction keeps one clone of the region for the event and another inside a
 * hover-type InputMouse. Each update polls that input and, while it is active, calls hover, which
 * reports SubEvent.In and plays the sound. The effect at EffectId is then shown while hovered and
 * hidden otherwise. Position updates and moves go to both region copies.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using LORDELOR.managers.input;
using LORDELOR.managers.input.regions;
using LORDELOR.managers.draw;
using LORDELOR.agent;

namespace LORDELOR.managers.gui.toolbox
{
    public class InterfaceHoverEvent : InterfaceEvent
    {
        public int EffectId;
        public int SoundId;
        private String buttonName;

        // interface method that is to be invoked at hovering into the button
        private HoverMethod hoverMethod;

        // hooked hover method
        private HoverMethod hookedHoverMethod;

       

        public bool Hovered { get { return this.input.Active; } }
       
        /// <summary>
        /// Hover and Unhover are aliases with the same values as In and Leave, so comparisons
        /// cannot tell them apart.
        /// </summary>
        public enum SubEvent { Enter, In, Leave, Hover = In, Unhover = Leave };

        public delegate void HoverMethod(String sender, SubEvent subEvent);

        InputMouse input;

        public InterfaceHoverEvent(Visual visual, String buttonName, Region region, HoverMethod hoverMethod, int effectId, int soundId, HoverMethod hookedHoverMethod) :
            base(visual)
        {
            // This overload passes true for screenRelated.
            init(buttonName, region, hoverMethod, true, effectId, soundId, hookedHoverMethod);
        }

        public InterfaceHoverEvent(Visual visual, String buttonName, Region region, HoverMethod hoverMethod, bool screenRelated, int effectId, int soundId, HoverMethod hookedHoverMethod) :
            base(visual)
        {
            init(buttonName, region, hoverMethod, screenRelated, effectId, soundId, hookedHoverMethod);
        }

        private void init(String buttonName, Region region, HoverMethod hoverMethod, bool screenRelated, int effectId, int soundId, HoverMethod hookedHoverMethod)
        {
            this.buttonName = buttonName;
            // The event and the input each receive their own clone, so moving one copy does not
            // move the other.
            this.Region = region.clone();
            this.hoverMethod = hoverMethod;
            this.screenRelated = screenRelated;

            // Without a press lock, Active stays true on every update while the pointer is inside
            // the region, not only on entry.
            this.input = new InputMouse(PlayerInput.UsePressLock.No, region.clone(), screenRelated, InputMouse.MouseEvent.Hover);
            EffectId = effectId;
            this.SoundId = soundId;

            this.hookedHoverMethod = hookedHoverMethod;
        }

        /**
         * checks for a hover event
         */
        public override void update(GameTime gameTime)
        {
            // With no hoverMethod, nothing is checked, and the effect is neither shown nor hidden.
            if (hoverMethod != null)
            {
                this.input.check(gameTime, PlayerIndex.One);
                if (this.input.Active)
                    hover();

                // Showing or hiding on every update keeps the effect in step with the input's
                // current state.
                if (visual.VisualEffects[EffectId] != null)
                {
                    if (Hovered)
                        visual.VisualEffects[EffectId].showEffect();
                    else
                        visual.VisualEffects[EffectId].hideEffect();
                }
                
            }
        }

        /// <summary>
        /// hover
        /// </summary>
        public void hover()
        {
            // Runs on every active update, so the callback and the sound repeat for as long as the
            // hover lasts. A negative SoundId skips the sound.
            hoverMethod(buttonName, SubEvent.In);
            if (SoundId >= 0)
                Manager2D.SoundManager.play(SoundId);
        }

        /// <summary>
        /// update the position of the button
        /// </summary>
        /// <param name="position">new position</param>
        public override void updatePositionInformation(Vector2 position)
        {
            // Both region copies must get the same position, or hit testing and the event's region
            // would drift apart.
            base.updatePositionInformation(position);
            this.input.Area.updatePositionInformation(position);
        }

        /// <summary>
        /// move the rectangle
        /// </summary>
        /// <param name="offset">add to initial rectangle values</param>
        public override void move(Vector2 offset)
        {
            base.move(offset);
            input.Area.move(offset);
        }
    }
}
