using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using LORDELOR.managers.input;
using LORDELOR.managers.gui;
using LORDELOR.managers.gui.toolbox;
using TheLootCastle.lib.managers.gui;
using TheLootCastle.lib.agent.gui;
using TheLootCastle.lib.agent.gui.skillmenu;
using LORDELOR.managers.gui.textbox;
using LORDELOR.agent;
using LORDELOR.agent.visual;
using TheLootCastle.lib.managers.game.skillsystem;
using TheLootCastle.lib.managers.game;
using TheLootCastle.lib.agent.map;
using LORDELOR.managers;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using LORDELOR.common;

namespace TheLootCastle.lib.managers
{
    /// <summary>
    /// This component of the engine manages all gui elements
    /// </summary>
    public class GuiManagerImpl : GuiManager
    {
        #region Enums
        /// <summary>
        /// This enum describes all of the available dialog labels of this game series.
        /// </summary>
        public enum DialogLabels
        {
            /// <summary>
            /// At game end, there the option is asked, if the user wants to upload the highscore.
            /// </summary>
            ExitSession,
            /// <summary>
            /// This label is related to the different answer option, if the game was started in the custom content.
            /// </summary>
            ExitSessionNoHighscore,
            /// <summary>
            /// If the player clicks the cheating button in options, this dialog appears and asks if the cheats should be activated.
            /// </summary>
            ActivateCheats,
            /// <summary>
            /// If the skeleton king has died, a dialog gets shown and the upload is offered.
            /// </summary>
            KingDeath,
            /// <summary>
            /// This label is related to the different answer option, if the game was started in the custom content.
            /// </summary>
            KingDeathNoHighscore,
            /// <summary>
            /// For entering the profile name the user gets asked with a dialog.
            /// </summary>
            ProfileName,
            /// <summary>
            /// The credits dialog.
            /// </summary>
            Credits,
            /// <summary>
            /// This label is used in the future to check available updates and is consequently not in use.
            /// </summary>
            CheckUpdates,
            /// <summary>
            /// This label is used in the future to show available updates and is consequently not in use.
            /// </summary>
            UpdateNotification,
            /// <summary>
            /// The options dialog is used in the title screen to adjust settings of the program.
            /// </summary>
            Options
        }

        /// <summary>
        /// This enum describes the different entries of the game menu.
        /// </summary>
        public enum GameMenuEntries
        {
            /// <summary>
            /// The player can return to the game.
            /// </summary>
            Resume,
            /// <summary>
            /// The player can quit the game.
            /// </summary>
            Exit
        }

        /// <summary>
        /// This enum describes the names of certain gui manager elements that can be shown separately. They are used on transitions for switching the program state.
        /// </summary>
        public enum InterfaceElementName
        {
            /// <summary>
            /// Element that appears at start, when switching from the lock screen to the game and at game end, when switching back from the game to the title screen.
            /// </summary>
            Clock,
            /// <summary>
            /// Like the other one, but from the title screen to the game or vice versa.
            /// </summary>
            Bar,
            /// <summary>
            /// This element is the complete set of 5 buttons, one for each area and it is used at game end.
            /// </summary>
            RoomButtons,
            /// <summary>
            /// The complete skill menu showing one skill tree.
            /// </summary>
            SkillMenu
        }

        /// <summary>
        /// This enum describes the different quest message types.
        /// </summary>
        public enum MessageLabels
        {
            /// <summary>
            /// Used if the next wave message is displayed.
            /// </summary>
            NextWave,
            /// <summary>
            /// Used if the king attack message is displayed.
            /// </summary>
            KingAttack
        }

        /// <summary>
        /// The different slide text sort that implies color and animation duration.
        /// </summary>
        public enum SlideTextType
        {
            /// <summary>
            /// Slide text over an own (not used anymore as 1x1 and direct attacks are removed.
            /// </summary>
            CombatOwn,
            /// <summary>
            /// Slide text over enemy combat (critical attacks (from traps) and so on).
            /// </summary>
            CombatEnemy,
            /// <summary>
            /// Critical slide text.
            /// </summary>
            CombatOwnCritical,
            /// <summary>
            /// Critical slide text.
            /// </summary>
            CombatEnemyCritical,
            /// <summary>
            /// Text that appears, if the skillpoints symbol is hit.
            /// </summary>
            Skillpoints,
            /// <summary>
            /// Money slide text.
            /// </summary>
            Money,
            /// <summary>
            /// Any message that appears briefly.
            /// </summary>
            Warning
        }

        /// <summary>
        /// The labels of the transitions for the different program states.
        /// </summary>
        public enum TransitionLabels
        {
            /// <summary>
            /// Transition from program state 'Playing' to 'MainMenu'.
            /// </summary>
            GameToMainMenu,
            /// <summary>
            /// Transition from program state 'LockScreen' to 'MainMenu'.
            /// </summary>
            IntroToMainMenu,
        }
        #endregion Enums
        #region Elements
        /// <summary>
        /// If this variable is true an indicator that shows open support projects is drawn bottom left on the screen and can be clicked on.
        /// </summary>
        public bool ShowSupportButton;

        /// <summary>
        /// Determines if the gui is visible (not the menu or dialogs).
        /// </summary>
        public bool InterfaceVisible
        {
            get { return interfaceVisible; }
        }

        /// <summary>
        /// Flag that is true if one skill tree menu is visible.
        /// </summary>
        public bool IsOneSkillMenuVisible
        {
            get { return guiSkillMenuManager.IsOneMenuVisible; }
        }

        /// <summary>
        /// Flag that is true if the menu (not the game menu) or any dialog is visible.
        /// </summary>
        public bool MenuOrDialogVisible
        {
            get { return MenuVisible || DialogVisible; }
        }

        /// <summary>
        /// Flag that is true if the game menu or any submenu is visible.
        /// </summary>
        public bool MenuVisible
        {
            get { return Manager.GameStateManager.GameMenuActive; }
        }
        
        /// <summary>
        /// Flag that is true if any dialog is visible (not in sense of conversation mode).
        /// </summary>
        public bool DialogVisible
        {
            get { return CurrentDialog != null; }
        }

        /// <summary>
        /// Flag that is true, if any skill is dragged by cursor right now. This skill reference is also reachable.
        /// </summary>
        public bool IsDraggingSkill
        {
            get { return draggedSkill != null; }
        }

        /// <summary>
        /// If any skill is dragged by cursor, this property returns the skill reference of the skill that is dragged around.
        /// If no skill is dragged, null is returned.
        /// </summary>
        public Skill DraggedSkill
        {
            get
            {
                return draggedSkill;
            }
        }
        #endregion Elements

        #region Private GUI manager related attributes

        /// <summary>
        /// Flag that signalizes if gui is visible.
        /// </summary>
        private bool interfaceVisible;

        #region Manager components

        /// <summary>
        /// Intro manager component.
        /// </summary>
        public IntroManager Intro;
        /// <summary>
        /// Title screen manager component.
        /// </summary>
        public TitleScreenManager TitleScreen;
        /// <summary>
        /// Tooltip manager component.
        /// </summary>
        public TooltipManager Tooltips;
        /// <summary>
        /// Message manager component.
        /// </summary>
        public MessageManager Messages;
        /// <summary>
        /// Tutorial manager component.
        /// </summary>
        public TutorialManager Tutorial;
        #endregion Manager Components

        #region Additional Gui elements

        /// <summary>
        /// Gui quest manager component.
        /// </summary>
        public GuiQuestManager Quests;
        /// <summary>
        /// Current dialog component that gets shown in the gui.
        /// </summary>
        public Dialog CurrentDialog;
        /// <summary>
        /// Black overlay used for conversation mode.
        /// </summary>
        public Overlay BlackOverlay;
        /// <summary>
        /// Menu used for controlling the game state.
        /// </summary>
        public Menu GameMenu;
        #endregion Additional Gui Elements

        #region Gui Elements

        /// <summary>
        /// The gui that shows all info about wave state and the clock.
        /// </summary>
        private GuiBar guiBar;
        /// <summary>
        /// This gui is used for wave modifications, it pops up on start of each wave.
        /// </summary>
        private GuiWaveModifier guiWaveModifier;
        /// <summary>
        /// The buttons that represents the rooms.
        /// </summary>
        private GuiRoomButtons guiRoomButtons;
        /// <summary>
        /// Gui component for managing skill menus of the rooms.
        /// </summary>
        private GuiSkillMenuManager guiSkillMenuManager;
        /// <summary>
        /// The effect bar that is shown of a unit at the bottom line of the screen.
        /// </summary>
        private GuiEffectBar guiEffectBar;
        /// <summary>
        /// Gui component for the pause button.
        /// </summary>
        private GuiPause guiPause;
        /// <summary>
        /// The button that enables fast forwarding.
        /// </summary>
        private GuiFastForward guiFastForward;
        /// <summary>
        /// Gui component for the quest button.
        /// </summary>
        private GuiQuestButton guiQuestButton;
        /// <summary>
        /// Gui component for the menu button.
        /// </summary>
        private GuiMenuButton guiMenuButton;

        
        /// <summary>
        /// List of slide texts that are shown.
        /// </summary>
        private List<SlideText> currentSlideTextes;

        /// <summary>
        /// Message gui component that pops up at different times during the end of wave.
        /// </summary>
        private Button questMessage;
        #endregion Gui Elements

        #region Sequential game related gui attributes

        /// <summary>
        /// Time counter for quest message.
        /// </summary>
        private int questMessageCounter;

        /// <summary>
        /// The dragged skill that is currently dragged.
        /// </summary>
        private Skill draggedSkill = null;
        /// <summary>
        /// Flag that is true, if the dragged skill references a lottery skill.
        /// </summary>
        public bool DraggedReferenceWasLottery;
        /// <summary>
        /// The slot id of an inventory or lottery where the dragged skill was taken from.
        /// </summary>
        public int DraggedReferenceSlotId;
        /// <summary>
        /// The room id of the room the drag went off.
        /// </summary>
        public int DraggedReferenceRoomId;


        /// <summary>
        /// The currently selected unit of the map.
        /// </summary>
        private Agent selectedUnit = null;

        /// <summary>
        /// Flag that is true if a skill icon is highlighted at the moment.
        /// </summary>
        private bool highlightSkillIcon;
        /// <summary>
        /// The position of the highlight icon, if any.
        /// </summary>
        private Vector2 highlightSkillIconPosition;
        /// <summary>
        /// The color of the highlighted skill icon area.
        /// </summary>
        private Color highlightSkillColor;

