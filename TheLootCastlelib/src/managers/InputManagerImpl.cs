/*
 * Maps raw keyboard, gamepad and mouse input to the game's named actions and reacts to the few of
 * them that are handled outside the GUI. The enum lists every action, and getActionNames gives
 * those names to the base InputManager. registerGameDependentInputs builds a small set of fixed
 * bindings, appends the bindings the GUI supplies, and registers all of them. Each input cycle,
 * handleInput passes control to the GUI first and then checks the support button.
 * updateSupportButtonArea moves that button's click box when the screen size changes.
 */
namespace TheLootCastle.lib.managers {
    
    //Own
    using LORDELOR;
    using LORDELOR.common;
    using LORDELOR.managers;
    using LORDELOR.managers.input;
    using LORDELOR.managers.input.regions;

    //DotNet
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Input;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    public class InputManagerImpl : InputManager {

        /// <summary>
        /// Every action the game can bind. getActionNames exposes these names in declaration order,
        /// and updateSupportButtonArea looks up a registered input by an entry's integer value.
        /// Exit must therefore stay 0, and inserting or moving an entry renumbers every entry after
        /// it. For example, SupportMeButton is 2 only while Exit and Trailer come before it.
        /// </summary>
        public enum ActionName {
            //Game Overview
            Exit = 0,
            Trailer,
            SupportMeButton,
            Skip_Splash_Screen,
            Screen_Click,
            Switch_Interface_Visibility,
            Show_All_Healthbars,
            Screen_DragEnd,

            //Game Session Handling
            PauseGame, OpenQuestMenu, OpenGameMenu, Next, FastForward1, FastForward2, FastForward4, FastForwardSwitch,

            //Map
            SelectKing, OpenRoom_0, OpenRoom_1, OpenRoom_2, OpenRoom_3, OpenRoom_4,
            /// <summary>
            /// Five room actions and five room-area actions, numbered 0 to 4, matching the five
            /// room rectangles that MapManagerImpl.setAreas defines.
            /// </summary>
            OpenRoom_Area_0, OpenRoom_Area_1, OpenRoom_Area_2, OpenRoom_Area_3, OpenRoom_Area_4, RoomAreaEnter, RoomAreaLeave,

            //Quests
            QuestManager_Change_View, QuestManager_Somewhere_Click, QuestManager_StatQuests_Click, QuestManager_StatQuests_Hover, QuestManager_StoryQuests_Click, QuestManager_StoryQuests_Hover,
            QuestManager_PageLeft_Click, QuestManager_PageLeft_Hover, QuestManager_PageRight_Click, QuestManager_PageRight_Hover,
            /// <summary>
            /// Sixteen skull slots, 0 to 15, each with a click action here and a hover action in
            /// the block below.
            /// </summary>
            QuestManager_Skull_0_Click, QuestManager_Skull_1_Click, QuestManager_Skull_2_Click, QuestManager_Skull_3_Click, QuestManager_Skull_4_Click, QuestManager_Skull_5_Click,
            QuestManager_Skull_6_Click, QuestManager_Skull_7_Click, QuestManager_Skull_8_Click, QuestManager_Skull_9_Click, QuestManager_Skull_10_Click, QuestManager_Skull_11_Click,
            QuestManager_Skull_12_Click, QuestManager_Skull_13_Click, QuestManager_Skull_14_Click, QuestManager_Skull_15_Click,
            QuestManager_Skull_0_Hover, QuestManager_Skull_1_Hover, QuestManager_Skull_2_Hover, QuestManager_Skull_3_Hover, QuestManager_Skull_4_Hover, QuestManager_Skull_5_Hover,
            QuestManager_Skull_6_Hover, QuestManager_Skull_7_Hover, QuestManager_Skull_8_Hover, QuestManager_Skull_9_Hover, QuestManager_Skull_10_Hover, QuestManager_Skull_11_Hover,
            QuestManager_Skull_12_Hover, QuestManager_Skull_13_Hover, QuestManager_Skull_14_Hover, QuestManager_Skull_15_Hover,
            QuestManager_Story_0_Hover, QuestManager_Story_1_Hover, QuestManager_Story_2_Hover, QuestManager_Story_Next_Hover,

            //Info
            Tooltip_Info_Level_Hover, Tooltip_Info_Money_Hover, Tooltip_Info_Skillpoints_Hover, Tooltip_Info_Pause_Hover, Tooltip_Info_FastForward_Hover, Tooltip_Info_Experience_Hover,
            Tooltip_Info_QuestButton_Hover, Tooltip_Info_MenuButton_Hover, Tooltip_Info_Lottery_Hover, Tooltip_Info_Unlock_Hover,


            //WaveModifier
            WaveModifier_Selection_0_Click, WaveModifier_Selection_1_Click, WaveModifier_Selection_2_Click,
            WaveModifier_0_Hover, WaveModifier_1_Hover,
            /// <summary>
            /// Thirteen modifier hover slots, numbered 0 to 12.
            /// </summary>
            WaveModifier_Modifier_0_Hover, WaveModifier_Modifier_1_Hover, WaveModifier_Modifier_2_Hover, WaveModifier_Modifier_3_Hover, WaveModifier_Modifier_4_Hover,
            WaveModifier_Modifier_5_Hover, WaveModifier_Modifier_6_Hover, WaveModifier_Modifier_7_Hover, WaveModifier_Modifier_8_Hover, WaveModifier_Modifier_9_Hover,
            WaveModifier_Modifier_10_Hover, WaveModifier_Modifier_11_Hover, WaveModifier_Modifier_12_Hover,WaveModifier_AccumulatedInfo_Hover,

            //Skills
            //Main
            SkillMenu_Somewhere_Main_Click, SkillMenu_Somewhere_Level_0_Click, SkillMenu_Somewhere_Level_1_Click, SkillMenu_Somewhere_Level_2_Click,
            SkillMenu_Somewhere_Level_3_Click, SkillMenu_Somewhere_Level_4_Click, SkillMenu_Somewhere_Head_Click, SkillMenu_Somewhere_Title_Click,
            SkillMenu_Somewhere_Unlock_Money_Click, SkillMenu_Somewhere_Lottery_Money_Click, SkillMenu_Somewhere_WaveModifier_Click,
            SkillMenu_AccumulatedInfo_Hover,
            SkillMenu_PropertyExplanation_Hover,
            SkillMenu_Unlock_Click, SkillMenu_Unlock_Hover,
            SkillMenu_LotteryRotate_Click, SkillMenu_LotteryRotate_Hover,
            SkillMenu_Sell_DragEnd, SkillMenu_Sell_Hover,

            //Lottery
            SkillMenu_Lottery_0_DragStart, SkillMenu_Lottery_0_DoubleClick, SkillMenu_Lottery_0_Hover,
            SkillMenu_Lottery_1_DragStart, SkillMenu_Lottery_1_DoubleClick, SkillMenu_Lottery_1_Hover,
            SkillMenu_Lottery_2_DragStart, SkillMenu_Lottery_2_DoubleClick, SkillMenu_Lottery_2_Hover,

            //Inventory
            SkillMenu_Inventory_0_DragStart, SkillMenu_Inventory_1_DragStart, SkillMenu_Inventory_2_DragStart, SkillMenu_Inventory_3_DragStart, SkillMenu_Inventory_4_DragStart,
            SkillMenu_Inventory_5_DragStart, SkillMenu_Inventory_6_DragStart, SkillMenu_Inventory_7_DragStart, SkillMenu_Inventory_8_DragStart, SkillMenu_Inventory_9_DragStart,
            SkillMenu_Inventory_0_DragEnd, SkillMenu_Inventory_1_DragEnd, SkillMenu_Inventory_2_DragEnd, SkillMenu_Inventory_3_DragEnd, SkillMenu_Inventory_4_DragEnd,
            SkillMenu_Inventory_5_DragEnd, SkillMenu_Inventory_6_DragEnd, SkillMenu_Inventory_7_DragEnd, SkillMenu_Inventory_8_DragEnd, SkillMenu_Inventory_9_DragEnd,
            SkillMenu_Inventory_0_Hover, SkillMenu_Inventory_1_Hover, SkillMenu_Inventory_2_Hover, SkillMenu_Inventory_3_Hover, SkillMenu_Inventory_4_Hover,
            SkillMenu_Inventory_5_Hover, SkillMenu_Inventory_6_Hover, SkillMenu_Inventory_7_Hover, SkillMenu_Inventory_8_Hover, SkillMenu_Inventory_9_Hover,

            //Rest
            SkillMenu_Tree_0_Click, SkillMenu_Tree_1_Click, SkillMenu_Tree_2_Click, SkillMenu_Tree_3_Click, SkillMenu_Tree_4_Click,
            SkillMenu_Tree_5_Click, SkillMenu_Tree_6_Click, SkillMenu_Tree_7_Click, SkillMenu_Tree_8_Click, SkillMenu_Tree_9_Click,
            SkillMenu_Tree_10_Click, SkillMenu_Tree_11_Click, SkillMenu_Tree_12_Click, SkillMenu_Tree_13_Click, SkillMenu_Tree_14_Click,
            SkillMenu_Tree_0_DragEnd, SkillMenu_Tree_1_DragEnd, SkillMenu_Tree_2_DragEnd, SkillMenu_Tree_3_DragEnd, SkillMenu_Tree_4_DragEnd,
            SkillMenu_Tree_5_DragEnd, SkillMenu_Tree_6_DragEnd, SkillMenu_Tree_7_DragEnd, SkillMenu_Tree_8_DragEnd, SkillMenu_Tree_9_DragEnd,
            SkillMenu_Tree_10_DragEnd, SkillMenu_Tree_11_DragEnd, SkillMenu_Tree_12_DragEnd, SkillMenu_Tree_13_DragEnd, SkillMenu_Tree_14_DragEnd,
            SkillMenu_Tree_0_Hover, SkillMenu_Tree_1_Hover, SkillMenu_Tree_2_Hover, SkillMenu_Tree_3_Hover, SkillMenu_Tree_4_Hover,
            SkillMenu_Tree_5_Hover, SkillMenu_Tree_6_Hover, SkillMenu_Tree_7_Hover, SkillMenu_Tree_8_Hover, SkillMenu_Tree_9_Hover,
            SkillMenu_Tree_10_Hover, SkillMenu_Tree_11_Hover, SkillMenu_Tree_12_Hover, SkillMenu_Tree_13_Hover, SkillMenu_Tree_14_Hover,
            EffectBar_Hover_
        }

        public InputManagerImpl() {
        }

        /// <summary>
        /// Enum.GetNames returns names sorted by their underlying values. Here that equals
        /// declaration order, because every value after Exit = 0 is implicit.
        /// </summary>
        protected override string[] getActionNames() {
            return Enum.GetNames(typeof(ActionName));
        }

        /// <summary>
        /// Annotation: Eigene Inputs
        /// </summary>
        public override void registerGameDependentInputs() {
            // The support button box starts 125 px left of the right edge and 55 px above the
            // bottom, and it is 120 by 50. It therefore ends 5 px inside each edge: at 1280 by 720
            // it spans x 1155–1275 and y 665–715. updateSupportButtonArea repeats this formula, so
            // the two must change together. Skip_Splash_Screen takes three keys, gamepad Back, or
            // a left click with no region, so a click anywhere on screen counts.
            List<PlayerInput> inputs = new List<PlayerInput> {
                 new PlayerInput(0, ActionName.Trailer, new InputKeyboard(PlayerInput.UsePressLock.SINGLE_PRESS, Keys.Right)),
                 new PlayerInput(0, ActionName.SupportMeButton, new InputMouse(PlayerInput.UsePressLock.SINGLE_PRESS, new RegionBox(
                    Manager.ScreenManager.RealScreenSize.X-125, Manager.ScreenManager.RealScreenSize.Y-55, 120, 50),true, InputMouse.MouseEvent.LeftButton)),
                new PlayerInput(0, ActionName.Exit, new InputKeyboard(PlayerInput.UsePressLock.SINGLE_PRESS, Keys.Escape), new InputGamepad(PlayerInput.UsePressLock.SINGLE_PRESS, Buttons.Back)),
                new PlayerInput(0, ActionName.Skip_Splash_Screen, new InputKeyboard(PlayerInput.UsePressLock.SINGLE_PRESS, Keys.Space, Keys.Enter, Keys.Escape),
                    new InputGamepad(PlayerInput.UsePressLock.SINGLE_PRESS, Buttons.Back), new InputMouse(PlayerInput.UsePressLock.SINGLE_PRESS, InputMouse.MouseEvent.LeftButton))
            };
            // The GUI bindings are appended after the fixed ones. Even the fixed list is not in
            // enum order, so updateSupportButtonArea's lookup by (int)ActionName depends on
            // registerInputs placing each input by its action rather than by its list position.
            inputs.AddRange(Manager.GuiManager.getInterfaceInputs());
            registerInputs(inputs);
        }

        /// <summary>
        /// The GUI handles its interface inputs before the support button is checked. The web page
        /// opens only while the GUI reports the button as shown. UseShellExecute = true lets
        /// Process.Start hand a URL to the default browser on .NET Core and later, where it
        /// defaults to false.
        /// </summary>
        protected override void handleInput(GameTime gameTime) {
            Manager.GuiManager.handleInterfaceInputs(gameTime);
            if(isActive(ActionName.SupportMeButton) && Manager.GuiManager.ShowSupportButton) {
                Process.Start(new ProcessStartInfo("http://support.example#SupportMe") { UseShellExecute = true });
            }
        }
        
        /// <summary>
        /// Rebuilds the support button box for a new screen size with the same offsets as
        /// registerGameDependentInputs. For example, a resize to 1920 by 1080 puts its corner at x
        /// 1795, y 1025.
        /// </summary>
        public void updateSupportButtonArea(Point realScreenSize) {
            // Does nothing until inputs exist and the array is long enough to hold index 2, the
            // SupportMeButton slot.
            if(inputs != null && inputs.Length > (int)ActionName.SupportMeButton) {
                inputs[(int)ActionName.SupportMeButton].updateAreaData(new RegionBox(realScreenSize.X-125, realScreenSize.Y-55, 120, 50));
            }
        }
    }
}
