/*
 * A quest panel slides down over the game screen and shows one of two views: story quests, three
 * per page, or stat quests, sixteen skull slots per page in a four-by-four grid. show and hide
 * only start a slide. update then moves the panel each frame between its original and target
 * heights by an interpolation value. handleInputs reads actions that setInputs registered for
 * screen regions built from the static TargetPosition and AdditionalOffset, so those regions must
 * be rebuilt whenever either value changes. Clicking an unlocked skull records it as the requested
 * cheat, and activateRequestedCheat toggles it and grants any one-time reward.
 */
using System;
using System.Collections.Generic;
using TheLootCastle.lib.managers.game;
using Microsoft.Xna.Framework.Input;
using LORDELOR.managers.input;
using LORDELOR.managers.input.regions;
using Microsoft.Xna.Framework;
using LORDELOR.common;
using LORDELOR.agent;
using TheLootCastle.lib.managers;
using LORDELOR.managers.gui;

namespace TheLootCastle.lib.agent.gui
{
    public class GuiQuestManager : InterfaceElement
    {
        /// <summary>
        /// Selects the view: true for story quests, false for stat quests. The W key and the two
        /// tab buttons switch it.
        /// </summary>
        private bool showsStoryQuests = true;
        /// <summary>
        /// Zero-based page indices, one per view, so switching views keeps the page each view was
        /// on.
        /// </summary>
        private int statPage = 0;
        private int storyPage = 0;
        /// <summary>
        /// Absolute index into statQuests of the last clicked skull that had a star. It stays -1
        /// until then, and activateRequestedCheat does nothing while it is -1.
        /// </summary>
        private int lastClickedCheat = -1;

        /// <summary>
        /// active is true only while a slide animation runs. isVisible is true from the start of
        /// any slide until a closing slide ends. opening holds the direction of the last requested
        /// slide.
        /// </summary>
        private bool active = false;
        private bool isVisible = false;
        private bool opening = false;
        /// <summary>
        /// Only one of the two stacks is read at a time, chosen in update by opening.
        /// </summary>
        private InterpolationStack interpolationOpen;
        private InterpolationStack interpolationClose;

        /// <summary>
        /// Fully opened position, shared by all instances. setInputs places its click regions from
        /// it, and update pins the panel there once opening has finished.
        /// </summary>
        public static Vector2 TargetPosition;
        /// <summary>
        /// Body position before any slide. Each constructor call overwrites it, and every slide and
        /// TargetPosition is measured from it.
        /// </summary>
        private static Vector2 originalPosition;

        #region Additional offset
        /// <summary>
        /// Half the gap between the real screen height and the virtual height capped at 768,
        /// negated. Example: virtual 768 and real 900 give -0.5 * (768 - 900) = 66. A virtual
        /// height of 1000 is capped to 768 and also gives 66.
        /// </summary>
        public static int AdditionalOffset = (int)(-0.5f * (Math.Min(768, Manager.ScreenManager.VirtualScreenSize.Y) - Manager.ScreenManager.RealScreenSize.Y));
        #endregion

        #region Public stuff
        public bool IsFullyShown
        {
            get
            {
                // False while a slide animation runs, even an opening one, and true only once the
                // panel rests open.
                return !active && isVisible;
            }
        }

        public bool IsVisible
        {
            get
            {
                return isVisible;
            }
        }

        public bool IsOpening
        {
            get
            {
                return opening;
            }
        }

        public bool ShowsStoryQuests
        {
            get
            {
                return showsStoryQuests;
            }
        }

        public int StatPage
        {
            get
            {
                return statPage;
            }
        }

        public int StoryPage
        {
            get
            {
                return storyPage;
            }
        }

        public bool IsFirstPage
        {
            get
            {
                // Checks the page index of whichever view is currently shown.
                return showsStoryQuests ? storyPage == 0 : statPage == 0;
            }
        }

        public bool IsLastPage
        {
            get
            {
                // With 20 stat quests statPageCount is 2, so stat page 1 counts as last.
                return showsStoryQuests ? storyPage == storyPageCount - 1 : statPage == statPageCount - 1;
            }
        }

