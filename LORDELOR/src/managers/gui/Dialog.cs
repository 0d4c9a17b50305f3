/*
 * Builds a box centred on the screen that holds interface content above a centred row of labelled
 * buttons, and reports which button was clicked or hovered. The three constructors differ only in
 * how the content is supplied, and each ends in init. init sizes the box from the content's
 * extents, centres it, moves the content into it and lays the buttons out along its bottom edge.
 * Each button is named by its index, and the shared onClick and onHover callbacks parse that name
 * into clickedButton and hoveredButton. update clears both to -1, so callers must read them after
 * handleInputs and before the next update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LORDELOR.common;
using LORDELOR.managers;
using LORDELOR.agent;
using LORDELOR.agent.visual;
using static LORDELOR.common.Util;
using LORDELOR.managers.gui.textbox;
using LORDELOR.managers.gui.toolbox;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using LORDELOR.managers.input;

namespace LORDELOR.managers.gui
{
    public class Dialog : InterfaceElement
    {
        private int identifier;

        public int Identifier { get { return identifier; } }

        private int clickedButton;

        public int ClickedButton { get { return clickedButton; } }

        private int hoveredButton;

        public int HoveredButton { get { return hoveredButton; } }

        List<InterfaceElement> content;

        Button[] buttons;
        String[] buttonLabels;

        /// <summary>
        /// Bundles the look, sound and geometry shared by every button of a dialog. init passes
        /// each button a clone() of the descriptor's audible, visual and effects rather than the
        /// descriptor's own objects.
        /// </summary>
        public class ButtonDescriptor
        {
            public Point Size;
            public int Gap;
            public int OffsetY;
            public Audible AudibleButton;
            public Visual VisualButton;
            public VisualEffect ClickEffect;
            public VisualEffect HoverEffect;
            public int ClickSoundId, HoverSoundId;

            public ButtonDescriptor(Audible audibleButton, Point buttonSize, int buttonGap, int buttonOffsetY, Visual visualButton, VisualEffect clickEffect, VisualEffect hoverEffect, int clickSoundId, int hoverSoundId)
            {
                init(audibleButton, buttonSize, buttonGap, buttonOffsetY, visualButton, clickEffect, hoverEffect, clickSoundId, hoverSoundId);
            }

            private void init(Audible audibleButton, Point buttonSize, int buttonGap, int buttonOffsetY, Visual visualButton, VisualEffect clickEffect, VisualEffect hoverEffect, int clickSoundId, int hoverSoundId)
            {
                AudibleButton = audibleButton;
                Size = buttonSize;
                Gap = buttonGap;
                OffsetY = buttonOffsetY;
                VisualButton = visualButton;
                ClickEffect = clickEffect;
                HoverEffect = hoverEffect;
                ClickSoundId = clickSoundId;
                HoverSoundId = hoverSoundId;
            }
        }

        /// <summary>
        /// Wraps a single text section in a text box. The base body set here is only a placeholder,
        /// centred by width with height zero, because init replaces both its position and its size.
        /// </summary>
        public Dialog(String name, Audible audible, int width, VisualFill3x3 visual, int identifier, TextSection text, String[] buttonLabels, SpriteFont font,
            bool extraSpacing, ButtonDescriptor buttonDescriptor) :
            base(name, audible,
                    new BodilyInterface(Manager2D.ScreenManager.RealScreenSize.X / 2 - width / 2, 0, width, 0),
                    null, null,
                    visual, null)
        {
            TextBox text0 = generateDialogTextBox(new List<TextSection> { text }, font, width, visual.VisualEffects, visual.Layer);
            init(width, visual, identifier, new List<InterfaceElement>() { text0 }, buttonLabels, font, extraSpacing, buttonDescriptor);
        }

        public Dialog(String name, Audible audible, int width, VisualFill3x3 visual, int identifier, List<TextSection> texts, String[] buttonLabels, SpriteFont font,
            bool extraSpacing, ButtonDescriptor buttonDescriptor) :
            base(name, audible,
                    new BodilyInterface(Manager2D.ScreenManager.RealScreenSize.X / 2 - width / 2, 0, width, 0),
                    null, null,
                    visual, null)
        {
            TextBox text0 = generateDialogTextBox(texts, font, width, visual.VisualEffects, visual.Layer);
            init(width, visual, identifier, new List<InterfaceElement>() { text0 }, buttonLabels, font, extraSpacing, buttonDescriptor);
        }

        /// <summary>
        /// Takes ready-made content. init measures the content's right and bottom edges as they
        /// stand, then calls move with the dialog's position, so the content's coordinates are read
        /// as offsets from the dialog's top-left.
        /// </summary>
        public Dialog(String name, Audible audible, int width, VisualFill3x3 visual, int identifier, List<InterfaceElement> content, String[] buttonLabels, SpriteFont font,
            bool extraSpacing, ButtonDescriptor buttonDescriptor) :
            base(name, audible,
                    new BodilyInterface(Manager2D.ScreenManager.RealScreenSize.X / 2 - width / 2, 0, width, 0),
                    null, null,
                    visual, null)
        {
            init(width, visual, identifier, content, buttonLabels, font, extraSpacing, buttonDescriptor);
        }

        private void init(int width, VisualFill3x3 visual, int identifier, List<InterfaceElement> content, String[] buttonLabels, SpriteFont font, bool extraSpacing, ButtonDescriptor buttonDescriptor)
        {
            clickedButton = -1;
            hoveredButton = -1;
            
            this.buttonLabels = buttonLabels;
			this.identifier = identifier;
            this.content = content;

            // The box is at least the requested width and is wide enough for the content's
            // rightmost edge. Its height is the content's lowest edge plus a fixed margin of 40,
            // or 70 with extraSpacing.
            int usedWidth = Math.Max(width, getMaxWidth());
            int usedHeight = getMaxHeight() + 40 + (extraSpacing ? 30 : 0);

            // The height never drops below three background fill squares, e.g. a square height of
            // 32 forces at least 96.
            if (usedHeight < visual.BackgroundFillTextureSquareSize.Y * 3)
                usedHeight = visual.BackgroundFillTextureSquareSize.Y * 3;

            BodilyPart.Position = new Vector2(Manager2D.ScreenManager.RealScreenSize.X / 2 - usedWidth / 2, Manager2D.ScreenManager.RealScreenSize.Y / 2 - usedHeight / 2);
            BodilyPart.Size = new Point(usedWidth, usedHeight);

            // The content was measured before this move, which is why its positions must still be
            // dialog-relative when the dialog is built.
            foreach (InterfaceElement element in content)
                element.move(BodilyPart.Position);

            buttons = new Button[buttonLabels.Length];

            // The row width counts a gap between neighbours but not after the last button. Two
            // 100-wide buttons with gap 20 give 220 and a halfWidth of 110, so they start at
            // centre-110 and centre+10.
            int allButtonsWidth = (buttonDescriptor.Size.X + buttonDescriptor.Gap) * buttons.Length - buttonDescriptor.Gap;
            int halfWidth = allButtonsWidth / 2;

            // Each button is named by its index so that the callbacks can parse it back. Its top
            // sits half a button above the dialog's bottom edge, so the row straddles that edge,
            // and OffsetY then shifts it. VisualButton is cloned without a null check, while the
            // audible and the effects may be null.
            for (int i = 0; i < buttonLabels.Length; i++)
                buttons[i] = new Button(i.ToString(), buttonDescriptor.AudibleButton != null ? buttonDescriptor.AudibleButton.clone() : null, buttonDescriptor.VisualButton.clone(), new input.regions.RegionBox((int)((int)BodilyPart.Position.X + usedWidth / 2f - halfWidth + i * (buttonDescriptor.Size.X + buttonDescriptor.Gap)), (int)(BodilyPart.Position.Y + BodilyPart.Size.Y - buttonDescriptor.Size.Y / 2f) + buttonDescriptor.OffsetY, buttonDescriptor.Size.X, buttonDescriptor.Size.Y), onClick, onHover, buttonDescriptor.ClickEffect != null ? buttonDescriptor.ClickEffect.clone() : null, buttonDescriptor.HoverEffect != null ? buttonDescriptor.HoverEffect.clone() : null, buttonLabels[i], true, font, buttonDescriptor.ClickSoundId, buttonDescriptor.HoverSoundId);
            // Enter is only registered when there is at least one button for it to press.
            if (buttonLabels.Length > 0)
                KeyboardHandler.registerKeys(new Keys[] { Keys.Enter });
        }

        /// <summary>
        /// The text box is placed at the origin, so it lands at the dialog's top-left once init
        /// moves the content.
        /// </summary>
        public static TextBox generateDialogTextBox(List<TextSection> texts, SpriteFont font, int width, VisualEffect[] effects, int layer)
        {
            TextBox result = new TextBox("dialog", texts, new Visual(new Visual.EffectProperties(effects), layer), Vector2.Zero, new Point(20, 20), layer);
            result._Visible = true;
            return result;
        }

        /// <summary>
        /// Returns the largest right edge over all content, or 0 for empty content, so an empty
        /// dialog keeps the requested width.
        /// </summary>
        private int getMaxWidth()
        {
            int maximumWidth = 0;
            foreach (InterfaceElement element in content)
            {
                if (element.BodilyPart.Position.X + element.BodilyPart.Size.X > maximumWidth)
                    maximumWidth = (int)element.BodilyPart.Position.X + element.BodilyPart.Size.X;
            }
            return maximumWidth;
        }

        /// <summary>
        /// Works like getMaxWidth but for bottom edges. With no content, the height comes only from
        /// the margin and the three-square minimum.
        /// </summary>
        private int getMaxHeight()
        {
            int maximumHeight = 0;
            foreach (InterfaceElement element in content)
            {
                if (element.BodilyPart.Position.Y + element.BodilyPart.Size.Y > maximumHeight)
                    maximumHeight = (int)element.BodilyPart.Position.Y + element.BodilyPart.Size.Y;
            }
            return maximumHeight;
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            // Clearing these after base.update means a click or hover reported through the
            // callbacks lasts only until the next update call.
            this.clickedButton = -1;
            this.hoveredButton = -1;

            foreach (InterfaceElement element in content)
                element.update(gameTime);

            foreach (Button button in buttons)
                button.update(gameTime);
        }

        public override void doDraw(GameTime gameTime)
        {
            base.doDraw(gameTime);

            foreach (InterfaceElement element in content)
                element.draw(gameTime);

            foreach (Button button in buttons)
                button.doDraw(gameTime);
        }

        public override List<PlayerInput> getInputs()
        {
            List<PlayerInput> result = new List<PlayerInput>();
            foreach (Button button in buttons)
                result.AddRange(button.getInputs());
            return result;
        }

        /// <summary>
        /// The buttons handle their input first. Enter then fires the first button's click event,
        /// acting as a keyboard shortcut for it.
        /// </summary>
        public override void handleInputs(GameTime gameTime)
        {
            foreach (Button button in buttons)
                button.handleInputs(gameTime);

            if (buttons.Length > 0 && KeyboardHandler.isStarted(Keys.Enter))
                buttons[0].ClickEvent.click();

            foreach (InterfaceElement element in content)
                element.handleInputs(gameTime);
        }

        /// <summary>
        /// The sender is the index string given to the button in init.
        /// </summary>
        public void onClick(String sender)
        {
            this.clickedButton = int.Parse(sender);
        }

        public void onHover(String sender, InterfaceHoverEvent.SubEvent e)
        {
            this.hoveredButton = int.Parse(sender);
        }

        /// <summary>
        /// Calls showSpecificEffect once per content element, with buttons included each time. With
        /// empty content, nothing is shown at all.
        /// </summary>
        public override void showEffects(int effectId, bool cascaded)
        {
            for (int i = 0; i < content.Count; i++)
                showSpecificEffect(i, effectId, true, cascaded);
        }

        /// <summary>
        /// Shows the dialog's own effect and effect effectId on one content element, skipping the
        /// element when it has no visual or no effect list. Buttons join in only when both
        /// includeButtons and cascaded are set. effectId must be a valid index into the element's
        /// effect array.
        /// </summary>
        public void showSpecificEffect(int elementId, int effectId, bool includeButtons, bool cascaded)
        {
            base.showEffects(effectId, cascaded);
            if (content[elementId].VisualPart != null && content[elementId].VisualPart.VisualEffects != null)
                content[elementId].VisualPart.VisualEffects[effectId].showEffect();
            if (includeButtons)
                if (cascaded)
                    foreach (Button button in buttons)
                        button.showEffects(effectId, cascaded);
        }

        /// <summary>
        /// Content elements always receive hideEffects, while buttons receive it only when cascaded
        /// is set.
        /// </summary>
        public override void hideEffects(int effectId, bool cascaded)
        {
            base.hideEffects(effectId, cascaded);
            foreach (InterfaceElement element in content)
                element.hideEffects(effectId, cascaded);
            if (cascaded)
                foreach (Button button in buttons)
                    button.hideEffects(effectId, cascaded);
        }

        /// <summary>
        /// Resets the buttons; the content elements are not reset.
        /// </summary>
        public override void reset()
        {
            base.reset();
            foreach (var button in buttons)
                button.reset();
        }
    }
}
