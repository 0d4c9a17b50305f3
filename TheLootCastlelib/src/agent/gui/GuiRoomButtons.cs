/*
 * Shows a side panel of five room buttons that slides sideways and turns key presses 1 to 5, or
 * clicks on its stacked hit boxes, into open-room requests. slide starts the open or close
 * interpolation. update moves the panel by the interpolated value and then places every hit box
 * for the current direction. handleInputs passes hover and press actions to the GUI manager while
 * no menu or dialog is visible.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using LORDELOR.agent;
using LORDELOR.managers.input.regions;
using LORDELOR.managers.input;
using LORDELOR.managers.gui;
using LORDELOR.common;
using TheLootCastle.lib.managers;

namespace TheLootCastle.lib.agent.gui
{
    public class GuiRoomButtons : InterfaceElement
    {
        /// <summary>
        /// X of the panel at construction; every slide position is computed from it rather than
        /// from the current position, so motion does not accumulate.
        /// </summary>
        private float originalPositionX;
        private float slidingOffsetX;
        private Rectangle clickArea;
        private int clickAreaOffsetY;
        private int clickAreaOpenX;
        /// <summary>
        /// Hit boxes are 90 by 34 and stacked 60 pixels apart from Y 221, so button 4 starts at Y
        /// 461; their left edge is 682 when open and 740 when closed.
        /// </summary>
        private int clickAreaClosedX;

        
        private InterpolationStack interpolationOpen;
        private InterpolationStack interpolationClose;
        private bool active;
        private bool opening;

        public GuiRoomButtons()
            : base("room_buttons", null, new BodilyInterface(738, 200, 95, 64), new VisualRoomButtons())
        {
            slidingOffsetX = -60f;

            clickAreaClosedX = 740;
            clickAreaOpenX = 682;
            clickArea = new Rectangle(clickAreaClosedX, 221, 90, 34);
            clickAreaOffsetY = 60;

            originalPositionX = BodilyPart.Position.X;
            interpolationOpen = new InterpolationStack(0f, new float[] { 0.08f, 0.05f, 0.02f, 0.01f }, 16, new float[] { 1.1f, 0.9f, 1.05f, 0.95f, 1.02f, 1f });
            interpolationClose = new InterpolationStack(1f, new float[] { 0.02f, 0.1f }, 16, new float[] { 1.1f, 0f });

            setInputs();
        }

        public override void reset()
        {
            base.reset();

            active = false;
            opening = false;
            interpolationOpen.reset();
            interpolationClose.reset();
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            if (active)
            {
                InterpolationStack interpolation = opening ? interpolationOpen : interpolationClose;
                interpolation.update(gameTime);

                // X is the original plus -60 times the interpolated value, so a value of 1 puts
                // the panel at 738 - 60 = 678 and 0 returns it to 738.
                BodilyPart.Position = new Vector2(originalPositionX + slidingOffsetX * interpolation.Current, BodilyPart.Position.Y);

                if (interpolation.IsEnded)
                {
                    active = false;
                }
            }

            // Runs every frame, so hit boxes switch to the open or closed X as soon as slide is
            // called, not when the motion ends.
            updateInputAreas(opening);
        }

        public void slide(bool open)
        {
            // Asking for the current direction again is ignored, so a running animation is not
            // restarted.
            if (open != opening)
            {
                active = true;
                opening = open;
                if (opening) interpolationOpen.reset();
                else interpolationClose.reset();
            }
        }

        protected override void setInputs()
        {
            base.setInputs();

            // Order must match keysKeyboard and the vertical order of hit boxes: index i binds key
            // D(i+1), action OpenRoom_i and the box at Y 221 + i*60.
            InputManagerImpl.ActionName[] actions = { InputManagerImpl.ActionName.OpenRoom_0, InputManagerImpl.ActionName.OpenRoom_1, InputManagerImpl.ActionName.OpenRoom_2, InputManagerImpl.ActionName.OpenRoom_3, InputManagerImpl.ActionName.OpenRoom_4 };
            Keys[] keysKeyboard = { Keys.D1, Keys.D2, Keys.D3, Keys.D4, Keys.D5 };

            inputs = new List<PlayerInput>();
            for (int i = 0; i < 5; ++i)
            {
                inputs.Add(new PlayerInput(0, actions[i], new InputKeyboard(PlayerInput.UsePressLock.NO_REPEAT_PRESS, keysKeyboard[i]), new InputMouse(PlayerInput.UsePressLock.NO_REPEAT_PRESS, new RegionBox(clickArea.X, clickArea.Y + i * clickAreaOffsetY, clickArea.Width, clickArea.Height), true, InputMouse.MouseEvent.CLICKED)));
            }
        }

        private void updateInputAreas(bool open)
        {
            // Relies on inputs holding only the button inputs in index order, as setInputs builds
            // them.
            for (int i = 0; i < inputs.Count; ++i)
            {
                inputs.ElementAt(i).updateAreaData(new RegionBox((open ? clickAreaOpenX : clickAreaClosedX), clickArea.Y + i * clickAreaOffsetY, clickArea.Width, clickArea.Height));
            }
        }

        public override void handleInputs(GameTime gameTime)
        {
            if (!Manager.GuiManager.MenuOrDialogVisible)
            {
                // Same order as in setInputs, so the index passed to pressOpenRoom matches the
                // button pressed.
                InputManagerImpl.ActionName[] actions = { InputManagerImpl.ActionName.OpenRoom_0, InputManagerImpl.ActionName.OpenRoom_1, InputManagerImpl.ActionName.OpenRoom_2, InputManagerImpl.ActionName.OpenRoom_3, InputManagerImpl.ActionName.OpenRoom_4 };

                if (Manager.InputManager.isActive(InputManagerImpl.ActionName.RoomAreaEnter))
                {
                    Manager.GuiManager.hoverRoomButtons(true);
                }
                else if (Manager.InputManager.isActive(InputManagerImpl.ActionName.RoomAreaLeave))
                {
                    Manager.GuiManager.hoverRoomButtons(false);
                }

                // Every active action in the frame is handled, so two buttons pressed together
                // both click and both request their room.
                for (int i = 0; i < 5; ++i)
                {
                    if (Manager.InputManager.isActive(actions[i]))
                    {
                        Manager.SoundManager.play(SoundManagerImpl.SoundNames.Click);
                        Manager.GuiManager.pressOpenRoom(i);
                    }
                }
            }
        }
    }
}