        public QuestManager.Quest CurrentQuest
        {
            get
            {
                // The index is the slot plus the page times its page size. Example: story page 2
                // with slot 1 hovered reads storyQuests[7]; stat page 1 with skull 5 focused reads
                // statQuests[21]. The result is only meaningful while hoveredStoryQuest or
                // focusedSkull is 0 or more, not -1.
                return showsStoryQuests ? storyQuests[hoveredStoryQuest + storyPage * 3] : statQuests[focusedSkull + statPage * 16];
            }
        }

        /// <summary>
        /// Sixteen action names each, filled by setInputs in row-major slot order, so entry i
        /// belongs to skull slot i on the current stat page.
        /// </summary>
        public TheLootCastle.lib.managers.InputManagerImpl.ActionName[] SkullClickActionNames;
        public TheLootCastle.lib.managers.InputManagerImpl.ActionName[] SkullHoverActionNames;
        /// <summary>
        /// Skull slot (0 to 15) hovered this frame on the current stat page, or -1. handleInputs
        /// recomputes it every frame while the stat view is shown.
        /// </summary>
        private int focusedSkull = -1;

        public int StatQuestCount
        {
            get
            {
                return statQuests.Length;
            }
        }

        public int StoryQuestCount
        {
            get
            {
                return storyQuests.Length;
            }
        }

        public int FocusedSkull
        {
            get
            {
                return focusedSkull;
            }
        }

        /// <summary>
        /// CheatsActive turns true on the first activateRequestedCheat call, and neither reset nor
        /// turning a cheat off clears it. Activated holds the on/off state per stat quest.
        /// WasActivated marks cheats that were ever switched on and blocks repeated rewards.
        /// </summary>
        public bool CheatsActive = false;
        public bool[] Activated;
        public bool[] WasActivated;
        /// <summary>
        /// Story slot (0 to 2) hovered on the current story page, or -1 when no icon is hovered.
        /// </summary>
        private int hoveredStoryQuest = -1;
        /// <summary>
        /// One flag per story page. slide skips its automatic page advance when the current page is
        /// already marked.
        /// </summary>
        private bool[] visitedPages;
        #endregion

        #region Private stuff

        /// <summary>
        /// Read from the game state manager on each access, so the length can differ from the
        /// arrays sized in the constructor if the quest lists change.
        /// </summary>
        private QuestManager.Quest[] statQuests
        {
            get
            {
                return lib.managers.Manager.GameStateManager.Quests.NonStoryQuests;
            }
        }

        private QuestManager.Quest[] storyQuests
        {
            get
            {
                return lib.managers.Manager.GameStateManager.Quests.StoryQuests;
            }
        }

        private int statPageCount
        {
            get
            {
                // Rounds up so a partial last page still counts. Example: 20 quests give 20 / 16 =
                // 1.25, which becomes 2 pages.
                return (int)Math.Ceiling(statQuests.Length / 16f);
            }
        }

        private int storyPageCount
        {
            get
            {
                // Integer division by the three quests per page. Example: 9 story quests give 3
                // pages.
                return storyQuests.Length / 3;
            }
        }

        private static float slidingOffsetY
        {
            get
            {
                // The vertical travel from the original to the open position. Example: with an
                // AdditionalOffset of 66 it is -614, so the panel moves up by 614 when the
                // interpolation value reaches 1.
                return -680 + AdditionalOffset;
            }
        }
        #endregion

        #region Story quest area stuff

        public int HoveredStoryQuest
        {
            get
            {
                return hoveredStoryQuest;
            }
        }

        public bool NextPageAvailable
        {
            get
            {
                // In the story view the next page unlocks only when at least two of the three
                // quests on this page have a star. The stat view never gates paging here;
                // handleInputs bounds it by statPageCount.
                return showsStoryQuests ? CurrentPageStarCount >= 2 : true;
            }
        }

