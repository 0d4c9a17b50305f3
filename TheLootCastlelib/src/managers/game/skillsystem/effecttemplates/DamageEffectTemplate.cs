/*
 * Builds one damage effect per rank from a rarity's generation points, turning each interpolated
 * rank value into a DamageEffect with a colored tooltip line. The sign of a rank value decides the
 * wording: negative values are shown as positive healing, while the effect itself still receives
 * the signed value. The damage type picks one of three phrasings, and TriggerDescription is
 * appended to every line so a wrapping trigger template can reuse the same text.
 */
using LORDELOR.common;
using TheLootCastle.lib.managers.game.skillsystem.effects;

namespace TheLootCastle.lib.managers.game.skillsystem.effecttemplates
{
    public class DamageEffectTemplate : EffectTemplate
    {
        public string TriggerDescription;
        public TheLootCastle.lib.managers.game.skillsystem.effects.DamageEffect.DamageType DamageType;

        protected DamageEffectTemplate() : base()
        {
        }

        public DamageEffectTemplate(string name, string description, int iconId, EffectInstance.VisibleInEffectBar visibleInEffectBar, EffectTemplateBounds bounds, TheLootCastle.lib.managers.game.skillsystem.effects.DamageEffect.DamageType damageType, string triggerDescription)
            : base(name, description, iconId, bounds, visibleInEffectBar)
        {
            this.DamageType = damageType;
            TriggerDescription = triggerDescription;
        }

        protected override EffectInstance[] doGenerate(int generationPoints, int sharedId)
        {
            // One value per rank; the result array follows its length, so the instance count is
            // whatever interpolateRanks returns.
            float[] array = this.Bounds.interpolateRanks(generationPoints);
            EffectInstance[] array2 = new EffectInstance[array.Length];
            for (int i = 1; i <= array.Length; i++)
            {
                float num = array[i - 1];
                string text = "damage";
                // Example: a rank value of -15 becomes 15 with the word heal, while the unflipped
                // -15 is still passed to the DamageEffect below.
                if (num < 0f)
                {
                    num *= -1f;
                    text = "heal";
                }
                string text2 = "";
                if (this.DamageType == TheLootCastle.lib.managers.game.skillsystem.effects.DamageEffect.DamageType.RelativeCurrentHealth)
                {
                    text2 = EffectTemplate.colorValue(Util.formatPercentage(true, num, 0)) + " of the current health as " + text + " " + this.TriggerDescription;
                }
                else
                {
                    if (this.DamageType == TheLootCastle.lib.managers.game.skillsystem.effects.DamageEffect.DamageType.RelativeMaxHealth)
                    {
                        text2 = EffectTemplate.colorValue(Util.formatPercentage(true, num, 0)) + " of the maximal health as " + text + " " + this.TriggerDescription;
                    }
                    else
                    {
                        // Every damage type other than the two relative ones falls through to here
                        // and shows the plain value with no decimals.
                        text2 = EffectTemplate.colorValue(Util.formatFloat(num, 0)) + " " + text + " " + this.TriggerDescription;
                    }
                }
                // The signed rank value is passed here, not the display magnitude.
                array2[i - 1] = new TheLootCastle.lib.managers.game.skillsystem.effects.DamageEffect(new EffectInstance.InfoDescriptor(sharedId, this.Name, base.IconId, this.Description, text2, this.VisibleInEffectBar), new EffectInstance.SpecialInfoDescriptor(EffectInstance.UniqueEffect.NotUnique), array[i - 1], DamageType);
            }
            return array2;
        }
    }
}
