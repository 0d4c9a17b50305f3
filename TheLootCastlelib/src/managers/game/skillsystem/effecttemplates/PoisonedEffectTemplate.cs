/*
 * Builds poison over time in two layers. PoisonedEffectTemplate interpolates damage, tick interval
 * and duration separately from the same generation points and makes one unique PoisonEffect per
 * rank with a fixed name and description. PoisonedTriggerEffectTemplate wraps each of those in a
 * TriggerEffect on its Trigger that always applies to the Target side. It passes its particle
 * emitter settings down so both layers share them.
 */
using LORDELOR.common;
using TheLootCastle.lib.managers.game.skillsystem.effects;

namespace TheLootCastle.lib.managers.game.skillsystem.effecttemplates
{
    /// <summary>
    /// Trigger wrapper for poison; all the numbers come from the inner PoisonedEffectTemplate.
    /// </summary>
    public class PoisonedTriggerEffectTemplate : EffectTemplate
    {
        public EffectTemplateBounds DamageBounds;
        public EffectTemplateBounds TickBounds;
        public EffectTemplateBounds DurationBounds;
        public TheLootCastle.lib.managers.game.skillsystem.effects.TriggerEffect.Trigger Trigger;

        protected PoisonedTriggerEffectTemplate() : base()
        {
        }
        public PoisonedTriggerEffectTemplate(string name, string description, int iconId, EffectTemplateBounds damageBounds, EffectTemplateBounds tickBounds, EffectTemplateBounds durationBounds, TheLootCastle.lib.managers.game.skillsystem.effects.TriggerEffect.Trigger trigger, int particleEmitterId, LORDELOR.managers.draw.particle.EmitterType particleEmitterType)
            : base(name, description, iconId, (EffectTemplateBounds)null, particleEmitterId, particleEmitterType)
        {
            this.DamageBounds = damageBounds;
            this.TickBounds = tickBounds;
            this.DurationBounds = durationBounds;
            this.Trigger = trigger;
        }

        protected override EffectInstance[] doGenerate(int generationPoints, int sharedId)
        {
            EffectInstance[] array = new EffectInstance[Skill.RankCount];
            // A fresh inner template is built on every call from this template's icon and particle
            // settings.
            PoisonedEffectTemplate poisonedEffectTemplate = new PoisonedEffectTemplate(base.IconId, this.DamageBounds, this.TickBounds, this.DurationBounds, ParticleEmitterId, ParticleEmitterType);
            EffectInstance[] array2 = poisonedEffectTemplate.generate(generationPoints);
            for (int i = 1; i <= array.Length; i++)
            {
                // The poison's rank text becomes the wrapper's first description argument.
                array[i - 1] = new TheLootCastle.lib.managers.game.skillsystem.effects.TriggerEffect(new EffectInstance.InfoDescriptor(sharedId, this.Name, base.IconId, array2[i - 1].RankDescription, this.Description, this.VisibleInEffectBar), new EffectInstance.SpecialInfoDescriptor(EffectInstance.UniqueEffect.NotUnique), this.Trigger, array2[i - 1], EffectInstance.ApplyOnSelf.Target);
            }
            return array;
        }
    }

    public class PoisonedEffectTemplate : EffectTemplate
    {
        public EffectTemplateBounds DamageBounds;
        public EffectTemplateBounds TickBounds;
        public EffectTemplateBounds DurationBounds;

        protected PoisonedEffectTemplate() : base()
        {
        }

        public PoisonedEffectTemplate(int iconId, EffectTemplateBounds damageBounds, EffectTemplateBounds tickBounds, EffectTemplateBounds durationBounds, int particleEmitterId, LORDELOR.managers.draw.particle.EmitterType particleEmitterType)
            : base("Poisoned", "Gets damage over time.", iconId, (EffectTemplateBounds)null, particleEmitterId, particleEmitterType)
        {
            this.DamageBounds = damageBounds;
            this.TickBounds = tickBounds;
            this.DurationBounds = durationBounds;
        }

        protected override EffectInstance[] doGenerate(int generationPoints, int sharedId)
        {
            float[] array = this.DamageBounds.interpolateRanks(generationPoints);
            float[] array2 = this.TickBounds.interpolateRanks(generationPoints);
            float[] array3 = this.DurationBounds.interpolateRanks(generationPoints);
            // Sized by Skill.RankCount, so each of the three bounds must yield at least that many
            // values.
            EffectInstance[] array4 = new EffectInstance[Skill.RankCount];
            for (int i = 1; i <= array4.Length; i++)
            {
                // Tick and duration are in milliseconds and shown as whole seconds: damage 8, tick
                // 2000 and duration 10000 read roughly as 8 damage every 2s for 10s.
                string text = EffectTemplate.colorValue(Util.formatFloat(array[i - 1], 0)) + " damage every " + EffectTemplate.colorValue(Util.formatFloat(array2[i - 1] / 1000f, 0)) + "s for " + EffectTemplate.colorValue(Util.formatFloat(array3[i - 1] / 1000f, 0)) + "s";
                // Marked Unique, with the truncated duration as its descriptor value. The tick
                // interval is truncated to an int, the damage stays a float, and the damage type
                // is always Normal.
                array4[i - 1] = new TheLootCastle.lib.managers.game.skillsystem.effects.PoisonEffect(new EffectInstance.InfoDescriptor(sharedId, this.Name, base.IconId, text, "Gets " + text + ".", this.VisibleInEffectBar), new EffectInstance.SpecialInfoDescriptor(EffectInstance.UniqueEffect.Unique, (int)array3[i - 1]), this.getParticleDescriptor(), (int)array2[i - 1], 1f, array[i - 1], TheLootCastle.lib.managers.game.skillsystem.effects.PoisonEffect.DamageType.Normal);
            }
            return array4;
        }
    }
}