        public int CurrentPageStarCount
        {
            get
            {
                // Counts quests on the current story page whose CurrentStage is 0 or more. It
                // reads indices storyPage*3 to storyPage*3+2, so the list must hold at least
                // 3*(storyPage+1) quests.
                int starCount = 0;
                for (int i = 0; i < 3; i++)
                {
                    starCount += storyQuests[storyPage * 3 + i].CurrentStage < 0 ? 0 : 1;
                }
                return starCount;
            }
        }
        #endregion

        public GuiQuestManager()
            : base("quest_manager", null, new BodilyInterface(216f, 772f, 286, 576), new VisualQuestManager())
        {
            // Captured before any slide moves the body, so it is the closed reference position for
            // all later slides.
            originalPosition = BodilyPart.Position;
            TargetPosition = new Vector2(BodilyPart.Position.X, BodilyPart.Position.Y + slidingOffsetY);

            // The open stack starts at 0 and the close stack at 1. Because update multiplies
            // slidingOffsetY by the current value, 0 is the original position and 1 is the target.
            this.interpolationOpen = new InterpolationStack(0, new float[] { .06f, .04f, .03f, .02f, .01f, .005f }, 16, new float[] { .5f, .6f, .7f, .9f, 1.01f, 1 });
            this.interpolationClose = new InterpolationStack(1, new float[] { .02f, .05f }, 16, new float[] { 1.05f, 0f });

            this.active = false;
            this.opening = false;
            this.isVisible = false;
            this.showsStoryQuests = true;
            this.statPage = 0;
            this.storyPage = 0;
            this.focusedSkull = -1;
            this.CheatsActive = false;
            // Sized from the quest counts at construction. handleInputs and activateRequestedCheat
            // index these arrays with absolute stat quest indices.
            this.Activated = new bool[statQuests.Length];
            this.WasActivated = new bool[statQuests.Length];
            this.hoveredStoryQuest = -1;
            this.visitedPages = new bool[storyPageCount];
            this.lastClickedCheat = -1;

            // Must follow the TargetPosition assignment, because the click regions are built from
            // it.
            setInputs();
        }

        public void resetResolutionDependentSettings()
        {
            // The order matters: slidingOffsetY reads AdditionalOffset, TargetPosition reads
            // slidingOffsetY, and setInputs reads both. originalPosition is kept, so the new
            // target is still measured from the same base.
            AdditionalOffset = (int)(-0.5f * (Math.Min(768, Manager.ScreenManager.VirtualScreenSize.Y) - Manager.ScreenManager.RealScreenSize.Y));
            TargetPosition = new Vector2(originalPosition.X, originalPosition.Y + slidingOffsetY);
            setInputs();
        }

        #region Methods of InterfaceElement
        public override void reset()
        {
            // Returns the panel to closed, the story view and page 0 without animation. Activated
            // and CheatsActive survive.
            base.reset();

            this.active = false;
            this.opening = false;
            this.isVisible = false;
            this.showsStoryQuests = true;
            this.statPage = 0;
            this.storyPage = 0;
            this.focusedSkull = -1;
            this.hoveredStoryQuest = -1;
            // After this loop WasActivated mirrors exactly which cheats are currently on.
            for (int i = 0; i < WasActivated.Length; i++)
            {
                WasActivated[i] = Activated[i];
            }
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            if (active)
            {
                // The stack is chosen by the last requested direction, so reversing mid-slide
                // switches stacks immediately.
                InterpolationStack curInterpolation = opening ? interpolationOpen : interpolationClose;

                curInterpolation.update(gameTime);

                // Example: with slidingOffsetY at -614 and Current at 0.5, Y becomes
                // originalPosition.Y - 307. X is left unchanged.
                BodilyPart.Position = new Vector2(BodilyPart.Position.X, originalPosition.Y + slidingOffsetY * curInterpolation.Current);

                // An ended opening slide leaves the panel visible and idle. An ended closing slide
                // also hides it.
                if (curInterpolation.IsEnded)
                {
                    active = false;

                    if (!opening)
                    {
                        isVisible = false;
                    }
                }
            }
            else if (isVisible)
            {
                // Keeps the resting open panel at TargetPosition every frame, so a changed
                // TargetPosition takes effect without a slide.
                BodilyPart.Position = GuiQuestManager.TargetPosition;
            }
        }

