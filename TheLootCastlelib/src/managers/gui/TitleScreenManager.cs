/*
 * Shows the title screen of the main menu: the title images, the buttons Start, Options, Credits
 * and Exit, and the support button in the region the input manager watches. The buttons rest while
 * a dialog is shown. The profile name dialog belongs to the title screen: it gets an edit box of
 * the title screen's own, and handleDialogInput keeps a valid name in the profile and saves it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR;
using LORDELOR.agent;
using LORDELOR.agent.visual;
using LORDELOR.common;
using LORDELOR.managers.gui;
using LORDELOR.managers.gui.toolbox;
using LORDELOR.managers.input.regions;
using LORDELOR.managers.player;

namespace TheLootCastle.lib.managers.gui
{
    /// <summary>
    /// This component of the gui manager shows the title screen.
    /// </summary>
    public class TitleScreenManager
    {
        /// <summary>
        /// The buttons Start, Options, Credits and Exit.
        /// </summary>
        private Button[] buttons;
        /// <summary>
        /// The button that is shown in the region of the support button input.
        /// </summary>
        private Button supportButton;
        /// <summary>
        /// The edit box of the profile name dialog.
        /// </summary>
        private EditBox profileNameBox;

        /// <summary>
        /// Basic constructor.
        /// </summary>
        public TitleScreenManager()
        {
            resetPosition();
        }

        /// <summary>
        /// Places the buttons according to the current screen size.
        /// </summary>
        public void resetPosition()
        {
            buttons = new Button[]
            {
                generateButton(0, "Start", (sender) => { Manager.GuiManager.ShowSupportButton = false; Manager.GameStateManager.startGameSession(); }),
                generateButton(1, "Options", (sender) => { Manager.GuiManager.showOptionsDialog(); }),
                generateButton(2, "Credits", (sender) =>
                {
                    Manager.GuiManager.showDialog((int)GuiManagerImpl.DialogLabels.Credits,
                        new string[] { "The Loot Castle", "Version " + Game1.Version, "Made with the LORDELOR engine on MonoGame." }, new string[] { "Back" }, Color.White);
                }),
                generateButton(3, "Exit", (sender) => { Game2D.DoExit = true; })
            };

            // The input manager opens the support page on a click into this region
            supportButton = new Button("btn_support", null, generateButtonVisual(),
                new RegionBox(Manager.ScreenManager.RealScreenSize.X - 125, Manager.ScreenManager.RealScreenSize.Y - 55, 120, 50), null, (sender, e) => { },
                VisualOverlayEffect.generateClickHighlight(Manager.DrawManager.Textures.get(DrawManagerImpl.TextureName.WhitePixel)),
                VisualOverlayEffect.generateHoverHighlight(Manager.DrawManager.Textures.get(DrawManagerImpl.TextureName.WhitePixel)),
                "Support Me", true, Manager.DrawManager.Fonts.get(DrawManagerImpl.FontName.Tutorial), 20, -1);
        }

        /// <summary>
        /// Generates one button of the title screen's column of buttons.
        /// </summary>
        /// <param name="number">The position of the button in the column.</param>
        /// <param name="label">The label of the button.</param>
        /// <param name="clickMethod">Method called at click.</param>
        /// <returns>The generated button.</returns>
        private Button generateButton(int number, string label, InterfaceClickEvent.ClickMethod clickMethod)
        {
            Point size = new Point(180, 44);
            Vector2 position = new Vector2(Manager.ScreenManager.RealScreenSize.X / 2 - size.X / 2, Manager.ScreenManager.RealScreenSize.Y - 300 + number * (size.Y + 15));

            return new Button("btn_" + label, null, generateButtonVisual(), new RegionBox(position, size), clickMethod, (sender, e) => { },
                VisualOverlayEffect.generateClickHighlight(Manager.DrawManager.Textures.get(DrawManagerImpl.TextureName.WhitePixel)),
                VisualOverlayEffect.generateHoverHighlight(Manager.DrawManager.Textures.get(DrawManagerImpl.TextureName.WhitePixel)),
                label, true, Manager.DrawManager.Fonts.get(DrawManagerImpl.FontName.Tutorial), 20, -1);
        }

        /// <summary>
        /// Generates the visual of a title screen button.
        /// </summary>
        /// <returns>The visual.</returns>
        private VisualFill3x3 generateButtonVisual()
        {
            return new VisualFill3x3(
                new Visual.BasicProperties(DrawManagerImpl.TextureName.InterfaceButton, DrawManagerImpl.Layer.Interface_3),
                new Visual.EffectProperties(),
                new VisualFill3x3.FillProperties(new Point(22, 22), 1));
        }

        /// <summary>
        /// Updates the title screen.
        /// </summary>
        /// <param name="gameTime">Actual game time.</param>
        public void update(GameTime gameTime)
        {
            Manager.GuiManager.ShowSupportButton = true;

            // Only if no dialog visible
            if (!Manager.GuiManager.DialogVisible)
            {
                supportButton.update(gameTime);
                foreach (Button button in buttons)
                {
                    button.update(gameTime);
                }
            }
        }

        /// <summary>
        /// Handles the inputs of the title screen's dialogs.
        /// </summary>
        /// <param name="gameTime">Actual game time.</param>
        public void handleDialogInput(GameTime gameTime)
        {
            if (Manager.GuiManager.DialogVisible && Manager.GuiManager.CurrentDialog.Identifier == (int)GuiManagerImpl.DialogLabels.ProfileName)
            {
                profileNameBox.update(gameTime);
                profileNameBox.handleInputs(gameTime);

                if (Manager.GuiManager.CurrentDialog.ClickedButton == 0)
                {
                    // An invalid name is refused, the dialog stays
                    if (Manager.PlayerManager.Profiles.nameIsValid(profileNameBox.Text))
                    {
                        Manager.PlayerManager.Profiles.CurrentProfile.Name = profileNameBox.Text;
                        Manager.PlayerManager.Profiles.saveProfile();
                        Manager.GuiManager.showOptionsDialog();
                    }
                }
                else if (Manager.GuiManager.CurrentDialog.ClickedButton == 1)
                {
                    Manager.GuiManager.showOptionsDialog();
                }
            }
        }

        /// <summary>
        /// Shows the dialog for entering the profile name, with the current name in its edit box.
        /// </summary>
        public void showProfileNameDialog()
        {
            Manager.GuiManager.showDialog((int)GuiManagerImpl.DialogLabels.ProfileName, "Enter your profile name (letters and digits):", new string[] { "OK", "Back" });

            // The edit box lies in the extra space of the dialog above its buttons
            Rectangle dialogBounds = Manager.GuiManager.CurrentDialog.Bounds;
            profileNameBox = new EditBox(new RegionBox(dialogBounds.X + 30, dialogBounds.Bottom - 58, dialogBounds.Width - 60, 20),
                new Visual(new Visual.BasicProperties(DrawManagerImpl.TextureName.WhitePixel, (int)DrawManagerImpl.Layer.Interface_Dialog)),
                Color.White, Manager.DrawManager.Fonts.get(DrawManagerImpl.FontName.Tutorial), (int)DrawManagerImpl.Layer.Interface_Dialog, true, true, true, true, Profile.MaxNameSize,
                "[color=195,133,34]", "[/]", true, Manager.DrawManager.Textures.get(DrawManagerImpl.TextureName.WhitePixel));
            profileNameBox.VisualPart.Scale = Util.pointToVector2(profileNameBox.BodilyPart.Size);
            profileNameBox.VisualPart.TextureColor = new Color(1, 1, 1, 0.02f);
            profileNameBox.Focus = true;
            profileNameBox.Text = Manager.PlayerManager.Profiles.CurrentProfile.Name;
            profileNameBox.show();
        }

        /// <summary>
        /// Draws the title screen.
        /// </summary>
        /// <param name="gameTime">Actual game time.</param>
        public void draw(GameTime gameTime)
        {
            drawImage(DrawManagerImpl.TextureName.TitleScreenGate, DrawManagerImpl.Layer.Interface_0);
            drawImage(DrawManagerImpl.TextureName.TitleScreenSkeleton, DrawManagerImpl.Layer.Interface_1);
            drawImage(DrawManagerImpl.TextureName.TitleScreenLogo, DrawManagerImpl.Layer.Interface_2);

            foreach (Button button in buttons)
            {
                button.doDraw(gameTime);
            }
            supportButton.doDraw(gameTime);

            if (Manager.GuiManager.DialogVisible && Manager.GuiManager.CurrentDialog.Identifier == (int)GuiManagerImpl.DialogLabels.ProfileName)
            {
                profileNameBox.draw(gameTime);
            }
        }

        /// <summary>
        /// Draws a title image in the middle of the screen.
        /// </summary>
        /// <param name="textureName">The texture of the image.</param>
        /// <param name="layer">The layer to draw at.</param>
        private void drawImage(DrawManagerImpl.TextureName textureName, DrawManagerImpl.Layer layer)
        {
            Texture2D texture = Manager.DrawManager.Textures.get(textureName);
            Manager.DrawManager.drawSprite(texture, new Vector2((Manager.ScreenManager.RealScreenSize.X - texture.Width) / 2, (Manager.ScreenManager.RealScreenSize.Y - texture.Height) / 2),
                null, (int)layer);
        }

        /// <summary>
        /// Called when the program exits. The title screen keeps nothing to be saved then: the profile name is saved
        /// when it is confirmed, the options by OptionsImpl.
        /// </summary>
        /// <param name="gameTime">Actual game time.</param>
        public void onExit(GameTime gameTime)
        {
        }
    }
}
