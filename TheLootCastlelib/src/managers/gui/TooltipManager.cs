/*
 * Keeps at most one tooltip and shows it only while some caller keeps requesting it. Each show
 * method calls prepareTooltip, which clears the hide flag and moves an existing tooltip of the
 * same name. A new tooltip is built through TooltipGenerator only when the name differs. update
 * then drops the tooltip if no show call came since the previous update, and sets the flag again.
 * Names encode the target, such as a room, unit or effect id, so a different target causes a
 * rebuild while repeated hovers reuse the tooltip.
 */
using LORDELOR.agent;
using static LORDELOR.agent.Visual;
using LORDELOR.common;
using LORDELOR.managers.gui;
using LORDELOR.managers.gui.textbox;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
using TheLootCastle.lib.managers.game;
using TheLootCastle.lib.agent.map;
using TheLootCastle.lib.managers.game.skillsystem;
using TheLootCastle.lib.managers.game.wavemodifiers;
namespace TheLootCastle.lib.managers.gui
{
    /// <summary>
    /// Manages tooltips
    /// </summary>
    public class TooltipManager
    {
        /// <summary>
        /// Added to the cursor position for every cursor-anchored tooltip, placing it 5 right of
        /// and 10 below the pointer.
        /// </summary>
        public static Vector2 TooltipOffset = new Vector2(5, 10);

        private Tooltip currentTooltip;
        /// <summary>
        /// Set by every update and cleared by any show call. It starts true, so nothing survives
        /// the first update unless requested.
        /// </summary>
        private bool forceTooltipHide;

        private TooltipGenerator generator;

        public TooltipManager()
        {
            this.forceTooltipHide = true;
            generator = new TooltipGenerator();
        }

        public void update(GameTime gameTime)
        {
            if (currentTooltip != null) { 
                currentTooltip.update(gameTime);
            }

            // Because show calls clear the flag between updates, a tooltip survives only if it was
            // requested after the previous update.
            if (forceTooltipHide) //tooltip is not requested anymore, so hide it
            {
                currentTooltip = null;
            }

            forceTooltipHide = true;
        }

        public void draw(GameTime gameTime)
        {
            // While a menu or dialog is open, the tooltip is hidden but not discarded.
            if (currentTooltip != null && !Manager.GuiManager.MenuOrDialogVisible)
            {
                currentTooltip.doDraw(gameTime);
            }
        }

        /// <summary>
        /// Records a request for this frame. An existing tooltip with the same name is only moved
        /// to the new position and keeps its contents.
        /// </summary>
        private void prepareTooltip(string name, Vector2 position)
        {
            forceTooltipHide = false;
            if (currentTooltip != null && currentTooltip.Name == name)
            {
                currentTooltip.show(position);
            }
        }

        private bool tooltipDisplayable(string name)
        {
            // True when nothing is shown or a tooltip with a different name is shown, so a tooltip
            // with the same name is kept rather than rebuilt.
            return currentTooltip == null || (currentTooltip != null && currentTooltip.Name != name);
        }

        private Vector2 showTooltipOnCursor()
        {
            return Manager.GuiManager.CursorPosition + TooltipOffset;
        }        

        public void showInfoTooltip(string text, int width)
        {
            showInfoTooltip( text, "", width, Vector2.Zero);
        }

        public void showInfoTooltip(string text, int width, Vector2 overflowOffset)
        {
            showInfoTooltip(text, "", width, overflowOffset);
        }

        public void showInfoTooltip(string text, string note, int width)
        {
            showInfoTooltip(text, note, width, Vector2.Zero);
        }

        /// <summary>
        /// Unlike the other show methods, this one always rebuilds under the single name
        /// info_tooltip, so its text can change on every call. A non-empty note follows in red.
        /// </summary>
        public void showInfoTooltip(string text, string note, int width, Vector2 overflowOffset)
        {
            Vector2 position = showTooltipOnCursor();
            string name = "info_tooltip";
            prepareTooltip(name, position);
            List<TextSection> sections = new List<TextSection>()
                    {
                        new TextSection(text, new Color(210, 177, 165),
                            Manager.DrawManager.Fonts[DrawManagerImpl.FontName.TooltipText], width, 6, 5
                        )
                    };
            if (note != "")
            {
                sections.Add(new TextSection(note, new Color(208, 59, 59),
                            Manager.DrawManager.Fonts[DrawManagerImpl.FontName.TooltipText], width, 6, 5
                ));
            }
            currentTooltip =  generator.generateTooltip(name, sections);

            currentTooltip.OverflowOffset = overflowOffset;
            currentTooltip.show(position);
            
        }

        /// <summary>
        /// Wave modifiers reuse the skill tooltip with isWaveModifier set and a rank of -1.
        /// </summary>
        public void showWaveModifierTooltip(Skill skill, Vector2 position)
        {
            this.showSkillTooltip(skill, position, false, -1, true, "");
        }

        public void showWaveModifierTooltip(Skill skill, Vector2 position, string note)
        {
            this.showSkillTooltip(skill, position, false, -1, true, note);
        }

        public void showSkillTooltip(Skill skill, Vector2 position)
        {
            this.showSkillTooltip(skill, position, false, -1, false, "");
        }

        public void showSkillTooltip(Skill skill, Vector2 position, bool overwriteTooltip, int highlightedRank, bool isWaveModifier)
        {
           this.showSkillTooltip(skill, position, overwriteTooltip, highlightedRank, isWaveModifier, "");
        }