        protected override void setInputs()
        {
            base.setInputs();
            
            // Regions are fixed at the open position, so they line up with the panel only when it
            // is fully open. They are rebuilt only when setInputs runs again.
            Point position = Util.vector2ToPoint(TargetPosition);
            VisualQuestManager visual = (VisualQuestManager)VisualPart;
            // Click regions use WaitForFree and hover regions use OnlyRead. The three story icon
            // hovers are placed from the visual's absolute icon offsets plus AdditionalOffset
            // rather than from position. The next-page hover is a fixed screen box.
            inputs = new List<PlayerInput>()
            {
                new PlayerInput(0, InputManagerImpl.ActionName.QuestManager_Change_View, new InputKeyboard(PlayerInput.UsePressLock.WaitForFree, Keys.W)),

                new PlayerInput(0, InputManagerImpl.ActionName.QuestManager_Somewhere_Click, new InputMouse(PlayerInput.UsePressLock.WaitForFree,
                    new RegionBox(position.X - 20, position.Y + AdditionalOffset, BodilyPart.Size.X + 90, BodilyPart.Size.Y), true, InputMouse.MouseEvent.ClickLeft)),

                new PlayerInput(0, InputManagerImpl.ActionName.QuestManager_StatQuests_Click, new InputMouse(PlayerInput.UsePressLock.WaitForFree,
                    new RegionBox(position.X + (int)visual.AreaStatQuestOffset.X, position.Y + (int)visual.AreaStatQuestOffset.Y, visual.SourceStatisticalButton.Width, visual.SourceStatisticalButton.Height), true, InputMouse.MouseEvent.ClickLeft)),

                new PlayerInput(0, InputManagerImpl.ActionName.QuestManager_StoryQuests_Click, new InputMouse(PlayerInput.UsePressLock.WaitForFree,
                    new RegionBox(position.X + (int)visual.AreaStoryQuestOffset.X, position.Y + (int)visual.AreaStoryQuestOffset.Y, visual.SourceStoryButton.Width, visual.SourceStoryButton.Height), true, InputMouse.MouseEvent.ClickLeft)),

                new PlayerInput(0, InputManagerImpl.ActionName.QuestManager_PageLeft_Click, new InputMouse(PlayerInput.UsePressLock.WaitForFree,
                    new RegionBox(position.X + (int)visual.AreaPageLeftOffset.X, position.Y + (int)visual.AreaPageLeftOffset.Y, visual.SourceArrowButton.Width, visual.SourceArrowButton.Height), true, InputMouse.MouseEvent.ClickLeft)),

                new PlayerInput(0, InputManagerImpl.ActionName.QuestManager_PageRight_Click, new InputMouse(PlayerInput.UsePressLock.WaitForFree,
                    new RegionBox(position.X + (int)visual.AreaPageRightOffset.X, position.Y + (int)visual.AreaPageRightOffset.Y, visual.SourceArrowButton.Width, visual.SourceArrowButton.Height), true, InputMouse.MouseEvent.ClickLeft)),

                 // Hover
                new PlayerInput(0, InputManagerImpl.ActionName.QuestManager_StatQuests_Hover, new InputMouse(PlayerInput.UsePressLock.OnlyRead,
                    new RegionBox(position.X + (int)visual.AreaStatQuestOffset.X, position.Y + (int)visual.AreaStatQuestOffset.Y, visual.SourceStatisticalButton.Width, visual.SourceStatisticalButton.Height), true, InputMouse.MouseEvent.Hover)),

                new PlayerInput(0, InputManagerImpl.ActionName.QuestManager_StoryQuests_Hover, new InputMouse(PlayerInput.UsePressLock.OnlyRead,
                    new RegionBox(position.X + (int)visual.AreaStoryQuestOffset.X, position.Y + (int)visual.AreaStoryQuestOffset.Y, visual.SourceStoryButton.Width, visual.SourceStoryButton.Height), true, InputMouse.MouseEvent.Hover)),

                new PlayerInput(0, InputManagerImpl.ActionName.QuestManager_PageLeft_Hover, new InputMouse(PlayerInput.UsePressLock.OnlyRead,
                    new RegionBox(position.X + (int)visual.AreaPageLeftOffset.X, position.Y + (int)visual.AreaPageLeftOffset.Y, visual.SourceArrowButton.Width, visual.SourceArrowButton.Height), true, InputMouse.MouseEvent.Hover)),

                new PlayerInput(0, InputManagerImpl.ActionName.QuestManager_PageRight_Hover, new InputMouse(PlayerInput.UsePressLock.OnlyRead,
                    new RegionBox(position.X + (int)visual.AreaPageRightOffset.X, position.Y + (int)visual.AreaPageRightOffset.Y, visual.SourceArrowButton.Width, visual.SourceArrowButton.Height), true, InputMouse.MouseEvent.Hover)),

                new PlayerInput(0, InputManagerImpl.ActionName.QuestManager_Story_0_Hover, new InputMouse(PlayerInput.UsePressLock.OnlyRead,
                    new RegionBox((int)visual.AreaIconOffset.X, (int)visual.AreaIconOffset.Y + AdditionalOffset, 32, 32), true, InputMouse.MouseEvent.Hover)),

                new PlayerInput(0, InputManagerImpl.ActionName.QuestManager_Story_1_Hover, new InputMouse(PlayerInput.UsePressLock.OnlyRead,
                    new RegionBox((int)visual.AreaIconOffset.X + (int)visual.AreaIconOffsetOffset.X, (int)visual.AreaIconOffset.Y + (int)visual.AreaIconOffsetOffset.Y + AdditionalOffset, 32, 32), true, InputMouse.MouseEvent.Hover)),

                new PlayerInput(0, InputManagerImpl.ActionName.QuestManager_Story_2_Hover, new InputMouse(PlayerInput.UsePressLock.OnlyRead,
                    new RegionBox((int)visual.AreaIconOffset.X + 2 * (int)visual.AreaIconOffsetOffset.X, (int)visual.AreaIconOffset.Y + 2 * (int)visual.AreaIconOffsetOffset.Y + AdditionalOffset, 32, 32), true, InputMouse.MouseEvent.Hover)),

                new PlayerInput(0, InputManagerImpl.ActionName.QuestManager_Story_Next_Hover, new InputMouse(PlayerInput.UsePressLock.OnlyRead,
                    new RegionBox(506, 389, 27, 53), true, InputMouse.MouseEvent.Hover)),
            };

            // One action name per skull slot, matching the sixteen slots per stat page.
            SkullClickActionNames = new InputManagerImpl.ActionName[16];
            SkullHoverActionNames = new InputManagerImpl.ActionName[16];

            for (int y = 0; y < 4; y++)
            {
                for (int x = 0; x < 4; x++)
                {
                    // Row-major slot index. Example: y = 2 and x = 3 give slot 11.
                    int index = y * 4 + x;
                    // The action name is built by replacing the 0 in the slot-0 name with the
                    // index, for example QuestManager_Skull_11_Click. Enum.Parse throws if no enum
                    // member has that name.
                    inputs.Add(new PlayerInput(0, (InputManagerImpl.ActionName)Enum.Parse(typeof(TheLootCastle.lib.managers.InputManagerImpl.ActionName), TheLootCastle.lib.managers.InputManagerImpl.ActionName.QuestManager_Skull_0_Click.ToString().Replace("0", index.ToString())), new InputMouse(PlayerInput.UsePressLock.WaitForFree,
                        new RegionBox(position.X + (int)visual.AreaSkullOffset[index].X, position.Y + (int)visual.AreaSkullOffset[index].Y, visual.SourceSkull.Width, visual.SourceSkull.Height), true, InputMouse.MouseEvent.ClickLeft)));

                    inputs.Add(new PlayerInput(0, (InputManagerImpl.ActionName)Enum.Parse(typeof(TheLootCastle.lib.managers.InputManagerImpl.ActionName), TheLootCastle.lib.managers.InputManagerImpl.ActionName.QuestManager_Skull_0_Hover.ToString().Replace("0", index.ToString())), new InputMouse(PlayerInput.UsePressLock.OnlyRead,
                        new RegionBox(position.X + (int)visual.AreaSkullOffset[index].X, position.Y + (int)visual.AreaSkullOffset[index].Y, visual.SourceSkull.Width, visual.SourceSkull.Height), true, InputMouse.MouseEvent.Hover)));

                    // The same names are stored so handleInputs can test each slot without parsing
                    // again.
                    SkullClickActionNames[index] = (InputManagerImpl.ActionName)Enum.Parse(typeof(TheLootCastle.lib.managers.InputManagerImpl.ActionName), TheLootCastle.lib.managers.InputManagerImpl.ActionName.QuestManager_Skull_0_Click.ToString().Replace("0", index.ToString()));
                    SkullHoverActionNames[index] = (InputManagerImpl.ActionName)Enum.Parse(typeof(TheLootCastle.lib.managers.InputManagerImpl.ActionName), TheLootCastle.lib.managers.InputManagerImpl.ActionName.QuestManager_Skull_0_Hover.ToString().Replace("0", index.ToString()));
                }
            }
        }

