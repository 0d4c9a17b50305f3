/*
 * Wraps damage in a trigger: for each rank it builds a TriggerEffect that, when the configured
 * Trigger fires, applies a generated DamageEffect to Target. The damage itself comes from a
 * temporary DamageEffectTemplate built from DamageBounds, so all numeric scaling and tooltip
 * wording stay in that class. This template only supplies the trigger, the target, and its own
 * name and visibility.
 */
using TheLootCastle.lib.managers.game.skillsystem.effects;

namespace TheLootCastle.lib.managers.game.skillsystem.effecttemplates
{
    public class DamageTriggerEffectTemplate : EffectTemplate
    {
        public EffectTemplateBounds DamageBounds;
        public TheLootCastle.lib.managers.game.skillsystem.effects.DamageEffect.DamageType DamageType;
        public EffectInstance.ApplyOnSelf Target;
        public TheLootCastle.lib.managers.game.skillsystem.effects.TriggerEffect.Trigger Trigger;
        public string TriggerDescription;

        protected DamageTriggerEffectTemplate() : base()
        {
        }

        public DamageTriggerEffectTemplate(string name, string description, int iconId, EffectInstance.VisibleInEffectBar visibleInEffectBar, EffectTemplateBounds damageBounds, TheLootCastle.lib.managers.game.skillsystem.effects.DamageEffect.DamageType damageType, EffectInstance.ApplyOnSelf target, TheLootCastle.lib.managers.game.skillsystem.effects.TriggerEffect.Trigger trigger, string triggerDescription)
            : base(name, description, iconId, visibleInEffectBar)
        {
            this.DamageBounds = damageBounds;
            this.DamageType = damageType;
            this.Target = target;
            this.Trigger = trigger;
            TriggerDescription = triggerDescription;
        }

        protected override EffectInstance[] doGenerate(int generationPoints, int sharedId)
        {
            EffectInstance[] array = new EffectInstance[Skill.RankCount];
            // The inner damage is hidden from the effect bar, so only the trigger wrapper shows
            // there.
            DamageEffectTemplate damageEffectTemplate = new DamageEffectTemplate("Damage", this.Description, base.IconId, EffectInstance.VisibleInEffectBar.NotVisible, this.DamageBounds, DamageType, TriggerDescription);
            EffectInstance[] array2 = damageEffectTemplate.generate(generationPoints);
            // Loops Skill.RankCount times, so the inner template must yield at least that many
            // instances; each wrapper takes the inner damage's EffectDescription.
            for (int i = 1; i <= array.Length; i++)
            {
                array[i - 1] = new TheLootCastle.lib.managers.game.skillsystem.effects.TriggerEffect(new EffectInstance.InfoDescriptor(sharedId, this.Name, base.IconId, array2[i - 1].EffectDescription, this.Description, this.VisibleInEffectBar), new EffectInstance.SpecialInfoDescriptor(EffectInstance.UniqueEffect.NotUnique), this.Trigger, array2[i - 1], this.Target);
            }
            return array;
        }
    }
}
