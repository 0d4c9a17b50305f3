/*
 * Puts a payoff effect behind a trigger: each rank becomes a TriggerEffect that, when Trigger
 * fires, applies a PayoffEffect built by a temporary PayoffEffectTemplate. That PayoffEffect in
 * turn holds an effect generated from PayoffEffectTemplate and fires it on PayoffTrigger, so three
 * template levels share one set of generation points. The two constructors differ in whether a
 * hold-time Bounds is given and whether PayoffTarget is set.
 */
using TheLootCastle.lib.managers.game.skillsystem.effects;

namespace TheLootCastle.lib.managers.game.skillsystem.effecttemplates
{
    public class PayoffTriggerEffectTemplate : EffectTemplate
    {
        public EffectTemplate PayoffEffectTemplate;
        public TheLootCastle.lib.managers.game.skillsystem.effects.TriggerEffect.Trigger Trigger;
        public TheLootCastle.lib.managers.game.skillsystem.effects.TriggerEffect.Trigger PayoffTrigger;
        public EffectInstance.ApplyOnSelf PayoffTarget;
        public string TriggerDescription;

        protected PayoffTriggerEffectTemplate() : base()
        {
        }

        public PayoffTriggerEffectTemplate(string name, string description, int iconId, EffectInstance.VisibleInEffectBar visibleInEffectBar, EffectTemplate payoffEffectTemplate, TheLootCastle.lib.managers.game.skillsystem.effects.TriggerEffect.Trigger payoffTrigger, TheLootCastle.lib.managers.game.skillsystem.effects.TriggerEffect.Trigger trigger, EffectInstance.ApplyOnSelf payoffTarget, string triggerDescription)
            : base(name, description, iconId, (EffectTemplateBounds)null, visibleInEffectBar)
        {
            this.PayoffEffectTemplate = payoffEffectTemplate;
            PayoffTrigger = payoffTrigger;
            Trigger = trigger;
            PayoffTarget = payoffTarget;
            TriggerDescription = triggerDescription;
        }

        public PayoffTriggerEffectTemplate(string name, string description, int iconId, EffectInstance.VisibleInEffectBar visibleInEffectBar, EffectTemplate payoffEffectTemplate, TheLootCastle.lib.managers.game.skillsystem.effects.TriggerEffect.Trigger payoffTrigger, EffectTemplateBounds bounds, TheLootCastle.lib.managers.game.skillsystem.effects.TriggerEffect.Trigger trigger, string triggerDescription)
            : base(name, description, iconId, bounds, visibleInEffectBar)
        {
            this.PayoffEffectTemplate = payoffEffectTemplate;
            PayoffTrigger = payoffTrigger;
            Bounds = bounds;
            Trigger = trigger;
            TriggerDescription = triggerDescription;
        }

        protected override EffectInstance[] doGenerate(int generationPoints, int sharedId)
        {
            EffectInstance[] array = new EffectInstance[Skill.RankCount];
            // The inner payoff stays visible in the effect bar, unlike the damage and bonus inner
            // effects.
            effecttemplates.PayoffEffectTemplate payoffEffectTemplate = new effecttemplates.PayoffEffectTemplate("Payoff", this.Description, base.IconId, EffectInstance.VisibleInEffectBar.Visible, this.Bounds, this.PayoffEffectTemplate, PayoffTrigger, TriggerDescription);
            EffectInstance[] array2 = payoffEffectTemplate.generate(generationPoints);
            // Loops Skill.RankCount times; with null Bounds the payoff template yields exactly
            // five instances.
            for (int i = 1; i <= array.Length; i++)
            {
                // The wrapper takes the payoff's EffectDescription and applies it to PayoffTarget.
                array[i - 1] = new TheLootCastle.lib.managers.game.skillsystem.effects.TriggerEffect(new EffectInstance.InfoDescriptor(sharedId, this.Name, base.IconId, array2[i - 1].EffectDescription, this.Description, this.VisibleInEffectBar), new EffectInstance.SpecialInfoDescriptor(EffectInstance.UniqueEffect.NotUnique), this.Trigger, array2[i - 1], this.PayoffTarget);
            }
            return array;
        }
    }
}