        public override void handleInputs(GameTime gameTime)
        {
            base.handleInputs(gameTime);

            // Inputs are read during slides as well as when fully open, but never while a menu or
            // dialog is visible.
            if (isVisible && !Manager.GuiManager.MenuOrDialogVisible)
            {
                // W is checked outside the chain below, so a W press and a tab click in the same
                // frame both apply, and the click wins.
                if (Manager.InputManager.isActive(InputManagerImpl.ActionName.QuestManager_Change_View))
                {
                    showsStoryQuests = !showsStoryQuests;
                    Manager.SoundManager.play(SoundManagerImpl.SoundNames.Click);
                    ((VisualQuestManager)VisualPart).pop(showsStoryQuests ? 1 : 0);
                }

                // Only one tab or page arrow acts per frame, in the order written.
                if (Manager.InputManager.isActive(InputManagerImpl.ActionName.QuestManager_StatQuests_Click))
                {
                    showsStoryQuests = false;
                    Manager.SoundManager.play(SoundManagerImpl.SoundNames.Click);
                    ((VisualQuestManager)VisualPart).pop(0);
                }
                else if (Manager.InputManager.isActive(InputManagerImpl.ActionName.QuestManager_StoryQuests_Click))
                {
                    showsStoryQuests = true;
                    Manager.SoundManager.play(SoundManagerImpl.SoundNames.Click);
                    ((VisualQuestManager)VisualPart).pop(1);
                }
                else if (Manager.InputManager.isActive(InputManagerImpl.ActionName.QuestManager_PageRight_Click))
                {
                    // Paging right in the story view needs both a further page and at least two
                    // stars on the current page.
                    if (showsStoryQuests && storyPage < storyPageCount - 1 && NextPageAvailable)
                    {
                        storyPage++;
                        Manager.SoundManager.play(SoundManagerImpl.SoundNames.Click);
                        ((VisualQuestManager)VisualPart).pop(3);
                    }
                    else if (!showsStoryQuests && statPage < statPageCount - 1)
                    {
                        statPage++;
                        Manager.SoundManager.play(SoundManagerImpl.SoundNames.Click);
                        ((VisualQuestManager)VisualPart).pop(3);
                    }
                }
                else if (Manager.InputManager.isActive(InputManagerImpl.ActionName.QuestManager_PageLeft_Click))
                {
                    if (showsStoryQuests && storyPage > 0)
                    {
                        storyPage--;
                        Manager.SoundManager.play(SoundManagerImpl.SoundNames.Click);
                        ((VisualQuestManager)VisualPart).pop(2);
                    }
                    else if (!showsStoryQuests && statPage > 0)
                    {
                        statPage--;
                        Manager.SoundManager.play(SoundManagerImpl.SoundNames.Click);
                        ((VisualQuestManager)VisualPart).pop(2);
                    }
                }

                // Skull clicks and hovers are only processed in the stat view. The story hover
                // state below is left as it was.
                if (!showsStoryQuests)
                {
                    for (int i = 0; i < SkullClickActionNames.Length; i++)
                    {
                        // Skips slots past the end of the list on the last page. Example: with 20
                        // quests, on page 1 only slots 0 to 3 react.
                        if (Manager.InputManager.isActive(SkullClickActionNames[i]) && StatPage * 16 + i < statQuests.Length)
                        {
                            Manager.SoundManager.play(SoundManagerImpl.SoundNames.Click);
                            int reallyClickedSkull = StatPage * 16 + i;
                            // A skull needs its first star (CurrentStage of 0 or more) to become a
                            // cheat request. Otherwise a warning slides in beside the skull.
                            if (statQuests[reallyClickedSkull].CurrentStage >= 0)
                            {
                                lastClickedCheat = reallyClickedSkull;
                                // After cheats are on, clicks toggle immediately. Before that, a
                                // confirmation dialog is shown; lastClickedCheat is already set,
                                // so a later activateRequestedCheat call acts on this skull.
                                if (CheatsActive)
                                {
                                    activateRequestedCheat();
                                }
                                else
                                {
                                    Manager.GuiManager.showDialog(2, "If you activate cheats, you can't make any further progress neither on unlock quests nor on story quests [color=213,158,27]in this game session[/] - even if you turn off the cheats. Continue?", new string[] { "Okay", "Cancel" });
                                }
                            }
                            else
                            {
                                // Placed from the panel's current position plus the skull's
                                // offset, shifted by 20 on each axis.
                                Manager.GuiManager.showSlideText(GuiManagerImpl.SlideTextType.Warning, "1st star required", BodilyPart.Position + ((VisualQuestManager)VisualPart).AreaSkullOffset[i] + new Vector2(20, 20));
                            }
                            ((VisualQuestManager)VisualPart).pop(4 + i);
                        }
                    }
                    // Cleared each frame and then set to the last hovered slot found, so it is -1
                    // when the pointer is over no skull.
                    focusedSkull = -1;
                    for (int i = 0; i < SkullClickActionNames.Length; i++)
                    {
                        if (Manager.InputManager.isActive(SkullHoverActionNames[i]))
                        {
                            focusedSkull = i;
                        }
                    }
                }
                else
                {
                    // Only the first hovered icon in slot order is highlighted and stored. With no
                    // icon hovered the slot resets to -1.
                    VisualQuestManager visual = (VisualQuestManager)VisualPart;
                    if (Manager.InputManager.isActive(InputManagerImpl.ActionName.QuestManager_Story_0_Hover))
                    {
                        // The highlight uses the same icon offsets and AdditionalOffset as the
                        // hover regions, nudged by 1 on each axis.
                        Manager.GuiManager.startSkillIconHighlight(visual.AreaIconOffset + new Vector2(1, -1 + AdditionalOffset));
                        hoveredStoryQuest = 0;
                    }
                    else if (Manager.InputManager.isActive(InputManagerImpl.ActionName.QuestManager_Story_1_Hover))
                    {
                        Manager.GuiManager.startSkillIconHighlight(visual.AreaIconOffset + visual.AreaIconOffsetOffset + new Vector2(1, -1 + AdditionalOffset));
                        hoveredStoryQuest = 1;
                    }
                    else if (Manager.InputManager.isActive(InputManagerImpl.ActionName.QuestManager_Story_2_Hover))
                    {
                        Manager.GuiManager.startSkillIconHighlight(visual.AreaIconOffset + 2 * visual.AreaIconOffsetOffset + new Vector2(1, -1 + AdditionalOffset));
                        hoveredStoryQuest = 2;
                    }
                    else
                    {
                        hoveredStoryQuest = -1;
                    }

                    if (Manager.InputManager.isActive(InputManagerImpl.ActionName.QuestManager_Story_Next_Hover))
                    {
                        // The hint only appears when a further page exists but is still locked by
                        // the two-star rule.
                        if (!IsLastPage && !NextPageAvailable)
                        {
                            Manager.GuiManager.Tooltips.showInfoTooltip("Complete two quests on this page to unlock the next page!", 200);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Toggles the requested cheat, then grants a one-time reward for quests 10 and 11 by the
        /// rank QuestManager.activeRank returns. Example: rank 1 on quest 10 adds 10000 money. Any
        /// rank other than 0 to 2 adds 0. Reapplying the game parameters afterwards lets the
        /// changed flags take effect.
        /// </summary>
        public void activateRequestedCheat()
        {
            if (lastClickedCheat >= 0)
            {
                Activated[lastClickedCheat] = !Activated[lastClickedCheat];

                // The reward check runs on both on and off toggles, but WasActivated becomes true
                // on the first call, so each reward is granted at most once until reset copies
                // Activated back into WasActivated.
                if (lastClickedCheat == 10 && !WasActivated[lastClickedCheat])
                {
                    int money = 0;
                    int index = QuestManager.activeRank(10);
                    switch (index)
                    {
                        case 0: money = 1000; break;
                        case 1: money = 10000; break;
                        case 2: money = 100000; break;
                    }
                    Manager.GameStateManager.CurrentGameState.modifyMoney(money);
                }
                if (lastClickedCheat == 11 && !WasActivated[lastClickedCheat])
                {
                    int sp = 0;
                    int index = QuestManager.activeRank(11);
                    switch (index)
                    {
                        case 0: sp = 10; break;
                        case 1: sp = 50; break;
                        case 2: sp = 100; break;
                    }

                    Manager.GameStateManager.CurrentGameState.modifySkillPoints(sp);
                }

                WasActivated[lastClickedCheat] = true;
                CheatsActive = true;
                lib.managers.Manager.GameStateManager.GameParams.applyParameters(false);
            }
        }

        /// <summary>
        /// Takes an absolute stat quest index, not a page-relative slot.
        /// </summary>
        public int getQuestProgress(int questIndex)
        {
            return statQuests[questIndex].CurrentStage;
        }
        #endregion

        #region Methods of InterfaceVisualElement
        /// <summary>
        /// The view and page are set before slide runs, so slide's story-page advance starts from
        /// the given page. The page is not range-checked here.
        /// </summary>
        public void show(bool isStoryPage, int page)
        {
            this.showsStoryQuests = isStoryPage;

            if (isStoryPage)
            {
                storyPage = page;
            }
            else
            {
                statPage = page;
            }

            this.show();
        }

        public override void show()
        {
            this.slide(true);
        }

        public override void hide()
        {
            this.slide(false);
        }
        #endregion

        #region Private methods
        private void slide(bool open)
        {
            // Acts only when the direction changes, so a repeated show while opening or open does
            // nothing, and a hide on a panel that was never opened does nothing, since opening
            // starts false.
            if (opening != open)
            {
                active = true;
                // Set even when closing, so update keeps animating until the close stack ends.
                isVisible = true;
                opening = open;

                if (opening)
                {
                    interpolationOpen.reset();
                }
                else
                {
                    interpolationClose.reset();
                }

                if (showsStoryQuests)
                {
                    if (open)
                    {
                        // On opening an unvisited story page, this walks forward while each page
                        // has two stars, marking pages as it goes. Example: pages 0 and 1 have two
                        // stars each and page 2 has one, so opening at page 0 stops on page 2.
                        if (!visitedPages[storyPage])
                        {
                            while (!IsLastPage && NextPageAvailable)
                            {
                                visitedPages[storyPage] = true;
                                storyPage++;
                                visitedPages[storyPage] = true;
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
