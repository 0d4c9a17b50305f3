/*
 * Generates the property-changing effects a skill template describes. The bounds are interpolated
 * into one value per rank, and each value becomes a PropertyModifierEffect on the same property
 * with a short and a long description text. All instances from one call share sharedId, and
 * IsPercentage decides how the value is formatted and is passed on to each effect.
 */
using System;
using TheLootCastle.lib.agent.map;
using LORDELOR.managers.gui.textbox;
using LORDELOR.common;
using TheLootCastle.lib.managers.game.skillsystem.effects;

namespace TheLootCastle.lib.managers.game.skillsystem.effecttemplates
{
    /// <summary>
    /// PropertyModifierEffectTemplates are used to generate PropertyModifierEffects for SkillTemplates of skills.
    /// </summary>
	public class PropertyModifierEffectTemplate : EffectTemplate
	{
        public Property.PropertyName AffectedProperty;
        public EffectInstance.Percentage IsPercentage; // is the modifier value used in percent?

        protected PropertyModifierEffectTemplate() 
        { }

        public PropertyModifierEffectTemplate(string name, string description, int iconId, EffectInstance.VisibleInEffectBar visibleInEffectBar, Property.PropertyName property, EffectTemplateBounds bounds, EffectInstance.Percentage isPercentage) 
            : base(name, description, iconId, bounds, visibleInEffectBar)
        {
            this.AffectedProperty = property;
            this.IsPercentage = isPercentage;
        }

        public PropertyModifierEffectTemplate(string name, string description, int iconId, EffectInstance.VisibleInEffectBar visibleInEffectBar, Property.PropertyName property, EffectTemplateBounds bounds, EffectInstance.Percentage isPercentage, int particleEmitterId, LORDELOR.managers.draw.particle.EmitterType particleEmitterType)
            : base(name, description, iconId, bounds, visibleInEffectBar, particleEmitterId, particleEmitterType)
        {
            this.AffectedProperty = property;
            this.IsPercentage = isPercentage;
        }

        protected override EffectInstance[] doGenerate(int generationPoints, int sharedId)
        {
            // generationPoints only feeds the interpolation; the length of the returned array sets
            // how many instances exist.
            float[] values = Bounds.interpolateRanks(generationPoints);
            EffectInstance[] results = new EffectInstance[values.Length]; // one effect instance per interpolated rank value

            for (int i = 1; i <= values.Length; i++)
            {
                string formattedValue = "";

                if (IsPercentage == EffectInstance.Percentage.Percentage)
                {
                    formattedValue = colorValue(Util.formatPercentage(true, values[i - 1], 1));
                }
                else
                {
                    // Only positive absolute values get a colored plus sign in front.
                    formattedValue = (values[i - 1] > 0 ? colorValue("+") : "") + Property.formatDetailed(AffectedProperty, values[i - 1]);
                }

                // The short text is the formatted value plus the lower-cased property name; the
                // long text reads "<Property> increased by <value>" only for values above 0, so 0
                // and below read "decreased".
                results[i - 1] = new PropertyModifierEffect(
                    new EffectInstance.InfoDescriptor(sharedId, Name, IconId, formattedValue + " " + Property.translate(AffectedProperty).ToLower(), Property.translate(AffectedProperty) + " " + (values[i - 1] > 0 ? "increased": "decreased") + " by " + formattedValue,  VisibleInEffectBar),
                    new EffectInstance.SpecialInfoDescriptor(EffectInstance.UniqueEffect.NotUnique),
                    getParticleDescriptor(),
                    AffectedProperty, 
                    values[i - 1], 
                    IsPercentage);
            }

            return results;
        }
    }
}
