/*
 * Holds an array of EffectTemplate values in one public field, with no logic of its own.
 */
using SkillEditor;
using TheLootCastle.lib.managers.game.skillsystem;

namespace SkillEditor
{
    public class EffectTemplateWrapper
    {
        public EffectTemplate[] EffectTemplates;
    }
}
