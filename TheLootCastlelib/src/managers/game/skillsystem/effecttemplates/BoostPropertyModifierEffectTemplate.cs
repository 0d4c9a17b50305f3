/*
 * Turns a PropertyModifierEffectTemplate into timed or permanent boosts: for each skill rank it
 * builds a PropertyModifierEffect with that rank's amount and wraps it in a BoostPropertyEffect.
 * Both constructors adopt the modifier's Bounds, so amounts come from the modifier while durations
 * come from the separate durationBounds. The description text, duration and particles are decided
 * per rank in doGenerate.
 */
using System;
using TheLootCastle.lib.agent.map;
using TheLootCastle.lib.managers.game.skillsystem.effects;

namespace TheLootCastle.lib.managers.game.skillsystem.effecttemplates {
    public class BoostPropertyModifierEffectTemplate : EffectTemplate {
        private EffectTemplateBounds durationBounds;
        private PropertyModifierEffectTemplate propertyModifier;

        protected BoostPropertyModifierEffectTemplate() {
        }

        public BoostPropertyModifierEffectTemplate(string name, string description, int iconId, EffectInstance.VisibleInEffectBar visibleInEffectBar,
            EffectInstance.UniqueEffect isUnique, EffectTemplateBounds durationBounds, PropertyModifierEffectTemplate propertyModifier)
            : base(name, description, iconId, visibleInEffectBar, isUnique) {

            this.durationBounds = durationBounds;
            this.propertyModifier = propertyModifier;
            // Replaces the static zero bounds set by the base constructor; propertyModifier must
            // be non-null here.
            this.Bounds = this.propertyModifier.Bounds;
        }

        public BoostPropertyModifierEffectTemplate(string name, string description, int iconId, EffectInstance.VisibleInEffectBar visibleInEffectBar,
            EffectInstance.UniqueEffect isUnique, EffectTemplateBounds durationBounds, PropertyModifierEffectTemplate propertyModifier, EffectInstance.ParticleDescriptor particleDescriptor)
            : base(name, description, iconId, visibleInEffectBar, isUnique, particleDescriptor.ParticleEmitterId, particleDescriptor.ParticleEmitterType) {

            this.durationBounds = durationBounds;
            this.propertyModifier = propertyModifier;
            this.Bounds = this.propertyModifier.Bounds;
        }

        protected override EffectInstance[] doGenerate(int generationPoints, int sharedId) {
            // generationPoints serves as the level for interpolation. With null durationBounds the
            // one-element durations array is never read, because every use is guarded by
            // hasDuration.
            float[] amounts = Bounds.interpolateRanks(generationPoints);
            bool hasDuration = durationBounds != null;
            float[] durations = new float[1];
            if (hasDuration) {
                durations = durationBounds.interpolateRanks(generationPoints);
            }

            EffectInstance[] effects = new EffectInstance[amounts.Length];

            for (int rank = 1; rank <= amounts.Length; rank++) { //creates all options (amount) for buff bonus
                string formattedAmount = "";
                // Amounts are shown as absolute values and the sign goes into the wording, so -15
                // reads as decreased by 15; an amount of exactly 0 also reads as decreased.
                if (propertyModifier.IsPercentage == EffectInstance.Percentage.Percentage) {
                    formattedAmount = colorValue(LORDELOR.common.Util.formatPercentage(true, Math.Abs(amounts[rank - 1]), 1));
                }
                else {
                    formattedAmount = Property.formatDetailed(propertyModifier.AffectedProperty, Math.Abs(amounts[rank - 1]));
                }

                EffectInstance.InfoDescriptor id = new EffectInstance.InfoDescriptor(sharedId, Name, IconId, 
                    formattedAmount + " " + Property.translate(propertyModifier.AffectedProperty).ToLower(),
                    Property.translate(propertyModifier.AffectedProperty) + " " + ((amounts[rank - 1] > 0) ? ("increased") : ("decreased")) + " by " + formattedAmount
                        + ((hasDuration) ? (" for " +
                        colorValue(LORDELOR.common.Util.formatFloat(durations[rank - 1] / 1000, 1)) +
                        " seconds.") : ("."))
                    , VisibleInEffectBar);

                EffectInstance.SpecialInfoDescriptor sid;
                if (hasDuration) {
                    sid = new EffectInstance.SpecialInfoDescriptor(IsUnique, (int)durations[rank - 1]);
                }
                else {
                    sid = new EffectInstance.SpecialInfoDescriptor(IsUnique);
                }

                // This template's own particles take priority; otherwise the modifier's are used,
                // which may also be null.
                EffectInstance.ParticleDescriptor particleDescriptor = getParticleDescriptor();

                if (particleDescriptor == null) {
                    particleDescriptor = propertyModifier.getParticleDescriptor();
                }

                // The same id, sid and particle descriptor go to both the inner modifier and its
                // BoostPropertyEffect wrapper, and every rank shares sharedId.
                PropertyModifierEffect propertyModifierEffect = new PropertyModifierEffect(id, sid, particleDescriptor, propertyModifier.AffectedProperty, amounts[rank - 1], propertyModifier.IsPercentage);
                BoostPropertyEffect bpe = new BoostPropertyEffect(id, sid, particleDescriptor, propertyModifierEffect);

                effects[rank - 1] = bpe;
            }

            return effects;
        }
    }
}
