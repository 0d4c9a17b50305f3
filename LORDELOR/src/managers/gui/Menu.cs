/*
 * Builds a vertical column of labelled buttons centred on the screen inside a background panel,
 * and reports which entry was clicked or hovered. Buttons are named by their index, and the
 * onClick and onHover callbacks parse that name into ClickedEntry and HoveredEntry. update resets
 * both to -1, so they hold a value only between input handling and the next update. resetPosition
 * sizes and places the panel and builds the buttons. The constructor calls it once, after storing
 * the settings it reads.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

using LORDELOR.common;
using LORDELOR.managers;
using LORDELOR.agent;
using LORDELOR.agent.visual;
using LORDELOR.managers.gui.toolbox;

namespace LORDELOR.managers.gui
{
    public class Menu : InterfaceElement
    {
        public int ClickedEntry;
        public int HoveredEntry;

        Button[] buttons;
        String[] labels;
        Visual visualButton;
        SpriteFont font;
        VisualEffect clickEffect, hoverEffect;
        int clickSoundId, hoverSoundId;
        Point buttonSize;
        int buttonGap;
        float offsetY;

        public Menu(String name, float positionX, float offsetY, int width, Visual visualBackground, Visual visualButton, SpriteFont font,
            Point buttonSize, int buttonGap, VisualEffect clickEffect, VisualEffect hoverEffect,
            String[] labels, int clickSoundId, int hoverSoundId) : 
			base(name, null, 
                    new BodilyInterface(positionX, 0, width, 0), 
                    visualBackground)
        {
            ClickedEntry = -1;
            HoveredEntry = -1;

            this.visualButton = visualButton;
            this.font = font;
            this.labels = labels;
            this.clickEffect = clickEffect;
            this.hoverEffect = hoverEffect;
            this.clickSoundId = clickSoundId;
            this.hoverSoundId = hoverSoundId;
            this.buttonSize = buttonSize;
            this.buttonGap = buttonGap;
            this.offsetY = offsetY;
            // Only the array is sized here; resetPosition fills it.
            buttons = new Button[labels.Length];

            resetPosition();
        }

        /// <summary>
        /// Places the panel so that its top is one gap above the first button. For example, 3
        /// buttons of height 50 with gap 10 and offsetY 0 on a 720-high screen give a stack of 170
        /// and a panel 190 high at y 250, with button centres at 285, 345 and 405. Each call builds
        /// new Button objects, so buttons returned by earlier getButton calls are no longer the
        /// ones updated and drawn.
        /// </summary>
        public void resetPosition()
        {
            // X is the panel's horizontal centre, because generateButton positions each button by
            // its centre.
            Vector2 buttonPosition = new Vector2(BodilyPart.Position.X + BodilyPart.Size.X / 2f, buttonGap + offsetY);
            int buttonHeight = (buttonSize.Y + buttonGap) * buttons.Length - buttonGap;

            BodilyPart.Size = new Point(BodilyPart.Size.X, buttonHeight + 2 * buttonGap); //without this statement, the menu's size is too small when a large offset between the calculated positions and the bounds of the menu exists

            buttonPosition += new Vector2(0, (Manager2D.ScreenManager.RealScreenSize.Y - buttonHeight) / 2f);
            BodilyPart.Position = new Vector2(BodilyPart.Position.X, buttonPosition.Y - buttonSize.Y / 2f - buttonGap);

            for (int i = 0; i < labels.Length; i++)
                buttons[i] = generateButton(i, labels[i], new Vector2(buttonPosition.X, buttonPosition.Y + i * (buttonSize.Y + buttonGap)), buttonSize);
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);
            ClickedEntry = -1;
            HoveredEntry = -1;

            foreach (Button button in buttons)
                button.update(gameTime);
        }

        public override void doDraw(GameTime gameTime)
        {
            base.doDraw(gameTime);

            foreach (Button button in buttons)
                button.doDraw(gameTime);
        }

        /// <summary>
        /// position is the button's centre, so the region box is shifted by half the size to get
        /// its top-left corner. Menu buttons get no audible.
        /// </summary>
        private Button generateButton(int number, String label, Vector2 position, Point size)
        {
            Button result = new Button(number.ToString(), null, visualButton.clone(),
                    new input.regions.RegionBox(position - new Vector2(size.X / 2f, size.Y / 2f), size), onClick, onHover, clickEffect != null ? clickEffect.clone() : null, hoverEffect != null ? hoverEffect.clone() : null,
                    label, true, font,
                    clickSoundId, hoverSoundId);

            return result;
        }

        public void onClick(String sender)
        {
            ClickedEntry = int.Parse(sender);
        }

        public void onHover(String sender, InterfaceHoverEvent.SubEvent e)
        {
            HoveredEntry = int.Parse(sender);
        }

        public override void showEffects(int effectId, bool cascaded)
        {
            base.showEffects(effectId, cascaded);
            if (cascaded)
                foreach (Button button in buttons)
                    button.showEffects(effectId, cascaded);
        }

        public override void hideEffects(int effectId, bool cascaded)
        {
            base.hideEffects(effectId, cascaded);
            if (cascaded)
                foreach (Button button in buttons)
                    button.hideEffects(effectId, cascaded);
        }

        public override void reset()
        {
            base.reset();
            foreach (var button in buttons)
                button.reset();
        }

        /// <summary>
        /// Returns the button currently at index id. An id outside the label range throws.
        /// </summary>
        public Button getButton(int id)
        {
            return buttons[id];
        }
    }
}
