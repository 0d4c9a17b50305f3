/*
 * Maps the wave-modifier panel onto mouse regions and turns hovers and clicks there into tooltips,
 * highlights and selections. The constructor lays out ten active-modifier slots in a column, three
 * incoming slots in a row, a left bar, a top strip and a knight icon. setInputs then binds a hover
 * action to each region and a click action to each incoming slot. Each update resizes the left bar
 * to the visual's bar height and hands it to its input. handleInputs reads those actions against
 * the modifier manager's active and incoming lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using LORDELOR.agent;
using LORDELOR.managers.gui;
using LORDELOR.managers.input;
using LORDELOR.managers.input.regions;
using TheLootCastle.lib.managers;
using TheLootCastle.lib.managers.game.wavemodifiers;

namespace TheLootCastle.lib.agent.gui
{
    public class GuiWaveModifier : InterfaceElement
    {
        /// <summary>
        /// Read once from the current game state at construction and never reassigned here.
        /// </summary>
        private WaveModifierManager manager;
        /// <summary>
        /// Together these size modifierAreas to 13: indices 0 to 9 are active slots, 10 to 12 are
        /// incoming slots 0 to 2.
        /// </summary>
        private int activeSlotCount = 10;
        private int nextSlotCount = 3;

        private RegionBox areaLeft;
        private RegionBox areaTop;
        private RegionBox[] modifierAreas;
        private RegionBox areaKnight;

        public GuiWaveModifier()
            : base("wave_modifier_interface", null, new BodilyInterface(0, 0, 297, 585), new VisualWaveModifier()) 
        {
            // Zero offset, so every region is in the same coordinates as the element body placed
            // at 0, 0.
            Vector2 offset = Vector2.Zero;

            manager = Manager.GameStateManager.CurrentGameState.WaveModifiers;
            
            // Height starts at 0 and is set from the visual's BarHeight in each update.
            areaLeft = new RegionBox((int)offset.X, (int)offset.Y, 65, 0);
            areaTop = new RegionBox((int)offset.X, (int)offset.Y, 297, 65);

            modifierAreas = new RegionBox[activeSlotCount + nextSlotCount];
            for (int i = 0; i < activeSlotCount; ++i)
            {
                // Active slot i is a 30 by 30 box at X 19, Y 104 + i*46, so slot 9 sits at Y 518.
                modifierAreas[i] = new RegionBox((int)offset.X + 19, (int)offset.Y + 104 + i * 46, 30, 30);
            }
            for (int i = activeSlotCount; i < activeSlotCount + nextSlotCount; ++i)
            {
                // Incoming slots step 63 pixels across at Y 23, giving X 99, 162 and 225.
                modifierAreas[i] = new RegionBox((int)offset.X + 99 + (i - activeSlotCount) * 63, (int)offset.Y + 23, 30, 30);
            }


            areaKnight = new RegionBox(10, 2, 45, 66);

            setInputs();
        }

        


        public void notifyNextWave()
        {
            ((VisualWaveModifier)VisualPart).notifyNextWave();   
        }

        #region Update and draw


        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            // The RegionBox is rebuilt rather than edited, and updateAreas hands the new box to
            // the input.
            areaLeft = new RegionBox(areaLeft.Box.X, areaLeft.Box.Y, areaLeft.Box.Width, ((VisualWaveModifier)VisualPart).BarHeight);
            updateAreas();
        }

        #endregion

        #region Inputs

        protected override void setInputs()
        {
            base.setInputs();

            // areaLeft's input must stay first in this list, because updateAreas updates
            // inputs.First().
            inputs = new List<PlayerInput>()
            {
                new PlayerInput(0, InputManagerImpl.ActionName.WaveModifier_0_Hover, new InputMouse(PlayerInput.UsePressLock.NO_LOCK, areaLeft, true, InputMouse.MouseEvent.MOVED)),
                new PlayerInput(0, InputManagerImpl.ActionName.WaveModifier_1_Hover, new InputMouse(PlayerInput.UsePressLock.NO_LOCK, areaTop, true, InputMouse.MouseEvent.MOVED)),
                new PlayerInput(0, InputManagerImpl.ActionName.WaveModifier_AccumulatedInfo_Hover, new InputMouse(PlayerInput.UsePressLock.NO_LOCK, areaKnight, true, InputMouse.MouseEvent.MOVED)),
            };

            for (int i = 0; i < modifierAreas.Length; ++i)
            {
                // Action names come from replacing the 0 in the slot-0 name with the index, so i =
                // 12 parses WaveModifier_Modifier_12_Hover. Enum.Parse throws if that name is not
                // defined, so the enum needs hover names 0 to 12.
                InputManagerImpl.ActionName action = (InputManagerImpl.ActionName)Enum.Parse(typeof(InputManagerImpl.ActionName), InputManagerImpl.ActionName.WaveModifier_Modifier_0_Hover.ToString().Replace("0", i.ToString()));
                inputs.Add(new PlayerInput(0, action, new InputMouse(PlayerInput.UsePressLock.NO_LOCK, modifierAreas[i], true, InputMouse.MouseEvent.MOVED)));
                
                // Only incoming slots are clickable: slot 10 gets WaveModifier_Selection_0_Click
                // and slot 12 gets Selection_2.
                if (i >= activeSlotCount)
                {
                    action = (InputManagerImpl.ActionName)Enum.Parse(typeof(InputManagerImpl.ActionName), InputManagerImpl.ActionName.WaveModifier_Selection_0_Click.ToString().Replace("0", (i - activeSlotCount).ToString()));
                    inputs.Add(new PlayerInput(0, action, new InputMouse(PlayerInput.UsePressLock.NO_REPEAT_PRESS, modifierAreas[i], true, InputMouse.MouseEvent.CLICKED)));
                }
            }
        }

        public void updateAreas()
        {
            inputs.First().updateAreaData(areaLeft);
        }

        public override void handleInputs(GameTime gameTime)
        {
            base.handleInputs(gameTime);

            if (!Manager.GuiManager.MenuOrDialogVisible)
            {
                ((VisualWaveModifier)VisualPart).switchOpacity(Manager.InputManager.isActive(InputManagerImpl.ActionName.WaveModifier_0_Hover) || Manager.InputManager.isActive(InputManagerImpl.ActionName.WaveModifier_1_Hover));

                for (int i = 0; i < modifierAreas.Length - nextSlotCount; ++i)
                {
                    InputManagerImpl.ActionName action = (InputManagerImpl.ActionName)Enum.Parse(typeof(InputManagerImpl.ActionName), InputManagerImpl.ActionName.WaveModifier_Modifier_0_Hover.ToString().Replace("0", i.ToString()));
                    // Slots past the active count are empty, so their hover is ignored.
                    if (i < manager.ActiveModifierCount && Manager.InputManager.isActive(action))
                    {
                        Manager.GuiManager.Tooltips.showWaveModifierTooltip(manager.ActiveModifiers.ElementAt(i), Manager.GuiManager.CursorPosition);
                    }
                }

                for (int i = modifierAreas.Length - nextSlotCount; i < modifierAreas.Length; ++i)
                {
                    // i - activeSlotCount turns slots 10 to 12 into incoming indices 0 to 2, and
                    // only indices below the incoming count react to hover or click.
                    if (i - activeSlotCount < manager.IncomingModifierCount)
                    {
                        InputManagerImpl.ActionName action = (InputManagerImpl.ActionName)Enum.Parse(typeof(InputManagerImpl.ActionName), InputManagerImpl.ActionName.WaveModifier_Modifier_0_Hover.ToString().Replace("0", i.ToString()));
                        if (Manager.InputManager.isActive(action))
                        {
                            Manager.GuiManager.Tooltips.showWaveModifierTooltip(manager.IncomingModifiers.ElementAt(i - activeSlotCount), Manager.GuiManager.CursorPosition, "[br]Select one of the three wave modifiers. It will be then applied to your enemies, the knights, at the next wave's start.");
                            // The highlight uses the same offset as the slot's region, added to
                            // the current body position.
                            Manager.GuiManager.startSkillIconHighlight(BodilyPart.Position + new Vector2(99 + (i - activeSlotCount) * 63, 23));
                        }

                        action = (InputManagerImpl.ActionName)Enum.Parse(typeof(InputManagerImpl.ActionName), InputManagerImpl.ActionName.WaveModifier_Selection_0_Click.ToString().Replace("0", (i - activeSlotCount).ToString()));
                        if (Manager.InputManager.isActive(action))
                        {
                            Manager.SoundManager.play(SoundManagerImpl.SoundNames.Click);
                            manager.selectIncomingModifier(i - activeSlotCount);
                        }
                    }
                }

                if (Manager.InputManager.isActive(InputManagerImpl.ActionName.WaveModifier_AccumulatedInfo_Hover))
                {
                    Manager.GuiManager.Tooltips.showAccumulatedInfoKnightsTooltip();
                }
            }
        }

        #endregion
    }
}