        /// <summary>
        /// List of all current small additional gui animations (icon fades for example)
        /// </summary>
        private List<IconFadeEffect> iconFadeEffects;

        /// <summary>
        /// The skillpoints which are waiting to bring in new sums. If 0, no sums must be drawn.
        /// </summary>
        private int cachedSkillpoints = 0;
        /// <summary>
        /// The money which are waiting to bring in new sums. If 0, no sums must be drawn.
        /// </summary>
        private int cachedMoney = 0;

        /// <summary>
        /// The options width and height similarity textboxes.
        /// </summary>
        private EditBox[] resolutionBoxes;
        /// <summary>
        /// If fullscreen must be set, this flag is true.
        /// </summary>
        private bool requestedFullScreen;

        /// <summary>
        /// Flag that is true for the first time the content is loaded.
        /// </summary>
        private bool initialized = false;
        #endregion Sequential game related gui attributes
        #endregion Private GUI manager related attributes

        #region Constructor/Destructor

        /// <summary>
        /// Basic constructor.
        /// </summary>
        public GuiManagerImpl() : base() { }
        #endregion Constructor/Destructor

        #region Initializations, Resets, Updates, draws etc.

        /// <summary>
        /// Initializes the component.
        /// </summary>
        public override void initialize()
        {
            // Super call
            base.initialize();

            interfaceVisible = true;

            GameMenu = new Menu("gamemenu", Manager.ScreenManager.RealScreenSize.X / 2.0f - 100, 0, 200, new VisualFill3x3(
                new Visual.BasicProperties(DrawManagerImpl.TextureName.InterfaceTutorial, DrawManagerImpl.Layer.Interface_Dialog),
                new Visual.EffectProperties(new VisualEffect[] { new VisualFadeEffect(0.09f, false), new VisualFadeEffect(0.09f, true, null, () => { Manager.GameStateManager.hideGameMenu(); }) }),
                new VisualFill3x3.FillProperties(new Point(50, 50), 1)), new VisualFill3x3(
                new Visual.BasicProperties(DrawManagerImpl.TextureName.InterfaceButton, DrawManagerImpl.Layer.Interface_Dialog),
                new Visual.EffectProperties(new VisualEffect[] { new VisualFadeEffect(0.09f, false), new VisualFadeEffect(0.09f, true) }),
                new VisualFill3x3.FillProperties(new Point(22, 22), 1)), Manager.DrawManager.Fonts[DrawManagerImpl.FontName.Tutorial],
                new Point(180, 44), 15, VisualOverlayEffect.generateClickHighlight(Manager.DrawManager.Textures[DrawManagerImpl.TextureName.WhitePixel]), 
                VisualOverlayEffect.generateHoverHighlight(Manager.DrawManager.Textures[DrawManagerImpl.TextureName.WhitePixel]),
                new string[] { "Resume", "Exit Game" }, 20, -1);

            Intro = new IntroManager();
            TitleScreen = new TitleScreenManager();

            textBoxEventHandler = new TheLootCastle.lib.managers.gui.textbox.TextBoxEventHandlerImpl();

            Tooltips = new TooltipManager();
            Messages = new MessageManager();
            Tutorial = new TutorialManager();

            BlackOverlay = new Overlay(Color.Black, 0.01f, DrawManagerImpl.TextureName.WhitePixel, 25);


            guiElements.AddRange(getInterfaceElements()); // Add Interface elements for game
            guiElements.AddRange(getConversations());

            DraggedReferenceWasLottery = false;
            DraggedReferenceSlotId = 0;
            DraggedReferenceRoomId = 0;

            currentSlideTextes = new List<SlideText>();

            highlightSkillIcon = false;
            highlightSkillColor = Color.White;
            highlightSkillIconPosition = Vector2.Zero;

            iconFadeEffects = new List<IconFadeEffect>();

            questMessageCounter = 0;

            initialized = true;
        }

        /// <summary>
        /// Resets the gui so the game starts from beginning.
        /// </summary>
        public void resetGui()
        {
            foreach (SlideText slideText in currentSlideTextes)
            {
                slideText.hide();
            }
            removeInvisibleSlideTexts();

            foreach (InterfaceElement elem in guiElements)
            {
                elem.reset();
            }
            guiSkillMenuManager.reset();
            Quests.hide();
            Tutorial = new TutorialManager(); // Current tutorial display is cancled.

            Messages.reset();

            selectedUnit = null;

            resetDraggedSkill();

            highlightSkillIcon = false;

            cachedSkillpoints = 0;
            cachedMoney = 0;

            GameMenu.reset();

            questMessageCounter = 0;
        }

        /// <summary>
        /// Updates the manager.
        /// </summary>
        /// <param name="gameTime">Actual game time</param>
        public override void update(GameTime gameTime)
        {

            if (Manager.GameStateManager.CurrentProgramState == GameStateManagerImpl.ProgramState.Playing)
            {
                Manager.ScreenManager.moveCameraOnCursor(gameTime);
            }

            // Update the dialog if shown explicitly
            if (CurrentDialog != null)
            {
                CurrentDialog.update(gameTime);
                if (CurrentDialog != null)
                {
                    CurrentDialog.handleInputs(gameTime);
                }
            }

            // Update the overlay in every case
            BlackOverlay.update(gameTime);

            // Update switch of music state
            if (BlackOverlay.Active && BlackOverlay.Label == (int)TransitionLabels.IntroToMainMenu && BlackOverlay.CurrentTransitionStage >= 1)
            {
                if (Manager.DrawManager.Shaders != null)
                {
                    Manager.DrawManager.Shaders.deactivateShader();
                    Manager.DrawManager.Shaders.activateShader(DrawManagerImpl.ShaderType.ColorChange);
                }
                Manager.GameStateManager.notifyIntroEnd();
            }
            
            if (Manager.GameStateManager.CurrentProgramState != GameStateManagerImpl.ProgramState.Intro)
            {

                TitleScreen.handleDialogInput(gameTime);
                if (DialogVisible && CurrentDialog.Identifier == (int)DialogLabels.Credits)
                {
                    if (CurrentDialog.ClickedButton == 0)
                    {
                        hideDialog();
                    }
                }
                else if (DialogVisible && CurrentDialog.Identifier == (int)DialogLabels.Options)
                {
                    if (CurrentDialog.ClickedButton == 0)
                    {
                        hideDialog();

                        bool fullScreen = requestedFullScreen;
                        string widthString = resolutionBoxes[0].Text;
                        int width = 0;
                        if (!Int32.TryParse(widthString, out width)) { width = Manager.ScreenManager.MinimalWindowSize.X; }
                        string heightString = resolutionBoxes[1].Text;
                        int height = 0;
                        if (!Int32.TryParse(heightString, out height)) { height = Manager.ScreenManager.MinimalWindowSize.Y; }
                        Manager.ScreenManager.setScreen(new Point(width, height), fullScreen);
                        
                    }
                }
            }

            // State intro
            if (Manager.GameStateManager.CurrentProgramState == GameStateManagerImpl.ProgramState.Intro)
            {
                Intro.update(gameTime);
            }
            // State inMenu
            else if (Manager.GameStateManager.CurrentProgramState == GameStateManagerImpl.ProgramState.MainMenu)
            {
                TitleScreen.update(gameTime);
            }
            // State playing
            else if (Manager.GameStateManager.CurrentProgramState == GameStateManagerImpl.ProgramState.Playing)
            {
                base.update(gameTime);

                // Update message counter
                if (questMessageCounter > 0)
                {
                    questMessageCounter -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                    if (questMessageCounter <= 0)
                    {
                        questMessageCounter = 0;
                        hideQuestMessage();
                    }
                }

                if (BlackOverlay.Active && BlackOverlay.Label == (int)TransitionLabels.GameToMainMenu && BlackOverlay.CurrentTransitionStage >= 1)
                {
                    hideDialog();

                    // Return to the title screen
                    GameMenu.show(); // Already at the end of the last question dialog
                    Manager.GameStateManager.endGameSession(gameTime);
                    return; // The session has ended: none of its parts is updated any more
                }

                // Dialog inputs
                if (MenuOrDialogVisible)
                {
                    if (DialogVisible)
                    {
                        if (CurrentDialog.Identifier == (int)DialogLabels.ActivateCheats)
                        {
                            if (CurrentDialog.ClickedButton == 0)
                            {
                                Quests.activateRequestedCheat();
                                hideDialog();
                            }
                            else if (CurrentDialog.ClickedButton == 1)
                            {
                                hideDialog();
                            }
                        }

                        // Exit session
                        else if (CurrentDialog.Identifier == (int)DialogLabels.ExitSession || CurrentDialog.Identifier == (int)DialogLabels.ExitSessionNoHighscore)
                        {
                            int selected = CurrentDialog.ClickedButton;
                            if (selected >= 0 && CurrentDialog.Identifier == (int)DialogLabels.ExitSessionNoHighscore) { selected++; } // Jump over upload button (is not visible no skip negative -1)

                            if (selected == 0)
                            {
                                // Upload Highscores
                                Manager.PlayerManager.initiateHighscoreSending();
                                if (Manager.PlayerManager.Highscores.LastUploadSuccessful)
                                {
                                    hideDialog();

                                    BlackOverlay.multiFade(BlackOverlay.Current, new float[] { 1.0f, 0.0f }, 0.008f);
                                    BlackOverlay.Label = (int)TransitionLabels.GameToMainMenu;
                                }
                            }
                            else if (selected == 1)
                            {
                                // Don't upload, end directly
                                hideDialog();
                                
                                BlackOverlay.multiFade(BlackOverlay.Current, new float[] { 1.0f, 0.0f }, 0.008f);
                                BlackOverlay.Label = (int)TransitionLabels.GameToMainMenu;// MainMenu
                            }
                            else if (selected == 2)
                            {
                                hideDialog();
                                Manager.GameStateManager.startHidingGameMenu(true); // Hide the menu and dialog
                            }
                            
                        }
                        // King attack dialog
                        else if (CurrentDialog.Identifier == (int)DialogLabels.KingDeath || CurrentDialog.Identifier == (int)DialogLabels.KingDeathNoHighscore)
                        {
                            int selected = CurrentDialog.ClickedButton;
                            if (selected >= 0 && CurrentDialog.Identifier == (int)DialogLabels.KingDeathNoHighscore) { selected++; } // Jump over upload button (is not visible no skip negative -1)

                            if (selected == 0)
                            {
                                // Upload Highscores
                                Manager.PlayerManager.initiateHighscoreSending();
                                if (Manager.PlayerManager.Highscores.LastUploadSuccessful)
                                {
                                    hideDialog();

                                    BlackOverlay.multiFade(BlackOverlay.Current, new float[] { 1.0f, 0.0f }, 0.008f);
                                    BlackOverlay.Label = (int)TransitionLabels.GameToMainMenu; // MainMenu
                                }
                            }
                            else if (selected == 1)
                            {
                                // Don't upload, end directly
                                hideDialog();

                                BlackOverlay.multiFade(BlackOverlay.Current, new float[] { 1.0f, 0.0f }, 0.008f);
                                BlackOverlay.Label = (int)TransitionLabels.GameToMainMenu; // MainMenu
                            }
                        }
                    }
                    else if (MenuVisible) // Only if no dialog visible
                    {
                        GameMenu.update(gameTime);
                        if (GameMenu.ClickedEntry == (int)GameMenuEntries.Resume)
                        {
                            Manager.GameStateManager.startHidingGameMenu(true); // Hide the menu and dialog
                        }
                        else if (GameMenu.ClickedEntry == (int)GameMenuEntries.Exit)
                        {
                            GameMenu.hide();
                            
                            if (Manager.GameStateManager.CheatsActive || Manager.GameStateManager.ContentPacks.CustomContent)
                            {
                                showDialog((int)DialogLabels.ExitSessionNoHighscore, "Do you want to exit? The upload of highscores is not available with active cheats or custom content!", new string[] { "Exit", "Return" });
                            }
                            else
                            {
                                showDialog((int)DialogLabels.ExitSession, "Do want to upload your highscore (to the web) before exit? This can take some seconds!", new string[] { "Yes", "No", "Return" });
                            }
                        }
                    }
                }

                // Quest message
                if (questMessage != null)
                {
                    questMessage.update(gameTime);
                }

                Tooltips.update(gameTime);
                Messages.update(gameTime);
                Tutorial.update(gameTime);

                removeInvisibleSlideTexts();
                foreach (SlideText slideText in currentSlideTextes)
                {
                    if (!guiElements.Contains(slideText))
                    {
                        guiElements.Add(slideText);
                    }
                }

                // Icon fade effects
                foreach (IconFadeEffect ife in iconFadeEffects)
                {
                    ife.update(gameTime);
                }
            }
            
        }

