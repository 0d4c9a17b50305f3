/*
 * Builds a PayoffEffect per rank that carries an inner effect generated from PayoffEffectTempl and
 * fired on PayoffTrigger. Bounds are optional. When set, each rank value is a hold time in
 * milliseconds that goes into the special descriptor and is appended to the tooltip in seconds.
 * When null, no hold time is attached and the inner effect's rank text is used alone.
 */
using LORDELOR.common;
using TheLootCastle.lib.managers.game.skillsystem.effects;

namespace TheLootCastle.lib.managers.game.skillsystem.effecttemplates
{
    public class PayoffEffectTemplate : EffectTemplate
    {
        public string TriggerDescription;
        public EffectTemplate PayoffEffectTempl;
        public TheLootCastle.lib.managers.game.skillsystem.effects.TriggerEffect.Trigger PayoffTrigger;

        protected PayoffEffectTemplate() : base()
        {
        }

        public PayoffEffectTemplate(string name, string description, int iconId, EffectInstance.VisibleInEffectBar visibleInEffectBar, EffectTemplateBounds bounds, EffectTemplate payoffEffectTemplate, TheLootCastle.lib.managers.game.skillsystem.effects.TriggerEffect.Trigger payoffTrigger, string triggerDescription)
            : base(name, description, iconId, bounds, visibleInEffectBar)
        {
            this.PayoffEffectTempl = payoffEffectTemplate;
            TriggerDescription = triggerDescription;
            PayoffTrigger = payoffTrigger;
        }

        protected override EffectInstance[] doGenerate(int generationPoints, int sharedId)
        {
            bool flag = this.Bounds != null;
            // Without bounds, the five zero entries only set the loop count; their values are
            // never read.
            float[] array = new float[5];
            if (flag)
            {
                array = this.Bounds.interpolateRanks(generationPoints);
            }
            EffectInstance[] array2 = new EffectInstance[array.Length];
            // Both layers use the same generation points, so inner and outer ranks scale together.
            EffectInstance[] array3 = this.PayoffEffectTempl.generate(generationPoints);
            for (int i = 1; i <= array.Length; i++)
            {
                string text = array3[i - 1].RankDescription;
                EffectInstance.SpecialInfoDescriptor specialDescriptor;
                if (flag)
                {
                    specialDescriptor = new EffectInstance.SpecialInfoDescriptor(EffectInstance.UniqueEffect.NotUnique, (int)array[i - 1]);
                    // Example: 2500 shows as 2.5 seconds with one decimal, while the descriptor
                    // above gets the truncated 2500.
                    text = text + "and holds " + EffectTemplate.colorValue(Util.formatFloat(array[i - 1] / 1000f, 1)) + " seconds";
                }
                else
                {
                    specialDescriptor = new EffectInstance.SpecialInfoDescriptor(EffectInstance.UniqueEffect.NotUnique);
                }
                // The generation points and the zero-based rank index are handed on together with
                // the inner instance of the same rank.
                array2[i - 1] = new TheLootCastle.lib.managers.game.skillsystem.effects.PayoffEffect(new EffectInstance.InfoDescriptor(sharedId, this.Name, base.IconId, this.Description, text, this.VisibleInEffectBar), specialDescriptor, array3[i - 1], generationPoints, i - 1, this.PayoffTrigger);
            }
            return array2;
        }
    }
}