        public void showSkillTooltip(Skill skill, Vector2 position, bool overwriteTooltip, int highlightedRank, bool isWaveModifier, string note)
        {
            if (overwriteTooltip)
            {
                // Dropping the current tooltip makes tooltipDisplayable succeed, so the skill text
                // is rebuilt even when the same skill is already shown.
                currentTooltip = null;
            }

            prepareTooltip(skill.Id.ToString(), position);
            if (tooltipDisplayable(skill.Id.ToString()))
            {
                Manager.SoundManager.play(SoundManagerImpl.SoundNames.MouseHover);
                List<TextSection> sections = generator.generateTooltipTextForSkill(skill,highlightedRank, isWaveModifier);
                // The note is placed below the skill text at width 300.
                if (note.Length > 0)
                {
                    sections.Add(new TextSection(note, new Color(210, 177, 165),
                    Manager.DrawManager.Fonts[DrawManagerImpl.FontName.TooltipText], 300));
                }
                // Skill tooltips appear at the position the caller passes, not at the cursor.
                currentTooltip = new Tooltip(skill.Id.ToString(), sections, new VisualFill3x3(new Visual.BasicProperties(DrawManagerImpl.TextureName.Interface, DrawManagerImpl.Layer.Interface_Tooltip_1),
                    new Visual.EffectProperties(Color.White),
                    new VisualFill3x3.FillProperties(new Vector2(121.0f, 377.0f), new Point(16, 16), Color.Black, 1f)),
                    new Vector2(100, 100), /* initial offset sizes */
                    new Point(15, 12), (int)DrawManagerImpl.Layer.Interface_Tooltip_0, new Vector2(25, -5));
                currentTooltip.show(position);
            }
        }        

           
        public void showAccumulatedInfoKnightsTooltip()
        {
            Vector2 position = showTooltipOnCursor();
            
            string name = "accumulated_knights";
            prepareTooltip(name, position);
            if (tooltipDisplayable(name))
            {
                currentTooltip = generator.generateTooltip(name, generator.generateTooltipTextForAccumulateKnightsdInfo());
                currentTooltip.show(position);
            }
        }

        public void showAccumulatedInfoTooltip(int roomId) {

            Vector2 position = showTooltipOnCursor();
            
            // Each room has its own name, so hovering another room's tree rebuilds the list. The
            // same room keeps the text it was first built with until requests stop for an update.
            string name = "skilltree_" + roomId;
            prepareTooltip(name, position);
            if (tooltipDisplayable(name))
            {
                currentTooltip = generator.generateTooltip(name, generator.generateTooltipTextForAccumulatedInfo(roomId));
                currentTooltip.show(position);
            }
        }

        public void showPropertyExplanations()
        {
            Vector2 position = showTooltipOnCursor();

            string name = "statexpl";
            prepareTooltip(name, position);
            if (tooltipDisplayable(name))
            {
                // Passes the generator's prebuilt list itself rather than a copy.
                currentTooltip = generator.generateTooltip(name, generator.PropertyExplanationSections);
                currentTooltip.show(position);
            }
        }

        public void showSingleAccumulatedInfoTooltip(Agent unit)
        {
            Vector2 position = showTooltipOnCursor() ;

            
            // The name includes the unit id. The contents are refreshed only through
            // updateSingleAccumulatedInfoTooltip.
            string name = "accumulatedinfo_" + unit.Id;
            prepareTooltip(name, position);
            if (tooltipDisplayable(name))
            {
                currentTooltip = generator.generateTooltip(name, generator.generateTooltipTextForSingleAccumulatedInfo(unit));
                currentTooltip.show(position);
            }
        }

        public void showEffectTooltip(EffectInstance effect)
        {
            Vector2 position = showTooltipOnCursor();

            // Combining the effect name and id gives separate tooltips to separate instances of
            // the same effect.
            string name = "effect_" + effect.Name + "_" + effect.Id;
            prepareTooltip(name, position);
            if (tooltipDisplayable(name))
            {
                currentTooltip = new Tooltip(name, generator.generateTooltipTextForEffect(effect), new VisualFill3x3(new Visual.BasicProperties(DrawManagerImpl.TextureName.Interface, DrawManagerImpl.Layer.Interface_Tooltip_1),
                new Visual.EffectProperties(Color.White),
                new VisualFill3x3.FillProperties(new Vector2(121.0f, 377.0f), new Point(16, 16), Color.Black, 1f)),
                new Vector2(100, 100), /* initial offset sizes */
                new Point(15, 12), (int)DrawManagerImpl.Layer.Interface_Tooltip_0, new Vector2(25, -5));
                currentTooltip.show(position);
            }
        }

        public void updateSingleAccumulatedInfoTooltip(Agent unit)
        {
            // Rebuilds only when this unit's tooltip is the one shown. Clearing currentTooltip
            // first lets tooltipDisplayable pass, and the new tooltip is placed at the cursor.
            if (currentTooltip != null && currentTooltip.Name == "accumulatedinfo_" + unit.Id)
            {
                currentTooltip = null;
                showSingleAccumulatedInfoTooltip(unit);
            }

        }

        public void updateEffectTooltip(EffectInstance effect)
        {
            if (currentTooltip != null)
            {
                // Same rebuild pattern for effects, so the remaining-seconds line counts down
                // while the tooltip is shown.
                if (currentTooltip.Name == "effect_" + effect.Name + "_" + effect.Id)
                {
                    currentTooltip = null;
                    showEffectTooltip(effect);
                }
            }

        }
    }
}
