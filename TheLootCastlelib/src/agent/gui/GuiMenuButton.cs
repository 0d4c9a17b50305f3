/*
 * Opens and closes the in-game menu through Escape or a click on a 42 by 42 button near the bottom
 * right, pausing the game while the menu is up. gameWasPaused carries the pause state from opening
 * to closing, so closing resumes only a game that the menu itself paused. The click box follows
 * the body position, so a resolution change rebuilds the body and then the inputs.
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
    public class GuiMenuButton : InterfaceElement {


        private bool gameWasPaused;


        public GuiMenuButton()
            : base("game_menu", null,
                new BodilyInterface(Manager.ScreenManager.RealScreenSize.X - 30,
                    Manager.ScreenManager.RealScreenSize.Y - 80, 42, 42),
                new VisualMenuButton()) {
            gameWasPaused = false;

            setInputs();
        }

        public void resetResolutionDependentSettings() {
            BodilyPart = new BodilyInterface(Manager.ScreenManager.RealScreenSize.X - 30,
                Manager.ScreenManager.RealScreenSize.Y - 80, 42, 42);

            setInputs();
        }


        public override void reset() {
            base.reset();
            gameWasPaused = false;
        }

        protected override void setInputs() {
            base.setInputs();
            inputs = new List<PlayerInput> {
                new PlayerInput(0, InputManagerImpl.ActionName.OpenGameMenu,
                    new InputKeyboard(PlayerInput.UsePressLock.On, Keys.Escape),
                    new InputMouse(PlayerInput.UsePressLock.On,
                        new RegionBox((int) BodilyPart.Position.X - 21, (int) BodilyPart.Position.Y - 21,
                            BodilyPart.Size.X, BodilyPart.Size.Y), true)
                    ),
            };
        }

        public override void handleInputs(GameTime gameTime) {
            base.handleInputs(gameTime);
            // The press is ignored while a dialog is visible.
            if (Manager.InputManager.isActive(InputManagerImpl.ActionName.OpenGameMenu) &&
                !Manager.GuiManager.DialogVisible) {
                Manager.SoundManager.play(SoundManagerImpl.SoundNames.Click);

                // When a dialog object exists but is not visible, the press closes it and starts
                // hiding the menu without touching pause.
                if (Manager.GuiManager.CurrentDialog == null) {
                    ((VisualMenuButton) VisualPart).pop();
                    if (Manager.GameStateManager.GameMenuActive) {
                        Manager.GameStateManager.startHidingGameMenu(true);
                        // Example: while playing unpaused, Escape opens the menu with
                        // gameWasPaused false and pauses; the next Escape hides the menu and
                        // toggles pause back off. If the game had already been paused, it stays
                        // paused.
                        if (!gameWasPaused) {
                            Manager.GameStateManager.switchPauseGame();
                        }
                    }
                    else {
                        Manager.GuiManager.resetDraggedSkill();
                        Manager.GameStateManager.showGameMenu();
                        // Recorded before the pause call so it holds the player's own pause state,
                        // not the one the menu sets.
                        gameWasPaused = Manager.GameStateManager.Paused;
                        Manager.GameStateManager.switchPauseGame(true);
                    }
                }
                else {
                    Manager.GuiManager.hideDialog();
                    Manager.GameStateManager.startHidingGameMenu(true);
                }
            }
        }
    }
}
