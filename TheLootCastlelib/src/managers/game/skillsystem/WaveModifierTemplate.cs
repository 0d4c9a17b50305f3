/*
 * Builds skill templates for wave modifiers: the id is fixed at -1, the slot room at 0 and all
 * five target rooms are enabled, leaving the rest to the caller.
 */
using System;
using TheLootCastle.lib.managers.game.skillsystem;

namespace TheLootCastle.lib.managers.game.skillsystem
{
    /// <summary>
    /// WaveModifierTemplates are used for WaveModifier generation.
    /// </summary>
	public class WaveModifierTemplate : SkillTemplate
	{
        public WaveModifierTemplate(string name, int iconId, string atmoText, string description, int dropTokens, Skill.Rarity minRarity, EffectTemplate[] effectTemplates)
            : base (-1, name, iconId, atmoText, description, 0, new Boolean[] {true, true, true, true, true}, dropTokens, minRarity, effectTemplates) { 
        }
    }
}
