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
    public class InterfaceClickEvent : InterfaceEvent
    {
        public int EffectId;
        public int SoundId;
        private String buttonName;

        // interface method that is to be invoked at clicking
        private ClickMethod clickMethod;

        // hooked click method that is to be invoked at clicking
        private ClickMethod hookedClickMethod;

        public delegate void ClickMethod(String sender);

        public bool Clicked { get { return this.input.Active; } }

        InputMouse input;

        public InterfaceClickEvent(Visual visual, String buttonName, Region region, ClickMethod clickMethod, bool screenRelated, int effectId, int soundId, ClickMethod hookedClickMethod) :
            base(visual)
        {
            init(buttonName, region, clickMethod, screenRelated, effectId, soundId, hookedClickMethod);
        }

        private void init(String buttonName, Region region, ClickMethod clickMethod, bool screenRelated, int effectId, int soundId, ClickMethod hookedClickMethod)
        {
            this.buttonName = buttonName;
            this.Region = region.clone();
            this.clickMethod = clickMethod;
            this.screenRelated = screenRelated;

            this.input = new InputMouse(PlayerInput.UsePressLock.Yes, region.clone(), screenRelated, InputMouse.MouseEvent.LeftClick);
            EffectId = effectId;
            this.SoundId = soundId;

            this.hookedClickMethod = hookedClickMethod;
        }

        /**
        * check if a button can be triggered, if not the button will not be triggered
        */
        public override void update(GameTime gameTime)
        {
            if (clickMethod != null || hookedClickMethod != null)
            {
                this.input.check(gameTime, PlayerIndex.One);
                if (this.input.Active)
                    click();
            }
        }

        /// <summary>
        /// invoke the click methods, play the click sound and show the click effect
        /// </summary>
        public void click()
        {
            if (clickMethod != null)
                clickMethod(buttonName);

            if (hookedClickMethod != null)
                hookedClickMethod(buttonName);

            if (SoundId >= 0)
                Manager2D.SoundManager.play(SoundId);
            
            if (visual != null && visual.VisualEffects != null && visual.VisualEffects[EffectId] != null)
            {
                visual.VisualEffects[EffectId].showEffect();
            }
        }

        /// <summary>
        /// update the position of the button
        /// </summary>
        /// <param name="position">new position</param>
        public override void updatePositionInformation(Vector2 position)
        {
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
