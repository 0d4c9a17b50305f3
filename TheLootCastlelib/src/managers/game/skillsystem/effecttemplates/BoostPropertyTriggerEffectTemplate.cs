/*
 * Builds triggered boosts: for each skill rank it produces a TriggerEffect that, when Trigger
 * holds, applies a boost from PropertyModifier to the holder or its target as chosen by BoostSelf.
 * The boosts are generated by a temporary BoostPropertyModifierEffectTemplate, and each one is
 * wrapped with the shared Trigger. Its settings are public fields, which XmlSerializer writes and
 * reads.
 */
using LORDELOR.managers.draw.particle;
using TheLootCastle.lib.agent.map;
using TheLootCastle.lib.managers.game.skillsystem.effects;

namespace TheLootCastle.lib.managers.game.skillsystem.effecttemplates {
    public class BoostPropertyTriggerEffectTemplate : EffectTemplate {
        public EffectInstance.UniqueEffect BoostIsUnique;
        public EffectInstance.ApplyOnSelf BoostSelf;
        public EffectTemplateBounds DurationBounds;
        public PropertyModifierEffectTemplate PropertyModifier;
        public TriggerEffect.Trigger Trigger;

        protected BoostPropertyTriggerEffectTemplate() {
        }

        public BoostPropertyTriggerEffectTemplate(string name, string description, int iconId, EffectInstance.VisibleInEffectBar visibleInEffectBar, 
            EffectInstance.UniqueEffect boostIsUnique, EffectInstance.ApplyOnSelf boostSelf,
            PropertyModifierEffectTemplate propertyModifier, TriggerEffect.Trigger trigger)
            : base(name, description, iconId, visibleInEffectBar) {

            // This overload leaves DurationBounds null, so the generated boosts carry no duration
            // and their text ends without a time.
            this.BoostIsUnique = boostIsUnique;
            this.BoostSelf = boostSelf;
            this.PropertyModifier = propertyModifier;
            this.Trigger = trigger;
        }

        public BoostPropertyTriggerEffectTemplate(string name, string description, int iconId, EffectInstance.VisibleInEffectBar visibleInEffectBar,
            EffectInstance.UniqueEffect boostIsUnique, EffectInstance.ApplyOnSelf boostSelf, 
            EffectTemplateBounds durationBounds, PropertyModifierEffectTemplate propertyModifier, TriggerEffect.Trigger trigger,
            int particleEmitterId, EmitterType particleEmitterType)
            : base(name, description, iconId, visibleInEffectBar, particleEmitterId, particleEmitterType) {

            this.BoostIsUnique = boostIsUnique;
            this.BoostSelf = boostSelf;
            this.DurationBounds = durationBounds;
            this.PropertyModifier = propertyModifier;
            this.Trigger = trigger;
        }

        public BoostPropertyTriggerEffectTemplate(string name, string description, int iconId, EffectInstance.VisibleInEffectBar visibleInEffectBar,
            EffectInstance.UniqueEffect boostIsUnique, EffectInstance.ApplyOnSelf boostSelf, 
            EffectTemplateBounds durationBounds, PropertyModifierEffectTemplate propertyModifier, TriggerEffect.Trigger trigger)
            : base(name, description, iconId, visibleInEffectBar) {

            this.BoostIsUnique = boostIsUnique;
            this.BoostSelf = boostSelf;
            this.DurationBounds = durationBounds;
            this.PropertyModifier = propertyModifier;
            this.Trigger = trigger;
        }

        private void init() {
        }

        protected override EffectInstance[] doGenerate(int generationPoints, int sharedId) {
            EffectInstance[] effects = new EffectInstance[Skill.RankCount];

            EffectInstance[] baseEffects;

            // The inner template gets this template's particles only when it has some, because its
            // descriptor overload dereferences the argument, and its boosts are always made
            // visible in the effect bar. Calling generate on it advances the shared id counter
            // again, so the boosts carry a different shared id from the TriggerEffects built
            // below.
            if (getParticleDescriptor() != null) {
                baseEffects = new BoostPropertyModifierEffectTemplate(this.Name, this.Description, this.IconId,
                    EffectInstance.VisibleInEffectBar.Visible, this.BoostIsUnique, this.DurationBounds, this.PropertyModifier, getParticleDescriptor()).generate(generationPoints);
            }
            else {
                baseEffects = new BoostPropertyModifierEffectTemplate(this.Name, this.Description, this.IconId,
                    EffectInstance.VisibleInEffectBar.Visible, this.BoostIsUnique, this.DurationBounds, this.PropertyModifier).generate(generationPoints);
            }

            // effects and baseEffects both hold one entry per rank, since interpolateRanks returns
            // Skill.RankCount values, so the indexes line up. Each TriggerEffect reuses its
            // boost's effect description, is never unique, takes PropertyModifier's particles, and
            // all ranks share the same Trigger object.
            for (int rank = 1; rank <= effects.Length; rank++) {
                effects[rank - 1] = new TriggerEffect(
                    new EffectInstance.InfoDescriptor(sharedId, Name, this.IconId, baseEffects[rank-1].EffectDescription, Description, VisibleInEffectBar),
                    new EffectInstance.SpecialInfoDescriptor(EffectInstance.UniqueEffect.NotUnique),
                    this.PropertyModifier.getParticleDescriptor(), this.Trigger, baseEffects[rank - 1], this.BoostSelf);
            }

            return effects;
        }
    }
}
