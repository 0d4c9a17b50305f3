/*
 * A skill used as a wave modifier: it targets all five rooms, takes its rank from ModifierRank and
 * writes its highscore record as underscore-joined fields. The rank is set once in the
 * constructor, so changing the static ModifierRank only affects modifiers created afterwards.
 */
using System;
using TheLootCastle.lib.managers.game.skillsystem;
using LORDELOR.managers.gui.textbox;

namespace TheLootCastle.lib.managers.game.wavemodifiers
{
    /// <summary>
    /// Enemy Wave modifier
    /// </summary>
    public class WaveModifier : Skill
    {
        public static int ModifierRank = 5;

        /// <summary>
        /// Creates a Wavemodifier
        /// </summary>
        /// <param name="skillTemplate">Skill-Template</param>
        /// <param name="level">Skill-Level</param>
        /// <param name="rarity">Skill-Rarity</param>
        /// <param name="skillEffects">Array of Skill-Effect</param>
        public WaveModifier(SkillTemplate skillTemplate, int level, Rarity rarity, SkillEffect[] skillEffects)
            : base(skillTemplate, level, rarity, 0, skillEffects, new Boolean[] { true, true, true, true, true })
        {
            Rank = ModifierRank;
        }

        /// <summary>
        /// Creates an Output-String for Highscore/log-files
        /// </summary>
        /// <param name="sep">Seperator</param>
        /// <returns>Highscoredata-String</returns>
        public override string getHighscoreData(string sep)
        {
            string ret = "";
            string sep2 = "_";

            // Record layout: id, name, description, icon id, atmo text, level, effect count, then
            // each effect's description, each followed by "_"; with no effects the count is
            // written as 0.
            ret += base.Id + sep2;
            ret += base.Name + sep2;
            ret += base.Description + sep2;
            ret += base.IconId + sep2;
            ret += base.AtmoText + sep2;
            ret += base.Level + sep2;
            if (base.Effects.Length > 0)
            {
                ret += base.Effects.Length + sep2;
                foreach (SkillEffect effect in base.Effects)
                {
                    // Uses a literal rank of 5, independent of ModifierRank, and strips text codes
                    // from each description.
                    ret += TextSection.removeCodes(effect.getRankDescription(5)) + sep2;
                }
            }
            else
            {
                ret += "0" + sep2;
            }

            return ret;
        }
    }
}
