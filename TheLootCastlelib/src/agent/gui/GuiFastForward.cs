/*
 * Lets the player set the game speed with F1, F2 and F3, or cycle through the speeds by clicking a
 * 42 by 42 button near the bottom left. setInputs builds the keyboard and mouse bindings from the
 * current body position, so a resolution change must rebuild the body first and then the inputs.
 * Presses are ignored while a menu or dialog is visible.
 */
using System;
using System.Collections.Generic;
using LORDELOR.agent;
using LORDELOR.managers.gui;
using LORDELOR.managers.input;
using LORDELOR.managers.input.regions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using TheLootCastle.lib.managers;
using Keys = Microsoft.Xna.Framework.Input.Keys;

namespace TheLootCastle.lib.agent.gui {
    public class GuiFastForward : InterfaceElement {


        public GuiFastForward()
            : base("fastforward", null,
                new BodilyInterface(30, Manager.ScreenManager.RealScreenSize.Y - 80, 42, 42),
                new VisualFastForward()) { setInputs(); }

        public void resetResolutionDependentSettings() {
            // Y - 80 keeps this button 50 pixels above the pause button, which sits at Y - 30.
            BodilyPart = new BodilyInterface(30, Manager.ScreenManager.RealScreenSize.Y - 80, 42, 42);
            // The click region is derived from the body position, so the inputs are rebuilt after
            // the body is replaced.
            setInputs();
        }

        protected override void setInputs() {
            base.setInputs();
            // The action named FastForward4 is bound to F3. The click box starts 21 pixels left of
            // and above Position, half the 42-pixel size, so it is centred on Position.
            inputs = new List<PlayerInput> {
                new PlayerInput(0, InputManagerImpl.ActionName.FastForward1,
                    new InputKeyboard(PlayerInput.UsePressLock.On, Keys.F1)),
                new PlayerInput(0, InputManagerImpl.ActionName.FastForward2,
                    new InputKeyboard(PlayerInput.UsePressLock.On, Keys.F2)),
                new PlayerInput(0, InputManagerImpl.ActionName.FastForward4,
                    new InputKeyboard(PlayerInput.UsePressLock.On, Keys.F3)),
                new PlayerInput(0, InputManagerImpl.ActionName.FastForwardSwitch,
                    new InputMouse(PlayerInput.UsePressLock.On,
                        new RegionBox((int) BodilyPart.Position.X - 21, (int) BodilyPart.Position.Y - 21,
                            BodilyPart.Size.X, BodilyPart.Size.Y), true)),
            };
        }

        public override void handleInputs(GameTime gameTime) {
            base.handleInputs(gameTime);
            if (!Manager.GuiManager.MenuOrDialogVisible) {
                if (Manager.InputManager.isActive(InputManagerImpl.ActionName.FastForward1) ||
                    Manager.InputManager.isActive(InputManagerImpl.ActionName.FastForward2) ||
                    Manager.InputManager.isActive(InputManagerImpl.ActionName.FastForward4) ||
                    Manager.InputManager.isActive(InputManagerImpl.ActionName.FastForwardSwitch)) {
                    // Sound and button animation play once for any of the four actions. The
                    // actions are then checked in order, so a key wins over a click in the same
                    // frame.
                    Manager.SoundManager.play(SoundManagerImpl.SoundNames.Click);
                    ((VisualFastForward) VisualPart).pop();

                    if (Manager.InputManager.isActive(InputManagerImpl.ActionName.FastForward1)) {
                        Manager.GameStateManager.FastForward = GameStateManagerImpl.FastForwardState.Normal;
                    }
                    else if (Manager.InputManager.isActive(InputManagerImpl.ActionName.FastForward2)) {
                        Manager.GameStateManager.FastForward = GameStateManagerImpl.FastForwardState.Fast;
                    }
                    else if (Manager.InputManager.isActive(InputManagerImpl.ActionName.FastForward4)) {
                        Manager.GameStateManager.FastForward = GameStateManagerImpl.FastForwardState.Ultra;
                    }
                    else if (Manager.InputManager.isActive(InputManagerImpl.ActionName.FastForwardSwitch)) {
                        var fastForwardValues =
                            (GameStateManagerImpl.FastForwardState[])
                                Enum.GetValues(typeof (GameStateManagerImpl.FastForwardState));
                        // Cycling assumes each state's numeric value equals its index in
                        // GetValues. Stepping past the last state wraps to the first: if the
                        // current value is Length - 1, index becomes Length and is reset to 0.
                        int index = (int) Manager.GameStateManager.FastForward + 1;
                        if (index >= fastForwardValues.Length) {
                            index = 0;
                        }
                        Manager.GameStateManager.FastForward = fastForwardValues[index];
                    }
                }
            }
        }
    }
}
