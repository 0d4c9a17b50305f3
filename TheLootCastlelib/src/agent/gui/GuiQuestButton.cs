/*
 * Toggles the quest panel with Tab or a click on a 42 by 42 button at the bottom right, 50 pixels
 * below the game menu button. The click box follows the body position, so a resolution change
 * rebuilds the body and then the inputs.
 */
using System.Collections.Generic;
using LORDELOR.agent;
using LORDELOR.managers.gui;
using LORDELOR.managers.input;
using LORDELOR.managers.input.regions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using TheLootCastle.lib.managers;

namespace TheLootCastle.lib.agent.gui {
    public class GuiQuestButton : InterfaceElement {


        public GuiQuestButton()
            : base("quest", null,
                new BodilyInterface(Manager.ScreenManager.RealScreenSize.X - 30,
                    Manager.ScreenManager.RealScreenSize.Y - 30, 42, 42),
                new VisualQuestButton()) { setInputs(); }

        public void resetResolutionDependentSettings() {
            BodilyPart = new BodilyInterface(Manager.ScreenManager.RealScreenSize.X - 30,
                Manager.ScreenManager.RealScreenSize.Y - 30, 42, 42);

            setInputs();
        }


        protected override void setInputs() {
            base.setInputs();
            inputs = new List<PlayerInput> {
                new PlayerInput(0, InputManagerImpl.ActionName.OpenQuestMenu,
                    new InputKeyboard(PlayerInput.UsePressLock.On, Keys.Tab),
                    new InputMouse(PlayerInput.UsePressLock.On,
                        new RegionBox((int) BodilyPart.Position.X - 21, (int) BodilyPart.Position.Y - 21,
                            BodilyPart.Size.X, BodilyPart.Size.Y), true)),
            };
        }

        public override void handleInputs(GameTime gameTime) {
            base.handleInputs(gameTime);
            // Ignored while a menu or dialog is visible.
            if (!Manager.GuiManager.MenuOrDialogVisible &&
                Manager.InputManager.isActive(InputManagerImpl.ActionName.OpenQuestMenu)) {
                Manager.SoundManager.play(SoundManagerImpl.SoundNames.Click);

                ((VisualQuestButton) VisualPart).pop();

                // A panel that is still opening counts as open, so the press hides it.
                if (Manager.GuiManager.Quests.IsOpening) {
                    Manager.GuiManager.Quests.hide();
                }
                else {
                    // Other rooms are closed before the quest panel is shown.
                    Manager.GuiManager.closeAllRooms();
                    Manager.GuiManager.Quests.show();
                }
            }
        }
    }
}