        /// <summary>
        /// Removes all slide texts that are finished transitioning.
        /// </summary>
        private void removeInvisibleSlideTexts()
        {
            for (int i = currentSlideTextes.Count - 1; i >= 0; i--)
            {
                if (!currentSlideTextes.ElementAt(i).Visible)
                {
                    guiElements.Remove(currentSlideTextes.ElementAt(i));
                    currentSlideTextes.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Everything needed to draw for the gui manager.
        /// </summary>
        /// <param name="gameTime">Actual game time.</param>
        public override void draw(GameTime gameTime)
        {
            // Always draw conversation and animations
            if (CurrentDialog != null) { CurrentDialog.draw(gameTime); }
            BlackOverlay.draw(gameTime);

            // Custom cursor
            if (Manager.GameStateManager.CurrentProgramState != GameStateManagerImpl.ProgramState.Intro)
            {
                Manager.DrawManager.drawSprite(Manager.DrawManager.Textures[DrawManagerImpl.TextureName.Cursor],
                    CursorPosition - new Vector2(5, 4), null, (int)DrawManagerImpl.Layer.Interface_Cursor);
            }

            // State intro
            if (Manager.GameStateManager.CurrentProgramState == GameStateManagerImpl.ProgramState.Intro)
            {
                Intro.draw(gameTime);
            }
            // State inMenu
            else if (Manager.GameStateManager.CurrentProgramState == GameStateManagerImpl.ProgramState.MainMenu)
            {
                TitleScreen.draw(gameTime);
            }
            // State playing
            else if (Manager.GameStateManager.CurrentProgramState == GameStateManagerImpl.ProgramState.Playing)
            {
                base.draw(gameTime);

                if (Manager.GameStateManager.GameMenuActive)
                {
                    GameMenu.draw(gameTime);
                }

                #region Additional gui prio draws
                
                // Dragged skill icon
                if (IsDraggingSkill)
                {
                    Manager.DrawManager.drawSpriteExt(Manager.DrawManager.Textures[DrawManagerImpl.TextureName.Icons], CursorPosition + new Vector2(4,13),
                        Manager.DrawManager.getIconSource(draggedSkill.IconId), Color.White, 0, Vector2.Zero, new Vector2(0.85f,0.85f), SpriteEffects.None, (int)DrawManagerImpl.Layer.Interface_Draggedskill);
                }
                

                // Draw skill icon highlighter
                if (highlightSkillIcon)
                {
                    Vector3 hilightColor = highlightSkillColor.ToVector3();
                    Manager.DrawManager.drawSpriteExt(Manager.DrawManager.Textures[DrawManagerImpl.TextureName.WhitePixel], highlightSkillIconPosition,
                        null, new Color(hilightColor.X,hilightColor.Y,hilightColor.Z, 0.18f), 0, Vector2.Zero,
                        new Vector2(30, 30), SpriteEffects.None, (int)DrawManagerImpl.Layer.Interface_SkillIconHighlights);
                }

                // Quest message
                if (questMessage != null)
                {
                    questMessage.draw(gameTime);
                }

                drawInvalidDragTargets(gameTime);

                Tooltips.draw(gameTime);
                Messages.draw(gameTime);
                Tutorial.draw(gameTime);

                //Only used once
                stopSkillIconHighlight();

                // Icon fade effects
                foreach (IconFadeEffect ife in iconFadeEffects)
                {
                    ife.draw(gameTime);
                }
                
                #endregion Additional gui prio draws

                // Additional textboxes
                drawAddedSkillpoints();
                drawAddedMoney();
            }
        }

        /// <summary>
        /// Draws all invalid slots if a skill is dragged around at the moment.
        /// </summary>
        /// <param name="gameTime">Actual game time.</param>
        private void drawInvalidDragTargets(GameTime gameTime)
        {
            if (IsDraggingSkill)
            {
                int invalidSize = Math.Max(0, (draggedSkill.Level - (guiSkillMenuManager.CurrentRoomState.SkillTree.RangeMax - 4)));
                for (int i = 0; i < (invalidSize * 3) && i < 15 && i < GuiSkillMenu.SkillOriginsTree.Length; i++)
                {
                    Manager.DrawManager.drawSpriteExt(Manager.DrawManager.Textures[DrawManagerImpl.TextureName.WhitePixel], GuiSkillMenu.TargetPosition + GuiSkillMenu.SkillOriginsTree[i] + new Vector2(0, 1),
                        null, new Color(1, 0, 0, 0.05f), 0, Vector2.Zero, new Vector2(30, 30),
                        SpriteEffects.None, (int)DrawManagerImpl.Layer.Interface_SkillIconHighlights);

                    Manager.DrawManager.drawSpriteExt(Manager.DrawManager.Textures[DrawManagerImpl.TextureName.Interface], GuiSkillMenu.TargetPosition + GuiSkillMenu.SkillOriginsTree[i] + new Vector2(0, 1),
                        new Rectangle(121, 476, 32, 32), new Color(1,1,1, 0.1f),
                        0, Vector2.Zero, Vector2.One, SpriteEffects.None, (int)DrawManagerImpl.Layer.Interface_SkillIconHighlights);
                }
                for (int i = invalidSize * 3; i < 15 && i < GuiSkillMenu.SkillOriginsTree.Length; i++)
                {
                    Manager.DrawManager.drawSpriteExt(Manager.DrawManager.Textures[DrawManagerImpl.TextureName.Interface], GuiSkillMenu.TargetPosition + GuiSkillMenu.SkillOriginsTree[i] + new Vector2(-1, 1),
                        new Rectangle(121, 508, 32, 32), new Color(1, 1, 1, 0.1f),
                        0, Vector2.Zero, Vector2.One, SpriteEffects.None, (int)DrawManagerImpl.Layer.Interface_SkillIconHighlights);
                }
            }
        }

        /// <summary>
        /// Notifies gui that new skillpoints are there and must be shown.
        /// </summary>
        /// <param name="amount">The amount of new skillpoints, that appeared.</param>
        public void notifyAddedSkillpoints(int amount)
        {
            cachedSkillpoints += amount;
        }

        /// <summary>
        /// Draws the floating skillpoint changes.
        /// </summary>
        private void drawAddedSkillpoints()
        {
            if (cachedSkillpoints != 0)
            {
                ((VisualBar)guiBar.VisualPart).popSkillpoints();
                showSlideText(SlideTextType.Skillpoints, (cachedSkillpoints >= 0 ? "+" : "" ) + cachedSkillpoints.ToString(),
                    ((VisualBar)guiBar.VisualPart).SkillpointsOriginPos);

                Manager.DrawManager.Particles.getEmitter(DrawManagerImpl.ParticleEmitterName.Skillpoints).emitAt(new Vector2(161f, 726f));
                
                
                cachedSkillpoints = 0;
            }
        }

        /// <summary>
        /// Notifies gui that new money are there and must be shown.
        /// </summary>
        /// <param name="amount">The amount of new money, that appeared.</param>
        public void notifyAddedMoney(int amount)
        {
            cachedMoney += amount;
        }

        /// <summary>
        /// Draws the floating money changes.
        /// </summary>
        private void drawAddedMoney()
        {
            if (cachedMoney != 0)
            {
                ((VisualBar)guiBar.VisualPart).popMoney();
                showSlideText(SlideTextType.Money, (cachedMoney >= 0 ? "+" : "") + cachedMoney.ToString(),
                    ((VisualBar)guiBar.VisualPart).MoneyOriginPos);

                Manager.DrawManager.Particles.getEmitter(DrawManagerImpl.ParticleEmitterName.Money).emitAt(new Vector2(609f, 727f));


                cachedMoney = 0;
            }
        }

        /// <summary>
        /// Notifies gui that a level up happened and the gui has to draw a particle emitter and pop the level.
        /// </summary>
        public void notifyLevelUp()
        {
            ((VisualBar)guiBar.VisualPart).popLevel();
            Manager.DrawManager.Particles.getEmitter(DrawManagerImpl.ParticleEmitterName.LevelUp).emitAt(new Vector2(385f, 727f));
        }
        
        /// <summary>
        /// Shows a slide text of different configurations.
        /// </summary>
        /// <param name="slideTextType">The type of the slide text.</param>
        /// <param name="text">The text.</param>
        /// <param name="position">The position of the slide text.</param>
        public void showSlideText(SlideTextType slideTextType, string text, Vector2 position)
        {
            Color color = Color.White; // Default case
            float wobbleFrequency = 1.4f;
            float shakeAmount = 0.07f;
            int labelpos = 12;
            if (slideTextType == GuiManagerImpl.SlideTextType.CombatEnemy || slideTextType == GuiManagerImpl.SlideTextType.CombatEnemyCritical)
            {
                color = new Color(36, 119, 172);
            }
            else if (slideTextType == GuiManagerImpl.SlideTextType.CombatOwn || slideTextType == GuiManagerImpl.SlideTextType.CombatOwnCritical)
            {
                color = new Color(172, 36, 36);
            }
            else if (slideTextType == GuiManagerImpl.SlideTextType.Money)
            {
                color = new Color(255, 155, 24);
                labelpos = 14;
            }
            else if (slideTextType == GuiManagerImpl.SlideTextType.Skillpoints)
            {
                color = new Color(44, 74, 139);
                labelpos = 14;
            }
            else if (slideTextType == GuiManagerImpl.SlideTextType.Warning)
            {
                color = new Color(208, 59, 59);
                labelpos = 19;
            }

            if (slideTextType == GuiManagerImpl.SlideTextType.CombatEnemyCritical || slideTextType == GuiManagerImpl.SlideTextType.CombatOwnCritical)
            {
                wobbleFrequency = 2.1f;
                shakeAmount = 0.1f;
            }

            SlideText newSlideText = new SlideText(text, color, DrawManagerImpl.FontName.Fightinfo, position, new Vector2(0, -100), 0.005f, wobbleFrequency, shakeAmount, labelpos);
            currentSlideTextes.Add(newSlideText);
            newSlideText.show();
        }

        /// <summary>
        /// Prepares interface elements for usage.
        /// </summary>
        /// <returns>Array of interface gui elements.</returns>
        private List<InterfaceElement> getInterfaceElements()
        {
            guiBar = new GuiBar();
            guiWaveModifier = new GuiWaveModifier();
            guiRoomButtons = new GuiRoomButtons();
            guiSkillMenuManager = new GuiSkillMenuManager();
            Quests = new GuiQuestManager();
            guiEffectBar = new GuiEffectBar();
            guiPause = new GuiPause();
            guiFastForward = new GuiFastForward();
            guiQuestButton = new GuiQuestButton();
            guiMenuButton = new GuiMenuButton();

            return new List<InterfaceElement>()
            {
                guiBar, guiEffectBar, guiWaveModifier,
                guiRoomButtons, guiSkillMenuManager, Quests, guiPause, guiQuestButton, guiMenuButton, guiFastForward, new GuiWaveInfo()
            };
        }

        /// <summary>
        /// Prepares the conversation element(s).
        /// </summary>
        /// <returns>List of conversation elements.</returns>
        private List<InterfaceElement> getConversations()
        {
            return new List<InterfaceElement>()
            {
            };
        }
        #endregion

        #region Button related functions

        /// <summary>
        /// This function must be called if an open room button is pressed (click or dragging over button against drag&drop feature).
        /// </summary>
        /// <param name="roomId">The id of the room according to the pressed button.</param>
        public void pressOpenRoom(int roomId)
        {
            Quests.hide();
            ((VisualRoomButtons)guiRoomButtons.VisualPart).clickEffect(roomId);
            guiSkillMenuManager.showMenu(roomId);
        }

        /// <summary>
        /// Closes all visible skill menus. Needed for full click rect at room buttons.
        /// </summary>
        public void closeAllRooms()
        {
            guiSkillMenuManager.hideAllMenus();
        }

        /// <summary>
        /// This function is called if one button of the room buttons is hovered over (slide out action takes place).
        /// </summary>
        /// <param name="open">If true, the buttons are slided out, if not the buttons get slided into the screen.</param>
        public void hoverRoomButtons(bool open)
        {
            guiRoomButtons.slide(open);
        }
        #endregion


        #region Input Related functions

        /// <summary>
        /// Returns the collection of all inputs that are game state independent.
        /// </summary>
        /// <returns>Collection of inputs of the input manager.</returns>
        public override List<PlayerInput> getInterfaceInputs()
        {
            List<PlayerInput> interfaceInputs = base.getInterfaceInputs();

            interfaceInputs.Add(new PlayerInput(0, InputManagerImpl.ActionName.Screen_Click,
                new InputMouse(PlayerInput.UsePressLock.UsePressIfPossible, InputMouse.MouseEvent.LeftButtonPressed)));
            interfaceInputs.Add(new PlayerInput(0, InputManagerImpl.ActionName.Switch_Interface_Visibility,
                new InputKeyboard(PlayerInput.UsePressLock.UsePressIfPossible, Keys.F10)));
            
            interfaceInputs.Add(new PlayerInput(0, InputManagerImpl.ActionName.SelectKing,
                new InputKeyboard(PlayerInput.UsePressLock.UsePressIfPossible, Keys.Q)));
            interfaceInputs.Add(new PlayerInput(0, InputManagerImpl.ActionName.Screen_DragEnd,
                new InputMouse(PlayerInput.UsePressLock.DontUsePress, InputMouse.MouseEvent.LeftButtonReleased)));

            interfaceInputs.Add(new PlayerInput(0, InputManagerImpl.ActionName.Show_All_Healthbars,
                new InputKeyboard(PlayerInput.UsePressLock.DontUsePress, Keys.LeftAlt)));

            interfaceInputs.Add(new PlayerInput(0, InputManagerImpl.ActionName.Next,
                new InputKeyboard(PlayerInput.UsePressLock.UsePressIfPossible, Keys.Space)));

            interfaceInputs.AddRange(new List<PlayerInput>()
            {
                new PlayerInput(0, InputManagerImpl.ActionName.OpenRoom_Area_0, new InputMouse(PlayerInput.UsePressLock.UsePressIfPossible,
                new LORDELOR.managers.input.regions.RegionBox(384, 0, 384, 256), false, InputMouse.MouseEvent.LeftButtonPressed)),
                new PlayerInput(0, InputManagerImpl.ActionName.OpenRoom_Area_1, new InputMouse(PlayerInput.UsePressLock.UsePressIfPossible,
                new LORDELOR.managers.input.regions.RegionBox(384, 256, 384, 256), false, InputMouse.MouseEvent.LeftButtonPressed)),
                new PlayerInput(0, InputManagerImpl.ActionName.OpenRoom_Area_2, new InputMouse(PlayerInput.UsePressLock.UsePressIfPossible,
                new LORDELOR.managers.input.regions.RegionBox(0, 256, 384, 256), false, InputMouse.MouseEvent.LeftButtonPressed)),
                new PlayerInput(0, InputManagerImpl.ActionName.OpenRoom_Area_3, new InputMouse(PlayerInput.UsePressLock.UsePressIfPossible,
                new LORDELOR.managers.input.regions.RegionBox(0, 512, 384, 256), false, InputMouse.MouseEvent.LeftButtonPressed)),
                new PlayerInput(0, InputManagerImpl.ActionName.OpenRoom_Area_4, new InputMouse(PlayerInput.UsePressLock.UsePressIfPossible,
                new LORDELOR.managers.input.regions.RegionBox(384, 512, 384, 256), false, InputMouse.MouseEvent.LeftButtonPressed)),

                new PlayerInput(0, InputManagerImpl.ActionName.Tooltip_Info_Level_Hover, new InputMouse(PlayerInput.UsePressLock.DontUsePress, new LORDELOR.managers.input.regions.RegionBox(
                    367, (Manager.ScreenManager.RealScreenSize.Y - 59), 36, 36), true, InputMouse.MouseEvent.MouseHover)),
                new PlayerInput(0, InputManagerImpl.ActionName.Tooltip_Info_Lottery_Hover, new InputMouse(PlayerInput.UsePressLock.DontUsePress, new LORDELOR.managers.input.regions.RegionBox(
                    456, (493 + GuiSkillMenuManager.AdditionalOffset), 2*26, 2*26), true, InputMouse.MouseEvent.MouseHover)),
                new PlayerInput(0, InputManagerImpl.ActionName.Tooltip_Info_Money_Hover, new InputMouse(PlayerInput.UsePressLock.DontUsePress, new LORDELOR.managers.input.regions.RegionBox(
                    590, (Manager.ScreenManager.RealScreenSize.Y - 62), 38, 40), true, InputMouse.MouseEvent.MouseHover)),
                new PlayerInput(0, InputManagerImpl.ActionName.Tooltip_Info_Pause_Hover, new InputMouse(PlayerInput.UsePressLock.DontUsePress, new LORDELOR.managers.input.regions.RegionBox(
                    10, Manager.ScreenManager.RealScreenSize.Y - 50, 40, 40), true, InputMouse.MouseEvent.MouseHover)),
                new PlayerInput(0, InputManagerImpl.ActionName.Tooltip_Info_Experience_Hover, new InputMouse(PlayerInput.UsePressLock.DontUsePress, new LORDELOR.managers.input.regions.RegionBox(
                    134, Manager.ScreenManager.RealScreenSize.Y - 26, 502, 22), true, InputMouse.MouseEvent.MouseHover)),
                new PlayerInput(0, InputManagerImpl.ActionName.Tooltip_Info_FastForward_Hover, new InputMouse(PlayerInput.UsePressLock.DontUsePress, new LORDELOR.managers.input.regions.RegionBox(
                    10, Manager.ScreenManager.RealScreenSize.Y - 98, 40, 40), true, InputMouse.MouseEvent.MouseHover)),
                new PlayerInput(0, InputManagerImpl.ActionName.Tooltip_Info_QuestButton_Hover, new InputMouse(PlayerInput.UsePressLock.DontUsePress, new LORDELOR.managers.input.regions.RegionBox(
                    718, Manager.ScreenManager.RealScreenSize.Y - 50, 40, 40), true, InputMouse.MouseEvent.MouseHover)),
                new PlayerInput(0, InputManagerImpl.ActionName.Tooltip_Info_MenuButton_Hover, new InputMouse(PlayerInput.UsePressLock.DontUsePress, new LORDELOR.managers.input.regions.RegionBox(
                    718, Manager.ScreenManager.RealScreenSize.Y - 98, 40, 40), true, InputMouse.MouseEvent.MouseHover)),
                new PlayerInput(0, InputManagerImpl.ActionName.Tooltip_Info_Skillpoints_Hover, new InputMouse(PlayerInput.UsePressLock.DontUsePress, new LORDELOR.managers.input.regions.RegionBox(
                    143, Manager.ScreenManager.RealScreenSize.Y - 62, 37, 40), true, InputMouse.MouseEvent.MouseHover)),
                new PlayerInput(0, InputManagerImpl.ActionName.Tooltip_Info_Unlock_Hover, new InputMouse(PlayerInput.UsePressLock.DontUsePress, new LORDELOR.managers.input.regions.RegionBox(
                    246, 411 + GuiSkillMenuManager.AdditionalOffset, 2*26, 2*26), true, InputMouse.MouseEvent.MouseHover))
            });

            return interfaceInputs;
        }

        /// <summary>
        /// Handle inputs and call events if the right inputs are on action no matter the current game state. The method is not called if a dialog is active.
        /// </summary>
        /// <param name="gameTime">Continued time of the game's actual run.</param>
        public override void handleInterfaceInputs(GameTime gameTime)
        {
            handleCursorInput(); // Cursor

            if (Manager.GameStateManager.CurrentProgramState == GameStateManagerImpl.ProgramState.Playing)
            {
                // Super call
                base.handleInterfaceInputs(gameTime);

                // Release of dragged skill no navigation possible (pointer)
                if (IsDraggingSkill && Manager.InputManager.isActive(InputManagerImpl.ActionName.Screen_DragEnd))
                {
                    resetDraggedSkill();
                }

                // Close skill menu if click on somewhere but tree
                if (Manager.InputManager.isActive(InputManagerImpl.ActionName.Screen_Click) && !Manager.InputManager.isActive(InputManagerImpl.ActionName.OpenRoom_0) &&
                    !Manager.InputManager.isActive(InputManagerImpl.ActionName.OpenRoom_1) && !Manager.InputManager.isActive(InputManagerImpl.ActionName.OpenRoom_2) &&
                    !Manager.InputManager.isActive(InputManagerImpl.ActionName.OpenRoom_3) && !Manager.InputManager.isActive(InputManagerImpl.ActionName.OpenRoom_4))
                {
                    if (!MenuOrDialogVisible)
                    {
                        if (guiSkillMenuManager.IsOneMenuVisible && !guiSkillMenuManager.ClickedSomewhere)
                        {
                            guiSkillMenuManager.hideAllMenus();
                        }
                        else if (Quests.IsVisible && Quests.IsFullyShown && !Manager.InputManager.isActive(InputManagerImpl.ActionName.QuestManager_Somewhere_Click))
                        {
                            Quests.hide();
                        }
                    }
                }

                // Display all units healthbar
                selectAllUnits(Manager.InputManager.isActive(InputManagerImpl.ActionName.Show_All_Healthbars));

                // Select unit
                if (Manager.InputManager.isActive(InputManagerImpl.ActionName.Screen_Click) && !guiSkillMenuManager.IsOneMenuVisible && !Quests.IsVisible && !Manager.GameStateManager.GameStarts)
                {
                    clickedOnMap(MapCursorPosition);
                }

                // GUI visibility
                if (Manager.InputManager.isActive(InputManagerImpl.ActionName.Switch_Interface_Visibility))
                {
                    interfaceVisible = !interfaceVisible;
                }
                
                // Select King
                if (Manager.InputManager.isActive(InputManagerImpl.ActionName.SelectKing))
                {
                    selectUnit(Manager.MapManager.SkeletonKing, true);
                }

                #region Info Buttons Tooltips

                if (Manager.InputManager.isActive(InputManagerImpl.ActionName.Tooltip_Info_Level_Hover))
                {
                    Tooltips.showInfoTooltip("Every killed knight rewards you with experience points. If you got enough experience points, you gain a new level. With higher levels, you can unlock new stages in the skill trees which will also result in the generation of better skills.", 300);
                }
                else if (Manager.InputManager.isActive(InputManagerImpl.ActionName.Tooltip_Info_Money_Hover))
                {
                    Tooltips.showInfoTooltip("You get money for every killed knight and you need it to generate new skills, buy them or to unlock higher stages in the skill trees.", 300);
                }
                else if (Manager.InputManager.isActive(InputManagerImpl.ActionName.Tooltip_Info_Pause_Hover))
                {
                    Tooltips.showInfoTooltip("Pause the game ('Space') and select wave modifiers and skills unhurriedly.", 300);
                }
                else if (Manager.InputManager.isActive(InputManagerImpl.ActionName.Tooltip_Info_Experience_Hover))
                {
                    // Diff to lvl up
                    string tooltipText = Manager.GameStateManager.CurrentGameState.ExperienceLabel;
                    int barWidth = (int)Manager.DrawManager.Fonts[DrawManagerImpl.FontName.TooltipText].MeasureString(tooltipText).X + 7;
                    Tooltips.showInfoTooltip(tooltipText, barWidth);
                }
                else if (Manager.InputManager.isActive(InputManagerImpl.ActionName.Tooltip_Info_FastForward_Hover))
                {
                    Tooltips.showInfoTooltip("Fast forward and see the knights die ('F1', 'F2' or 'F3').", 300);
                }
                else if (Manager.InputManager.isActive(InputManagerImpl.ActionName.Tooltip_Info_QuestButton_Hover))
                {
                    Tooltips.showInfoTooltip("Open the quest menu and see your progress ('Tabulator').", 300, new Vector2(-40,0));
                }
                else if (Manager.InputManager.isActive(InputManagerImpl.ActionName.Tooltip_Info_MenuButton_Hover))
                {
                    Tooltips.showInfoTooltip("Open the menu ('Escape').", 300, new Vector2(-40, 0));
                }
                else if (Manager.InputManager.isActive(InputManagerImpl.ActionName.Tooltip_Info_Skillpoints_Hover))
                {
                    Tooltips.showInfoTooltip("For every new level you reach, you get new skill points to rank up skills in your skill trees.", 300);
                }
                else if (Manager.GuiManager.IsOneSkillMenuVisible)
                {
                    if (Manager.InputManager.isActive(InputManagerImpl.ActionName.Tooltip_Info_Unlock_Hover))
                    {
                        string moreInfo = "";
                        int activeMenu = guiSkillMenuManager.LastShownMenuIndex;
                        SkillTreeState tree = Manager.GameStateManager.CurrentGameState.Rooms[activeMenu].SkillTree;
                        if (!tree.NextLineBuyable && !tree.NextLineUnlockableByLevel)
                        {
                            moreInfo = "You need level " + (tree.RangeMax + 1) + " and " + tree.UnlockBuyPrice + " money to unlock the next stage!";
                        }
                        else if (!tree.NextLineBuyable)
                        {
                            moreInfo = "You need " + tree.UnlockBuyPrice + " money to unlock the next stage!";
                        }
                        else if (!tree.NextLineUnlockableByLevel)
                        {
                            moreInfo = "You need level " + (tree.RangeMax + 1) + " to unlock the next stage!";
                        }
                        Tooltips.showInfoTooltip("Unlocks the next stage of this skill tree. This results in better skills generated and new place to add them. Contrariwise, you lose the topmost stage and its skills (they are sold).",
                            moreInfo, 310);
                    }
                    else if (Manager.InputManager.isActive(InputManagerImpl.ActionName.Tooltip_Info_Lottery_Hover))
                    {
                        string moreInfo = "";
                        int activeMenu = guiSkillMenuManager.LastShownMenuIndex;
                        LotteryState lottery = Manager.GameStateManager.CurrentGameState.Rooms[activeMenu].Lottery;
                        if (!lottery.CanRotateSkills)
                        {
                            moreInfo = "You need " + lottery.SkillRotationCost + " money to generate new skills in the lottery!";
                        }
                        Tooltips.showInfoTooltip("Generate three new skills ('E'). You can place the skills with drag and drop directly in the skill tree or the inventory.",
                            moreInfo, 200);
                    }
                }
                
                #endregion Info Buttons Tooltips

                // Switch tree menus
                if (!Manager.InputManager.isActive(InputManagerImpl.ActionName.SkillMenu_Somewhere_Main_Click) ||
                    (Manager.InputManager.isActive(InputManagerImpl.ActionName.SkillMenu_Somewhere_Main_Click) && !guiSkillMenuManager.IsOneMenuVisible))
                {
                    if (!Manager.InputManager.isActive(InputManagerImpl.ActionName.OpenRoom_0) && !Manager.InputManager.isActive(InputManagerImpl.ActionName.OpenRoom_1) &&
                        !Manager.InputManager.isActive(InputManagerImpl.ActionName.OpenRoom_2) && !Manager.InputManager.isActive(InputManagerImpl.ActionName.OpenRoom_3) &&
                        !Manager.InputManager.isActive(InputManagerImpl.ActionName.OpenRoom_4) && !Manager.InputManager.isActive(InputManagerImpl.ActionName.PauseGame) &&
                        !Manager.InputManager.isActive(InputManagerImpl.ActionName.FastForwardSwitch) && !Manager.InputManager.isActive(InputManagerImpl.ActionName.OpenQuestMenu) &&
                        !Manager.InputManager.isActive(InputManagerImpl.ActionName.OpenGameMenu))
                    {
                        if (Manager.InputManager.isActive(InputManagerImpl.ActionName.OpenRoom_Area_0))
                        {
                            guiSkillMenuManager.showMenu(0);
                        }
                        else if (Manager.InputManager.isActive(InputManagerImpl.ActionName.OpenRoom_Area_1))
                        {
                            guiSkillMenuManager.showMenu(1);
                        }
                        else if (Manager.InputManager.isActive(InputManagerImpl.ActionName.OpenRoom_Area_2))
                        {
                            guiSkillMenuManager.showMenu(2);
                        }
                        else if (Manager.InputManager.isActive(InputManagerImpl.ActionName.OpenRoom_Area_3))
                        {
                            guiSkillMenuManager.showMenu(3);
                        }
                        else if (Manager.InputManager.isActive(InputManagerImpl.ActionName.OpenRoom_Area_4))
                        {
                            guiSkillMenuManager.showMenu(4);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles cursor position inputs for gui manager.
        /// </summary>
        private void handleCursorInput()
        {
            if (LORDELOR.managers.input.MouseHandler.MouseDelta != Vector2.Zero)
            {
                Manager.GuiManager.setCursorPosition(LORDELOR.managers.input.MouseHandler.MousePosition);
            }
        }
        #endregion Input Related functions

        #region Unit selection related
        
        /// <summary>
        /// Triggers if the mouse device presses the left button. This function selects a unit of the map or close selection if any unit is screened.
        /// </summary>
        /// <param name="position">The position of the cursor on the map.</param>
        private void clickedOnMap(Vector2 position)
        {
            if (!Manager.GuiManager.MenuOrDialogVisible)
            {
                selectUnit(Manager.MapManager.getUnitAt(position), false);
            }
        }

        /// <summary>
        /// Selects the given unit and screens his gui information, no matter where the player is watching at the moment.
        /// The method only selects the unit if the GUI AND, if given, the game meets the selection conditions and always
        /// if the unit is null.
        /// </summary>
        /// <param name="unit">Unit to check and eventually screen.</param>
        /// <param name="deselectIfSelected">Flag that is true if only a new screening of the unit must deselect the unit.</param>
        private void selectUnit(Agent unit, bool deselectIfSelected)
        {
            if (!Manager.GuiManager.MenuOrDialogVisible)
            {
                // Close state
                if (unit == null && selectedUnit != null)
                {
                    ((VisualUnit)selectedUnit.VisualPart).IsSelected = false;
                    guiEffectBar.hide();
                    selectedUnit = null;
                    return;
                }

                // Open state
                if (unit != null) 
                { 
                    if (selectedUnit == unit)
                    {
                        if (deselectIfSelected)
                        {
                            ((VisualUnit)selectedUnit.VisualPart).IsSelected = false;
                            selectedUnit = null;
                            guiEffectBar.hide();
                        }
                    }
                    else
                    {
                        if (selectedUnit != null)
                        {
                            ((VisualUnit)selectedUnit.VisualPart).IsSelected = false;
                        }

                        ((VisualUnit)unit.VisualPart).IsSelected = true;
                        Manager.SoundManager.play(SoundManagerImpl.SoundNames.Click);

                        guiEffectBar.show(unit);
                        selectedUnit = unit;
                    }
                }
            }
        }

        /// <summary>
        /// Brings all units into displaying mode (this method is called every cycle by the gui manager)
        /// </summary>
        /// <param name="select">If true, a hole unit select process takes place.</param>
        private void selectAllUnits(bool select)
        {
            foreach (Agent agent in Manager.MapManager.Units)
            {
                if (agent != selectedUnit)
                {
                    ((VisualUnit)agent.VisualPart).IsSelected = select;
                }
            }
        }
        #endregion Unit selection related

        #region Draggable objects realted

        /// <summary>
        /// This method is called by the skill menu if the dragging process of a skill starts.
        /// </summary>
        /// <param name="skill">The dragged skill.</param>
        /// <param name="fromLottery">Flag that is true if the source of the dragged skill was from the lottery.</param>
        /// <param name="slotId">The slot id of either lottery or inventory the skill is taken from.</param>
        /// <param name="roomId">The room id of the source location.</param>
        public void setDraggedSkill(Skill skill, bool fromLottery, int slotId, int roomId)
        {
            if (IsDraggingSkill)
            {
                resetDraggedSkill();
            }
            draggedSkill = skill;

            this.DraggedReferenceWasLottery = fromLottery;
            this.DraggedReferenceSlotId = slotId;
            this.DraggedReferenceRoomId = roomId;
        }

        /// <summary>
        /// This method is called by the gui manager offers the elements again, that were draggged before.
        /// </summary>
        public void resetDraggedSkill()
        {
            if (draggedSkill != null)
            {
                if (DraggedReferenceWasLottery)
                {
                    Manager.GameStateManager.CurrentGameState.Rooms[DraggedReferenceRoomId].Lottery.addOffering(DraggedReferenceSlotId, draggedSkill);
                }
                else
                {
                    Manager.GameStateManager.CurrentGameState.Rooms[DraggedReferenceRoomId].Inventory.addSlotcontent(DraggedReferenceSlotId, draggedSkill);
                }
                clearDraggedSkill();
            }
        }

        /// <summary>
        /// This function is called if a skill in the player's inventory, equipment or lottery changes and rank up effect must take place.
        /// </summary>
        public void increasedRank()
        {
            guiSkillMenuManager.increaseRank();
        }

        /// <summary>
        /// This function is public if the drag stuff and the display eliminating must be done separate.
        /// </summary>
        public void clearDraggedSkill()
        {
            draggedSkill = null;
        }

        /// <summary>
        /// This function is called, if a buying of a skill is not possible, because of too less money (also shows the additional textbox).
        /// </summary>
        /// <param name="position">The position of the showing textbox.</param>
        public void buyFailed(Vector2 position)
        {
            showSlideText(GuiManagerImpl.SlideTextType.Warning, "Not enough money!", position);
        }
        #endregion Draggable objects realted

        #region Highlighting related

        /// <summary>
        /// Sets the highlighter on skill icon at the given position. Only recognized until update is called.
        /// </summary>
        /// <param name="position">The position of the highlight.</param>
        public void startSkillIconHighlight(Vector2 position)
        {
            this.startSkillIconHighlight(position, Color.White);
        }

        /// <summary>
        /// Sets the highlighter on skill icon at the given position. Only recognized until update is called.
        /// </summary>
        /// <param name="position">The position of the highlight.</param>
        /// <param name="color">The color of the highlighter.</param>
        public void startSkillIconHighlight(Vector2 position, Color color)
        {
            this.highlightSkillIcon = true;
            this.highlightSkillIconPosition = position;
            this.highlightSkillColor = color;
        }

        /// <summary>
        /// Ends the highlighting.
        /// </summary>
        public void stopSkillIconHighlight()
        {
            this.highlightSkillIcon = false;
        }
        #endregion Highlighting related

        #region Icon fade effect related

        /// <summary>
        /// Adds a fading effect above a wave modifier, if a wave is rewarded from the active wave modifiers.
        /// </summary>
        /// <param name="slot">The slot of the modifier that is rewarded.</param>
        public void addIconFadeEffectOnWaveModifier(int slot)
        {
            this.addIconFadeEffect(
                ((VisualWaveModifier)guiWaveModifier.VisualPart).ActiveModifierIconOrigin + new Vector2(0, slot * ((VisualWaveModifier)guiWaveModifier.VisualPart).ActiveModifierIconOffset), 0.6f, Color.White);
        }

        /// <summary>
        /// Adds a fading effect above a wave modifier, if a wave is rewarded from the active wave modifiers.
        /// </summary>
        /// <param name="position">The position to show the effect at.</param>
        /// <param name="maxOpacity">The maximum opacity of the symbol to fade in.</param>
        public void addIconFadeEffect(Vector2 position, float maxOpacity)
        {
            this.addIconFadeEffect(position, maxOpacity, Color.White);
        }

        /// <summary>
        /// Adds a fading effect above a wave modifier, if a wave is rewarded from the active wave modifiers.
        /// </summary>
        /// <param name="position">The position to show the effect at.</param>
        /// <param name="maxOpacity">The maximum opacity of the symbol to fade in.</param>
        /// <param name="color">The color of the overlay to fade with into the symbol.</param>
        public void addIconFadeEffect(Vector2 position, float maxOpacity, Color color)
        {
            // Remove useless effects
            for (int i = iconFadeEffects.Count - 1; i >= 0; i--)
            {
                if (iconFadeEffects.ElementAt(i).IsEnded)
                {
                    iconFadeEffects.RemoveAt(i);
                }
            }

            // Add new one
            iconFadeEffects.Add(new IconFadeEffect(position, maxOpacity, color));
        }

        #endregion Icon fade effect related


        #region Dialog Related functions

        /// <summary>
        /// This method generates a basic black dialog.
        /// </summary>
        /// <param name="identifier">The identifier of the dialog.</param>
        /// <param name="text">The text of the dialog.</param>
        /// <param name="buttonLabels">The button label text.</param>
        public void showDialog(int identifier, string text, string[] buttonLabels)
        {
            CurrentDialog = generateDialog(identifier, new string[] { text }, buttonLabels, Color.White, 350);
            CurrentDialog.show();
            CurrentDialog.showEffects(0, true);
        }

        /// <summary>
        /// This method generates a colored black dialog.
        /// </summary>
        /// <param name="identifier">The identifier of the dialog.</param>
        /// <param name="texts">The array of texts of the dialog.</param>
        /// <param name="buttonLabels">The button label text.</param>
        /// <param name="color">The text color.</param>
        public void showDialog(int identifier, string[] texts, string[] buttonLabels, Color color)
        {
            CurrentDialog = generateDialog(identifier, texts, buttonLabels, color, 350);
            CurrentDialog.show();
            CurrentDialog.showEffects(0, true);
        }

        /// <summary>
        /// This method generates a colored black dialog.
        /// </summary>
        /// <param name="identifier">The identifier of the dialog.</param>
        /// <param name="texts">The array of texts of the dialog.</param>
        /// <param name="buttonLabels">The button label text.</param>
        /// <param name="color">The text color.</param>
        /// <param name="width">The width of the dialog.</param>
        public void showDialog(int identifier, string[] texts, string[] buttonLabels, Color color, int width)
        {
            CurrentDialog = generateDialog(identifier, texts, buttonLabels, color, width);
            CurrentDialog.show();
            CurrentDialog.showEffects(0, true);
        }

        /// <summary>
        /// This method shows the options dialog.
        /// </summary>
        public void showOptionsDialog()
        {
            CurrentDialog = generateOptionsDialog();
            CurrentDialog.show();
            CurrentDialog.showEffects(0, true);
        }

        /// <summary>
        /// The basic generator for a full interface dialog.
        /// </summary>
        /// <param name="identifier">Identifier of the dialog.</param>
        /// <param name="texts">The texts of the dialog.</param>
        /// <param name="buttonLabels">The button labels of the dialog.</param>
        /// <param name="color">The general text color.</param>
        /// <param name="width">The width of the dialog, independent from the content.</param>
        /// <returns>The generated dialog.</returns>
        private Dialog generateDialog(int identifier, string[] texts, string[] buttonLabels, Color color, int width)
        {
            List<TextSection> textSections = new List<TextSection>();
            foreach (string content in texts)
            {
                textSections.Add(new TextSection(content, color, Manager.DrawManager.Fonts[DrawManagerImpl.FontName.Tutorial]
                    ,width, 8, 0, 5, true, true, true));
            }

            return new Dialog("dialog", null, width,
                new VisualFill3x3(
                new Visual.BasicProperties(DrawManagerImpl.TextureName.InterfaceTutorial, DrawManagerImpl.Layer.Interface_Dialog),
                new Visual.EffectProperties(new VisualEffect[] { new VisualFadeEffect(0.09f, false), new VisualFadeEffect(0.09f, true, null, () => { finishHidingDialog(); }) }),
                new VisualFill3x3.FillProperties(new Point(50, 50), 1)),
                identifier, textSections, buttonLabels, Manager.DrawManager.Fonts[DrawManagerImpl.FontName.Tutorial], 
                identifier == (int)DialogLabels.ProfileName,
                new Dialog.ButtonDescriptor(null, new Point(110, 44), 10, -6,
                new VisualFill3x3(
                new Visual.BasicProperties(DrawManagerImpl.TextureName.InterfaceButton, DrawManagerImpl.Layer.Interface_Dialog),
                new Visual.EffectProperties(new VisualEffect[] { new VisualFadeEffect(0.09f, false), new VisualFadeEffect(0.09f, true) }),
                new VisualFill3x3.FillProperties(new Point(22, 22), 1)), 
                VisualOverlayEffect.generateClickHighlight(Manager.DrawManager.Textures[DrawManagerImpl.TextureName.WhitePixel]), 
                VisualOverlayEffect.generateHoverHighlight(Manager.DrawManager.Textures[DrawManagerImpl.TextureName.WhitePixel]), 20, -1));
        }

        /// <summary>
        /// This method generates a options dialog.
        /// <returns>The generated options dialog.</returns>
        /// </summary>
        private Dialog generateOptionsDialog()
        {
            Visual.EffectProperties dialogEffects = new Visual.EffectProperties(new VisualEffect[] { new VisualFadeEffect(0.09f, false), new VisualFadeEffect(0.09f, true, null, () => { finishHidingDialog(); }) });
            // Dialog figure
            VisualFill3x3 dialogFigure = new VisualFill3x3(
                new Visual.BasicProperties(DrawManagerImpl.TextureName.InterfaceTutorial, DrawManagerImpl.Layer.Interface_Dialog),
                dialogEffects.clone(),
                new VisualFill3x3.FillProperties(new Point(50, 50), 1));

            List<InterfaceElement> contentList = new List<InterfaceElement>();
            Dialog.ButtonDescriptor buttonDescriptor = new Dialog.ButtonDescriptor(null, new Point(110, 44), 10, -6,
                new VisualFill3x3(
                new Visual.BasicProperties(DrawManagerImpl.TextureName.InterfaceButton, DrawManagerImpl.Layer.Interface_Dialog),
                new Visual.EffectProperties(new VisualEffect[] { new VisualFadeEffect(0.09f, false), new VisualFadeEffect(0.09f, true) }),
                new VisualFill3x3.FillProperties(new Point(22, 22), 1)),
                VisualOverlayEffect.generateClickHighlight(Manager.DrawManager.Textures[DrawManagerImpl.TextureName.WhitePixel]),
                VisualOverlayEffect.generateHoverHighlight(Manager.DrawManager.Textures[DrawManagerImpl.TextureName.WhitePixel]), 20, -1);
            
            // Checkboxes and stuff
            float offset = 20;
            float labelOffset = 15;
            float buttonOffset = 30;
            float bigOffset = 50;

            // Set profile name
            contentList.Add(new Button("btn_profilename", null, new Visual(new Visual.EffectProperties(), (int)DrawManagerImpl.Layer.Interface_Dialog),
                    new LORDELOR.managers.input.regions.RegionBox(30, (int)offset, 30 + 160, 30), true,
                    (sender) => { TitleScreen.showProfileNameDialog(); }, null, buttonDescriptor.ClickEffect, buttonDescriptor.HoverEffect,
                    "[color=195,133,34]Change Profile Name[/]", Manager.DrawManager.Fonts[DrawManagerImpl.FontName.Tutorial], buttonDescriptor.ClickSoundId, buttonDescriptor.HoverSoundId));
            offset += buttonOffset;

            // Checkboxes
            contentList.Add(createCheckbox("check_skipsplash", "Skip Splash Screen",
                new Vector2(30, offset), (sender) => { Manager.Opts.SkipSplashScreen = !Manager.Opts.SkipSplashScreen; }, dialogEffects, buttonDescriptor));
            ((Switch)contentList.Last()).IsOn = Manager.Opts.SkipSplashScreen;
            offset += buttonOffset;

            contentList.Add(createCheckbox("check_updates", "Check for Updates on Start",
                new Vector2(30, offset), (sender) => { Manager.Opts.CheckForUpdates = !Manager.Opts.CheckForUpdates; }, dialogEffects, buttonDescriptor));
            ((Switch)contentList.Last()).IsOn = Manager.Opts.CheckForUpdates;
            offset += buttonOffset;

            contentList.Add(createCheckbox("check_tutorial", "Show Tutorial",
                new Vector2(30, offset), (sender) =>
                {
                    Manager.Opts.Tutorial = !Manager.Opts.Tutorial;
                    if (Manager.Opts.Tutorial)
                    {
                        Manager.GuiManager.Tutorial.showTutorial();
                    }
                    else
                    {
                        Manager.GuiManager.Tutorial.closeTutorial();
                    }
                }, dialogEffects, buttonDescriptor));
            ((Switch)contentList.Last()).IsOn = Manager.Opts.Tutorial;
            offset += bigOffset;

            // Music volume and checkbox
            contentList.Add(new TextBox("label",
                new TextSection("Music", Color.White, Manager.DrawManager.Fonts[DrawManagerImpl.FontName.Tutorial], 250, 0, 0, 0, true, true, true),
                null, new Vector2(30, offset), new Point(0, 0), (int)DrawManagerImpl.Layer.Interface_Dialog));
            ((TextBox)contentList.Last())._Visible = true;
            offset += labelOffset;

            contentList.Add(createSlider("slider_music",
                new Vector2(30, offset), (sender, state) => { Manager.SoundManager.setVolumeOfMusic(state); }, new Visual.EffectProperties(), buttonDescriptor));
            ((Slider)contentList.Last()).SlideEvent.State = Manager.Opts.VolumeMusic;
            offset += buttonOffset;

            contentList.Add(createCheckbox("check_mutemusic", "Mute Music",
                new Vector2(30, offset), (sender) => { Manager.Opts.MuteMusic = !Manager.Opts.MuteMusic; Manager.SoundManager.MuteMusic = Manager.Opts.MuteMusic; }, dialogEffects, buttonDescriptor));
            ((Switch)contentList.Last()).IsOn = Manager.Opts.MuteMusic;
            offset += bigOffset;


            // Sound volume and checkbox
            contentList.Add(new TextBox("label",
                new TextSection("Sounds", Color.White, Manager.DrawManager.Fonts[DrawManagerImpl.FontName.Tutorial], 250, 0, 0, 0, true, true, true),
                null, new Vector2(30, offset), new Point(0, 0), (int)DrawManagerImpl.Layer.Interface_Dialog));
            ((TextBox)contentList.Last())._Visible = true;
            offset += labelOffset;

            contentList.Add(createSlider("slider_sounds",
                new Vector2(30, offset), (sender, state) => { Manager.SoundManager.setVolumeOfSoundEffects(state); }, new Visual.EffectProperties(), buttonDescriptor));
            ((Slider)contentList.Last()).SlideEvent.State = Manager.Opts.VolumeSound;
            offset += buttonOffset;

            contentList.Add(createCheckbox("check_mutesounds", "Mute Sounds",
                new Vector2(30, offset), (sender) => { Manager.Opts.MuteSoundEffects = !Manager.Opts.MuteSoundEffects; Manager.SoundManager.MuteSoundEffects = Manager.Opts.MuteSoundEffects; },
                dialogEffects, buttonDescriptor));
            ((Switch)contentList.Last()).IsOn = Manager.Opts.MuteSoundEffects;
            offset += bigOffset;

            contentList.Add(new TextBox("label",
                new TextSection("Resolution (default: 768x768)", Color.White, Manager.DrawManager.Fonts[DrawManagerImpl.FontName.Tutorial], 300, 0, 0, 0, true, true, false),
                null, new Vector2(30, offset), new Point(0, 0), (int)DrawManagerImpl.Layer.Interface_Dialog));
            ((TextBox)contentList.Last())._Visible = true;
            offset += buttonOffset;

            // Width similarity
            contentList.Add(new EditBox(new LORDELOR.managers.input.regions.RegionBox(30, (int)offset, 130, 20),
                new Visual(new Visual.BasicProperties(DrawManagerImpl.TextureName.WhitePixel, (int)DrawManagerImpl.Layer.Interface_Dialog)),
                Color.White, Manager.DrawManager.Fonts[DrawManagerImpl.FontName.Tutorial], (int)DrawManagerImpl.Layer.Interface_Dialog, false, false, true, true, 5,
                "[color=195,133,34]", "[/]", true, Manager.DrawManager.Textures[DrawManagerImpl.TextureName.WhitePixel]));
            ((EditBox)contentList.Last()).VisualPart.Scale = Util.pointToVector2(((EditBox)contentList.Last()).BodilyPart.Size);
            ((EditBox)contentList.Last()).VisualPart.TextureColor = new Color(1,1,1,0.02f);
            ((EditBox)contentList.Last()).Focus = true;
            ((EditBox)contentList.Last()).Text = Manager.ScreenManager.WindowSize.X.ToString();
            ((EditBox)contentList.Last()).show();
            // Height similarity
            contentList.Add(new EditBox(new LORDELOR.managers.input.regions.RegionBox(30 + 135, (int)offset, 130, 20),
                    new Visual(new Visual.BasicProperties(DrawManagerImpl.TextureName.WhitePixel, (int)DrawManagerImpl.Layer.Interface_Dialog)),
                    Color.White, Manager.DrawManager.Fonts[DrawManagerImpl.FontName.Tutorial], (int)DrawManagerImpl.Layer.Interface_Dialog, false, false, true, true, 5,
                    "[color=195,133,34]", "[/]", true, Manager.DrawManager.Textures[DrawManagerImpl.TextureName.WhitePixel]));
            ((EditBox)contentList.Last()).VisualPart.Scale = Util.pointToVector2(((EditBox)contentList.Last()).BodilyPart.Size);
            ((EditBox)contentList.Last()).VisualPart.TextureColor = new Color(1, 1, 1, 0.02f);
            ((EditBox)contentList.Last()).Text = Manager.ScreenManager.WindowSize.Y.ToString();
            ((EditBox)contentList.Last()).show();

            resolutionBoxes = new EditBox[] {(EditBox)contentList.ElementAt(contentList.Count - 2), (EditBox)contentList.Last()};
            offset += buttonOffset;
            contentList.Add(createCheckbox("check_fullscreen", "Full Screen",
                new Vector2(30, offset), (sender) => { Manager.Opts.FullScreen = !Manager.Opts.FullScreen; requestedFullScreen = !requestedFullScreen; },
                dialogEffects, buttonDescriptor));
            ((Switch)contentList.Last()).IsOn = Manager.Opts.FullScreen;
            requestedFullScreen = Manager.Opts.FullScreen;

            return new Dialog("dialog_options", null, 300, dialogFigure, 
                (int)DialogLabels.Options, contentList, new string [] {"Back"}, Manager.DrawManager.Fonts[DrawManagerImpl.FontName.Tutorial],
                false, buttonDescriptor);
        }

        /// <summary>
        /// Local method that is used in generateOptionsDialog() to create a checkbox easier.
        /// </summary>
        /// <param name="id">Id of the checkbox</param>
        /// <param name="label">Label of the checkbox</param>
        /// <param name="offset">Offset of the checkbox element</param>
        /// <param name="clickMethod">Method called at click.</param>
        /// <param name="effects">Effect description for visual.</param>
        /// <param name="buttonDescriptor">Button descriptor to get sounds from.</param>
        /// <returns>The checkbox element.</returns>
        private Switch createCheckbox(string id, string label, Vector2 offset, InterfaceClickEvent.ClickMethod clickMethod, Visual.EffectProperties effects, Dialog.ButtonDescriptor buttonDescriptor)
        {
            return new Switch(id, null, new BodilyInterface((int)offset.X, (int)offset.Y, 300, 30), 
                new Visual(new Visual.BasicProperties((int)DrawManagerImpl.TextureName.Interface, new Rectangle(121, 446, 30, 30), (int)DrawManagerImpl.Layer.Interface_Dialog), 
                    effects.clone()), 
                new Vector2(30, 0), label, false, Manager.DrawManager.Fonts[DrawManagerImpl.FontName.Tutorial],
                clickMethod,
                null, null, null, buttonDescriptor.ClickSoundId, buttonDescriptor.HoverSoundId);
        }

        /// <summary>
        /// Local method that is used in generateOptionsDialog() to create a slider easier.
        /// </summary>
        /// <param name="id">Id of the checkbox</param>
        /// <param name="offset">Offset of the slider element</param>
        /// <param name="slideMethod">Method called at slide.</param>
        /// <param name="effects">Effect description for visual.</param>
        /// <param name="buttonDescriptor">Button descriptor to get sounds from.</param>
        /// <returns>The slider element.</returns>
        private Slider createSlider(string id, Vector2 offset, InterfaceSlideEvent.SlideMethod slideMethod, Visual.EffectProperties effects, Dialog.ButtonDescriptor buttonDescriptor)
        {
            return new Slider(id, null, 
                new Visual(new Visual.BasicProperties((int)DrawManagerImpl.TextureName.Interface, new Rectangle(181, 446, 23, 28), (int)DrawManagerImpl.Layer.Interface_Dialog),
                    effects),
                new VisualFill3x3(new Visual.BasicProperties((int)DrawManagerImpl.TextureName.Interface, new Rectangle(0, 0, 12, 12), (int)DrawManagerImpl.Layer.Interface_Dialog),
                    effects.clone(), new VisualFill3x3.FillProperties(new Vector2(181, 474), new Point(4, 4), Color.White, 1)),
                new LORDELOR.managers.input.regions.RegionBox((int)offset.X, (int)offset.Y, 240, 30), Util.Axis.X, true,
                slideMethod, null, -1);
        }

        /// <summary>
        /// Hides a currently active dialog.
        /// </summary>
        public void hideDialog()
        {
            if (CurrentDialog != null) // Kind of dialog hierarchy ;)
            {
                CurrentDialog.showEffects(1, true);
            }
        }

        /// <summary>
        /// Inactivates the dialog if dialog is hidden.
        /// </summary>
        public void finishHidingDialog()
        {
            this.CurrentDialog = null;
        }
        #endregion Dialog Related functions

        #region Quest message related functions

        /// <summary>
        /// Shows the quest completed message.
        /// </summary>
        /// <param name="questName">The name of the quest to show.</param>
        /// <param name="isStoryQuest">If true it's a story quest, it not a cheat quest.</param>
        /// <param name="stage">The (next) stage of the quest.</param>
        /// <param name="page">Page of the quest dialog to show.</param>
        public void showQuestMessage(string questName, bool isStoryQuest, int stage, int page)
        {
            questMessage = generateQuestMessage(questName, isStoryQuest, stage, page);
            questMessage.show();
            questMessage.showEffects(0, true);

            questMessageCounter = 6000;
        }

        /// <summary>
        /// Hides a currently active quest message.
        /// </summary>
        public void hideQuestMessage()
        {
            if (questMessage != null) // Kind of dialog hierarchy ;)
            {
                questMessage.showEffects(1, true);
            }
        }

        /// <summary>
        /// Inactivates the quest message if hidden.
        /// </summary>
        public void finishHidingQuestMessage()
        {
            this.questMessage = null;
        }

        /// <summary>
        /// The basic generator for a quest completed message.
        /// </summary>
        /// <param name="questName">The name of the quest.</param>
        /// <param name="isStoryQuest">Defines, if it's a story quest and no cheat quest.</param>
        /// <param name="stage">Defines the counting of the quests.</param>
        /// <param name="page">The page of the quest to display.</param>
        /// <returns>The generated button used as quest message.</returns>
        private Button generateQuestMessage(string questName, bool isStoryQuest, int stage, int page)
        {
            int width = 300;
            string id = "button_" + questName;
            VisualFill3x3 visual = new VisualFill3x3(
                new Visual.BasicProperties(DrawManagerImpl.TextureName.InterfaceButton, DrawManagerImpl.Layer.Interface_Dialog),
                new Visual.EffectProperties(new VisualEffect[] { new VisualFadeEffect(0.09f, false), new VisualFadeEffect(0.09f, true, null, () => { finishHidingQuestMessage(); }) }),
                new VisualFill3x3.FillProperties(new Point(22, 22), 1));
            LORDELOR.managers.input.regions.RegionBox clickRegion = new LORDELOR.managers.input.regions.RegionBox(Manager.ScreenManager.RealScreenSize.X - width - 10, 10, width, 44);
            InterfaceClickEvent.ClickMethod clickMethod = (sender) => { hideQuestMessage(); Quests.show(isStoryQuest, page); };
            VisualOverlayEffect clickEffect = VisualOverlayEffect.generateClickHighlight(Manager.DrawManager.Textures[DrawManagerImpl.TextureName.WhitePixel]);
            VisualOverlayEffect hoverEffect = VisualOverlayEffect.generateHoverHighlight(Manager.DrawManager.Textures[DrawManagerImpl.TextureName.WhitePixel]);

            List<TextSection> content = new List<TextSection>();
            content.Add(new TextSection("[color=236,194,46]QUEST COMPLETED![/]", Color.White, Manager.DrawManager.Fonts[DrawManagerImpl.FontName.Tutorial], width, 0, 0, 5, true, true, true));
            content.Add(new TextSection(questName + (isStoryQuest ? "" : " (" + (stage+1) + ")"), Color.White, Manager.DrawManager.Fonts[DrawManagerImpl.FontName.Tutorial], width, 0, 0, 5, true, true, true));

            return new Button(id, null, visual, clickRegion, clickMethod, (sender, e) => { }, clickEffect, hoverEffect,
                content, Manager.DrawManager.Fonts[DrawManagerImpl.FontName.Tutorial], 20, -1);
        }


        #endregion Gui message related stuff

        /// <summary>
        /// Called when the game user switches component (sets inactive).
        /// </summary>
        /// <param name="gameTime">Actual game time.</param>
        public override void onExit(GameTime gameTime)
        {
            base.onExit(gameTime);
            TitleScreen.onExit(gameTime);
        }

        /// <summary>
        /// This function offers the ability to unfocus all gui elements but one element. if this method is called the interface expects that the one element that should be focused is focused by itself.
        /// </summary>
        /// <param name="element">The exception interface element.</param>
        public override void unfocusAllBut(InterfaceElement element)
        {
            if (resolutionBoxes != null)
            {
                foreach (EditBox box in resolutionBoxes)
                {
                    if (box != null && box != element)
                    {
                        box.Focus = false;
                    }
                }
            }
        }

        /// <summary>
        /// This function offers the ability to set the next focus to any interface element. (The last element gets the first focus and vice versa.)
        /// </summary>
        /// <param name="element">The element to focus.</param>
        public override void focusNext(InterfaceElement element)
        {
            if (element == resolutionBoxes[0])
            {
                resolutionBoxes[1].Focus = true;
            }
            else
            {
                resolutionBoxes[0].Focus = true;
            }
        }

        /// <summary>
        /// This function offers the ability to reset the settings of the manager or his components, if the resolution of the window has changed.
        /// </summary>
        public override void resetResolutionDependentSettings()
        {
            // Gui settings are relative to screen size
            Manager.ScreenManager.Camera = Vector2.Zero;

            if (guiSkillMenuManager != null) { guiSkillMenuManager.resetResolutionDependentSettings(); }
            if (Quests != null) { Quests.resetResolutionDependentSettings(); }
            if (TitleScreen != null) { TitleScreen.resetPosition(); }

            if (initialized)
            {
                guiElements.Clear();
                guiElements.AddRange(getInterfaceElements()); // Add Interface elements for game
                guiElements.AddRange(getConversations());
                Manager.InputManager.registerGameDependentInputs();
                Manager.InputManager.initializeInputList();
            }
        }

        /// <summary>
        /// Notifies gui manager that next wave has started.
        /// </summary>
        public void notifyNextWave()
        {
            guiWaveModifier.notifyNextWave();
        }
    }
}
