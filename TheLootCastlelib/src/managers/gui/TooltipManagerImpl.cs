/*
 * Builds mouse-over tooltips and keeps at most one on screen. TooltipGenerator turns wave
 * modifiers, room skill trees, single units and effects into lists of marked-up TextSections and
 * wraps them in a Tooltip with a shared frame. TooltipManager holds the current Tooltip and
 * decides when to rebuild it. A show call must be repeated every frame the tooltip should stay,
 * because the next update discards it otherwise. Tooltips are identified by a name string: a
 * repeat call with the same name only moves the existing tooltip, while a new name rebuilds it.
 */
using LORDELOR;
using LORDELOR.agent;
using LORDELOR.agent.map;
using LORDELOR.common;
using LORDELOR.managers.gui;
using LORDELOR.managers.gui.textbox;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TheLootCastle.lib.managers.gui
{
    public class TooltipGenerator
    {
        public TooltipGenerator()
        {

        }

        /// <summary>
        /// The frame uses the Interface texture with these fill properties on layer
        /// Interface_Tooltip_1, and the body uses Interface_Tooltip_0. showSkillTooltip and
        /// showEffectTooltip repeat the same arguments inline, so a change to the look must be made
        /// in all three places.
        /// </summary>
        public Tooltip generateTooltip(string tooltipName, List<TextSection> text) {
            return new Tooltip(tooltipName, text, new VisualFill3x3(new Visual.BasicProperties(DrawManagerImpl.TextureName.Interface, (int)DrawManagerImpl.Layer.Interface_Tooltip_1), new Visual.EffectProperties(Color.White), new VisualFill3x3.FillProperties(new Vector2(121, 377), new Point(16, 16), Color.Black, 1)), new Vector2(100, 100), new Point(15, 12), (int)DrawManagerImpl.Layer.Interface_Tooltip_0, new Vector2(25, -5));
        }

        public List<TextSection> generateTooltipTextForAccumulateKnightsdInfo() {
            int width = 300;
            List<TextSection> section = new List<TextSection>();
            List<TheLootCastle.lib.managers.game.skillsystem.EffectInstance> effects = new List<TheLootCastle.lib.managers.game.skillsystem.EffectInstance>();

            // Effect prototypes from every active wave modifier are pooled first and passed to
            // WaveModifierManager.getAccumulatedInfo in one call; each returned entry becomes one
            // line.
            foreach (TheLootCastle.lib.managers.game.wavemodifiers.WaveModifier modifier in Manager.GameStateManager.CurrentGameState.WaveModifiers.ActiveModifiers) {
                effects.AddRange(modifier.ActiveEffectPrototypes);
            }

            TheLootCastle.lib.managers.game.AccumulatedInfo[] endEffects = TheLootCastle.lib.managers.game.wavemodifiers.WaveModifierManager.getAccumulatedInfo(effects);

            for (int i = 0; i < endEffects.Length; i++) {
                // Each line shows the formatted value in the entry's LightColor, then the name in
                // its DarkColor after a [cr] tag carrying offset=120,0. The other accumulated-info
                // builders use the same markup.
                section.Add(new TextSection("[color="+Util.colorToHCodeString(endEffects[i].LightColor)+"]"+endEffects[i].FormattedValue+"[cr;offset=120,0;color="+Util.colorToHCodeString(endEffects[i].DarkColor)+"]"+endEffects[i].Name, new Color(210, 177, 165), Manager.DrawManager.Fonts.get(DrawManagerImpl.FontName.TooltipText), width));
            }

            section.Add(new TextSection("[br]Health, regeneration and damage done as well as experience dropped are increased from wave to wave by 5%, money dropped by 3%.", new Color(210, 177, 165), Manager.DrawManager.Fonts.get(DrawManagerImpl.FontName.TooltipText), width));

            return section;
        }

        public List<TextSection> generateTooltipTextForAccumulatedInfo(int roomId) {
            int width = 300;
            List<TextSection> section = new List<TextSection>();
            List<TheLootCastle.lib.managers.game.skillsystem.EffectInstance> effects = new List<TheLootCastle.lib.managers.game.skillsystem.EffectInstance>();

            for (int j = 0; j < Manager.GameStateManager.CurrentGameState.Rooms.Length; j++) {
                foreach (TheLootCastle.lib.managers.game.skillsystem.Skill skill in Manager.GameStateManager.CurrentGameState.Rooms[j].SkillTree.ActiveSkills) {
                    // roomId indexes each skill's TargetRooms, so it must be a valid index there
                    // or the lookup throws. Only active skills that target that room add their
                    // effects.
                    if (skill.TargetRooms[roomId]) {
                        effects.AddRange(skill.ActiveEffectPrototypes);
                    }
                }
            }

            TheLootCastle.lib.managers.game.AccumulatedInfo[] endEffects = TheLootCastle.lib.managers.game.SkillTreeState.getAccumulatedInfo(effects, true, null);

            for (int i = 0; i < endEffects.Length; i++) {
                section.Add(new TextSection("[color=" + Util.colorToHCodeString(endEffects[i].LightColor) + "]" + endEffects[i].FormattedValue + "[cr;offset=120,0;color=" + Util.colorToHCodeString(endEffects[i].DarkColor) + "]" + endEffects[i].Name, new Color(210, 177, 165), Manager.DrawManager.Fonts.get(DrawManagerImpl.FontName.TooltipText), width));
            }

            List<string> roomEffects = new List<string>();

            // Gathers texts from the rooms at indices 0 to 4 by calling
            // getEffectTextsForRoom(roomId) on each.
            for (int i = 0; i < 5; i++) {
                roomEffects.AddRange(Manager.GameStateManager.CurrentGameState.Rooms[i].getEffectTextsForRoom(roomId));
            }

            if (roomEffects.Count > 0) {
                string text = "";
                string separator = "[br]";

                // Each text is budgeted at 25 pixels. If the list would be taller than the real
                // screen height, duplicates are dropped in first-seen order, and if it is still
                // too tall the texts are joined with commas instead of line breaks. On a 720-pixel
                // screen, 29 texts (725 px) trigger deduplication, and 29 or more unique ones
                // switch to commas.
                if (roomEffects.Count*25 > Manager.ScreenManager.RealScreenSize.Y) {
                    List<string> finalRoomEffects = new List<string>();

                    foreach (string effect in roomEffects) {
                        if (!finalRoomEffects.Contains(effect)) {
                            finalRoomEffects.Add(effect);
                        }
                    }

                    roomEffects = finalRoomEffects;

                    if (roomEffects.Count*25 > Manager.ScreenManager.RealScreenSize.Y) {
                        separator = ", ";
                    }
                }

                // The separator is appended after every text, including the last, so the section
                // ends with a trailing [br] or comma.
                foreach (string s in roomEffects) {
                    text += s + separator;
                }

                section.Add(new TextSection(text, new Color(210, 177, 165), Manager.DrawManager.Fonts.get(DrawManagerImpl.FontName.TooltipText), width, 10));
            }

            return section;
        }

        /// <summary>
        /// Lists one unit's own effects. The cast throws InvalidCastException if the agent's
        /// LogicalPart is not a LogicalUnit, and the flag passed to getAccumulatedInfo is true only
        /// for skeleton units.
        /// </summary>
        public List<TextSection> generateTooltipTextForSingleAccumulatedInfo(Agent unit) {
            TheLootCastle.lib.agent.map.LogicalUnit logicalPart = (TheLootCastle.lib.agent.map.LogicalUnit)unit.LogicalPart;
            int width = 300;
            List<TextSection> section = new List<TextSection>();
            TheLootCastle.lib.managers.game.AccumulatedInfo[] endEffects = TheLootCastle.lib.managers.game.SkillTreeState.getAccumulatedInfo(((TheLootCastle.lib.agent.map.LogicalUnit)unit.LogicalPart).Effects, logicalPart.UnitType == TheLootCastle.lib.agent.map.LogicalUnit.BasicUnitType.Skeleton, unit);

            for (int i = 0; i < endEffects.Length; i++) {
                string health = "";
                string text = "";

                // The Health entry is prefixed with the current health, coloured by blending red
                // (210, 42, 42) with the LightColor using current health divided by the Health
                // property value (50 of 200 gives 0.25). " / " then separates it from the
                // formatted value.
                if (endEffects[i].RealPropertyName == TheLootCastle.lib.agent.map.Property.PropertyName.Health.ToString()) {
                    float temp = logicalPart.Health/logicalPart.getPropertyValue(TheLootCastle.lib.agent.map.Property.PropertyName.Health);
                    health = "[color="+Util.colorToHCodeString(Util.interpolateColor(temp, new Color(210, 42, 42), endEffects[i].LightColor))+"]"+TheLootCastle.lib.agent.map.Property.format(TheLootCastle.lib.agent.map.Property.PropertyName.Health, logicalPart.Health);
                    text = " / ";
                }

                section.Add(new TextSection(health+"[color=" + Util.colorToHCodeString(endEffects[i].LightColor) + "]"+text + endEffects[i].FormattedValue + "[cr;offset=120,0;color=" + Util.colorToHCodeString(endEffects[i].DarkColor) + "]" + endEffects[i].Name, new Color(210, 177, 165), Manager.DrawManager.Fonts.get(DrawManagerImpl.FontName.TooltipText), width));
            }

            return section;
        }

        public List<TextSection> generateTooltipTextForEffect(TheLootCastle.lib.managers.game.skillsystem.EffectInstance effect) {
            int width = 250;
            List<TextSection> section = new List<TextSection>();
            section.Add(new TextSection(effect.Name, new Color(210, 177, 165), Manager.DrawManager.Fonts.get(DrawManagerImpl.FontName.TooltipTitle), width));
            section.Add(new TextSection(effect.EffectDescription, new Color(162, 139, 130), Manager.DrawManager.Fonts.get(DrawManagerImpl.FontName.TooltipText), width, 6));
            if (effect.LimitedDuration) {
                // DurationLeft is divided by 1000 and rounded up, so 2300 shows as 3 seconds and
                // any value in (0, 1000] shows as 1.
                section.Add(new TextSection(Util.formatFloat((float)Math.Ceiling(effect.DurationLeft/1000.0f), 0)+" seconds", new Color(242, 159, 110), Manager.DrawManager.Fonts.get(DrawManagerImpl.FontName.TooltipText), width, 6));
            }
            return section;
        }
    }

    public class TooltipManager
    {
        /// <summary>
        /// Static, so it is shared by every manager; it is added to the cursor position for
        /// cursor-anchored tooltips.
        /// </summary>
        public static Vector2 TooltipOffset = new Vector2(5, 10);
        private Tooltip currentTooltip;
        /// <summary>
        /// Starts true so nothing shows before the first show call; update drops the tooltip while
        /// it is true.
        /// </summary>
        private bool forceTooltipHide;

        private TooltipGenerator generator;

        public TooltipManager() {
            forceTooltipHide = true;
            generator = new TooltipGenerator();
        }

        /// <summary>
        /// The tooltip is updated first and then dropped if no show call cleared the flag since the
        /// previous update. Re-arming the flag afterwards means the next frame needs a fresh show
        /// call to keep it.
        /// </summary>
        public void update(GameTime gameTime) {
            if (currentTooltip != null)
            {
                currentTooltip.update(gameTime);
            }

            if (forceTooltipHide) {
                currentTooltip = null;
            }

            forceTooltipHide = true;
        }

        public void draw(GameTime gameTime) {
            // While a menu or dialog is visible the tooltip is only hidden, not cleared, so it
            // reappears afterwards if show calls continue.
            if (currentTooltip != null && !Manager.GuiManager.MenuOrDialogVisible) {
                currentTooltip.doDraw(gameTime);
            }
        }

        /// <summary>
        /// Every show path calls this first to keep the tooltip alive. If the current tooltip has
        /// the same name, it is only moved to position, and the later tooltipDisplayable check
        /// skips the rebuild.
        /// </summary>
        private void prepareTooltip(string name, Vector2 position) {
            forceTooltipHide = false;

            if (currentTooltip != null && currentTooltip.Name == name) {
                currentTooltip.show(position);
            }
        }

        /// <summary>
        /// True when the caller has to build a new tooltip, either because there is none or because
        /// the current one has another name.
        /// </summary>
        private bool tooltipDisplayable(string name) {
            return (currentTooltip == null || (currentTooltip != null && currentTooltip.Name != name));
        }

        private Vector2 showTooltipOnCursor()
        {
            return (Manager.GuiManager.CursorPosition) + TooltipOffset;
        }

        public void showInfoTooltip(string text, int width) {
            showInfoTooltip(text, "", width, Vector2.Zero);
        }

        public void showInfoTooltip(string text, int width, Vector2 overflowOffset) {
            showInfoTooltip(text, "", width, overflowOffset);
        }

        public void showInfoTooltip(string text, string note, int width) {
            showInfoTooltip(text, note, width, Vector2.Zero);
        }

        /// <summary>
        /// Unlike the other show methods, this one never checks tooltipDisplayable, so the info
        /// tooltip is rebuilt on every call and changed text appears at once. A non-empty note is
        /// added as a second section in red.
        /// </summary>
        public void showInfoTooltip(string text, string note, int width, Vector2 overflowOffset) {
            Vector2 position = showTooltipOnCursor();
            string skillTooltip = "info_tooltip";

            prepareTooltip(skillTooltip, position);

            List<TextSection> ls = new List<TextSection>() { new TextSection(text, new Color(210, 177, 165), Manager.DrawManager.Fonts.get(DrawManagerImpl.FontName.TooltipText), width, 6, 5)};
            if (note != "") {
                ls.Add(new TextSection(note, new Color(208, 59, 59), Manager.DrawManager.Fonts.get(DrawManagerImpl.FontName.TooltipText), width, 6, 5));
            }

            currentTooltip = generator.generateTooltip(skillTooltip,ls);

            currentTooltip.OverflowOffset = overflowOffset;

            currentTooltip.show(position);
        }

        /// <summary>
        /// Wave-modifier tooltips reuse the skill tooltip with no overwrite, highlightedRank -1 and
        /// the wave-modifier flag set.
        /// </summary>
        public void showWaveModifierTooltip(TheLootCastle.lib.managers.game.skillsystem.Skill skill, Vector2 position) {
            showSkillTooltip(skill,position, false, -1, true);
        }

        public void showWaveModifierTooltip(TheLootCastle.lib.managers.game.skillsystem.Skill skill, Vector2 position, string note)
        {
            showSkillTooltip(skill, position, false, -1, true, note);
        }

        public void showSkillTooltip(TheLootCastle.lib.managers.game.skillsystem.Skill skill, Vector2 position) {
            showSkillTooltip(skill,position, false, -1, false);
        }

        public void showSkillTooltip(TheLootCastle.lib.managers.game.skillsystem.Skill skill, Vector2 position,bool overwriteTooltip,int highlightedRank, bool isWaveModifier) {
            showSkillTooltip(skill, position, overwriteTooltip, highlightedRank, isWaveModifier, "");
        }

        public void showSkillTooltip(TheLootCastle.lib.managers.game.skillsystem.Skill skill, Vector2 position, bool overwriteTooltip, int highlightedRank, bool isWaveModifier, string note)
        {
            // Clearing the tooltip here makes tooltipDisplayable pass, so the skill tooltip is
            // rebuilt even when the same id is shown. Without the flag, it is rebuilt only when
            // the skill id changes.
            if (overwriteTooltip)
            {
                currentTooltip = null;
            }

            prepareTooltip(skill.Id.ToString(),position);

            if (tooltipDisplayable(skill.Id.ToString())) {
                // The hover sound plays only when a tooltip is newly built, not on every frame the
                // pointer stays on the same skill.
                Manager.SoundManager.play(SoundManagerImpl.SoundNames.MouseHover);
                var textList = generator.generateTooltipTextForSkill(skill, highlightedRank, isWaveModifier);

                if (note.Length > 0)
                {
                    textList.Add(new TextSection(note, new Color(210, 177, 165), Manager.DrawManager.Fonts.get(DrawManagerImpl.FontName.TooltipText), 300));
                }

                // The tooltip is placed at the given position instead of at the cursor.
                currentTooltip = new Tooltip(skill.Id.ToString() ,textList, new VisualFill3x3(new Visual.BasicProperties(DrawManagerImpl.TextureName.Interface, (int)DrawManagerImpl.Layer.Interface_Tooltip_1), new Visual.EffectProperties(Color.White), new VisualFill3x3.FillProperties(new Vector2(121, 377), new Point(16, 16), Color.Black, 1)), new Vector2(100, 100), new Point(15, 12), (int)DrawManagerImpl.Layer.Interface_Tooltip_0, new Vector2(25, -5));

                currentTooltip.show(position);
            }
        }

        public void showAccumulatedInfoKnightsTooltip() {
            Vector2 position = showTooltipOnCursor();
            string skilltreeTooltip = "accumulated_knights";

            prepareTooltip(skilltreeTooltip, position);

            if (tooltipDisplayable(skilltreeTooltip)) {
                currentTooltip = generator.generateTooltip(skilltreeTooltip, generator.generateTooltipTextForAccumulateKnightsdInfo());

                currentTooltip.show(position);
            }
        }

        public void showAccumulatedInfoTooltip(int roomId) {
            Vector2 position = showTooltipOnCursor();
            // Names are keyed per room, unit id or effect. Moving to another target therefore
            // rebuilds the tooltip, while staying on one only repositions it.
            string skilltreeTooltip = "skilltree_" + roomId;

            prepareTooltip(skilltreeTooltip, position);

            if (tooltipDisplayable(skilltreeTooltip)) {
                currentTooltip = currentTooltip = generator.generateTooltip(skilltreeTooltip, generator.generateTooltipTextForAccumulatedInfo(roomId));
                currentTooltip.show(position);
            }
        }

        public void showSingleAccumulatedInfoTooltip(Agent unit) {
            Vector2 position = showTooltipOnCursor();
            string skilltreeTooltip = "accumulatedinfo_" + unit.Id;

            prepareTooltip(skilltreeTooltip, position);

            if (tooltipDisplayable(skilltreeTooltip)) {
                currentTooltip = generator.generateTooltip(skilltreeTooltip, generator.generateTooltipTextForSingleAccumulatedInfo(unit));
                currentTooltip.show(position);
            }
        }

        public void showEffectTooltip(TheLootCastle.lib.managers.game.skillsystem.EffectInstance effect) {
            Vector2 position = showTooltipOnCursor();
            string effectTooltip = "effect_" + effect.Name+"_"+effect.Id;

            prepareTooltip(effectTooltip, position);

            if (tooltipDisplayable(effectTooltip)) {
                currentTooltip = new Tooltip(effectTooltip, generator.generateTooltipTextForEffect(effect), new VisualFill3x3(new Visual.BasicProperties(DrawManagerImpl.TextureName.Interface, (int)DrawManagerImpl.Layer.Interface_Tooltip_1), new Visual.EffectProperties(Color.White), new VisualFill3x3.FillProperties(new Vector2(121, 377), new Point(16, 16), Color.Black, 1)), new Vector2(100, 100), new Point(15, 12), (int)DrawManagerImpl.Layer.Interface_Tooltip_0, new Vector2(25, -5));
                currentTooltip.show(position);
            }
        }

        /// <summary>
        /// Rebuilds the tooltip only if it is the one shown for this unit, so its values refresh at
        /// the current cursor position. Clearing it first forces tooltipDisplayable to pass.
        /// Nothing happens when another tooltip or none is shown.
        /// </summary>
        public void updateSingleAccumulatedInfoTooltip(Agent unit) {
            if (currentTooltip != null) {
                if (currentTooltip.Name ==  "accumulatedinfo_" + unit.Id) {
                    currentTooltip = null;
                    this.showSingleAccumulatedInfoTooltip(unit);
                }
            }
        }

        /// <summary>
        /// Same refresh for an effect tooltip, matched by the name built from effect.Name and
        /// effect.Id.
        /// </summary>
        public void updateEffectTooltip(TheLootCastle.lib.managers.game.skillsystem.EffectInstance effect) {
            if (currentTooltip != null) {
                if (currentTooltip.Name == "effect_" + effect.Name + "_" + effect.Id) {
                    currentTooltip = null;
                    this.showEffectTooltip(effect);
                }
            }
        }
    }
}
