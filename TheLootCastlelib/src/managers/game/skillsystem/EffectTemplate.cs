/*
 * Defines serializable effect templates that turn a definition into runtime EffectInstance
 * objects. Every constructor routes through init. Constructors without emitter arguments store
 * emitter id 0 and a null emitter type, which getParticleDescriptor treats as having no particles.
 * Callers use generate, which takes a new id from a counter shared by all templates and hands it
 * to the virtual doGenerate. Subclasses override doGenerate to build one instance per rank, while
 * the base version builds a single plain instance; formatValue and colorValue are text helpers for
 * building descriptions.
 */
using LORDELOR.managers.draw.particle;
using System;
using System.Xml.Serialization;
using TheLootCastle.lib.managers.game.skillsystem.effecttemplates;

namespace TheLootCastle.lib.managers.game.skillsystem {
    /// <summary>
    /// XmlInclude registers each derived template with XmlSerializer, so fields typed as
    /// EffectTemplate can be written and read back as the concrete subclass; a new subclass needs
    /// its own entry here.
    /// </summary>
    [XmlInclude(typeof(PoisonedTriggerEffectTemplate))]
    [XmlInclude(typeof(PlayerBonusEffectTemplate))]
    [XmlInclude(typeof(PlayerBonusTriggerEffectTemplate))]
    [XmlInclude(typeof(BoostPropertyModifierEffectTemplate))]
    [XmlInclude(typeof(PayoffTriggerEffectTemplate))]
    [XmlInclude(typeof(PropertyModifierEffectTemplate))]
    [XmlInclude(typeof(SkillTreeBonusEffectTemplate))]
    [XmlInclude(typeof(PoisonedEffectTemplate))]
    [XmlInclude(typeof(BoostPropertyTriggerEffectTemplate))]
    [XmlInclude(typeof(DamageEffectTemplate))]
    [XmlInclude(typeof(DamageTriggerEffectTemplate))]
    [XmlInclude(typeof(PayoffEffectTemplate))]
    public class EffectTemplate {
        public string Name;
        public string Description;
        public int IconId;
        public EffectInstance.VisibleInEffectBar VisibleInEffectBar;
        public EffectInstance.UniqueEffect IsUnique;
        public EffectTemplateBounds Bounds;
        public bool IsRoomRelated;
        [XmlIgnore]
        private static int sharedIdCounter = 0;
        public int ParticleEmitterId;
        public EmitterType ParticleEmitterType;

        /// <summary>
        /// Leaves every field at its default: Bounds and ParticleEmitterType null, IsRoomRelated
        /// false, ParticleEmitterId 0.
        /// </summary>
        protected EffectTemplate() {
        }

        public EffectTemplate(string name, string description, int iconId) {
            // Without emitter arguments the constructors pass id 0 and a null type, so
            // getParticleDescriptor returns null for such templates.
            init(name, description, iconId, new EffectTemplateBounds(0), EffectInstance.VisibleInEffectBar.Visible, EffectInstance.UniqueEffect.NotUnique, 0, null);
        }

        public EffectTemplate(string name, string description, int iconId, EffectTemplateBounds bounds) {
            init(name, description, iconId, bounds, EffectInstance.VisibleInEffectBar.Visible, EffectInstance.UniqueEffect.NotUnique, 0, null);
        }

        public EffectTemplate(string name, string description, int iconId, EffectTemplateBounds bounds,
            int particleEmitterId, EmitterType particleEmitterType) {
            init(name, description, iconId, bounds, EffectInstance.VisibleInEffectBar.Visible, EffectInstance.UniqueEffect.NotUnique, particleEmitterId, particleEmitterType);
        }

        public EffectTemplate(string name, string description, int iconId, EffectInstance.VisibleInEffectBar visibleInEffectBar) {
            init(name, description, iconId, new EffectTemplateBounds(0), visibleInEffectBar, EffectInstance.UniqueEffect.NotUnique, 0, null);
        }

        public EffectTemplate(string name, string description, int iconId, EffectInstance.VisibleInEffectBar visibleInEffectBar,
            int particleEmitterId, EmitterType particleEmitterType) {
            init(name, description, iconId, new EffectTemplateBounds(0), visibleInEffectBar, EffectInstance.UniqueEffect.NotUnique, particleEmitterId, particleEmitterType);
        }

        public EffectTemplate(string name, string description, int iconId, EffectInstance.VisibleInEffectBar visibleInEffectBar, EffectInstance.UniqueEffect isUnique) {
            init(name, description, iconId, new EffectTemplateBounds(0), visibleInEffectBar, isUnique, 0, null);
        }

        public EffectTemplate(string name, string description, int iconId, EffectInstance.VisibleInEffectBar visibleInEffectBar,
            EffectInstance.UniqueEffect isUnique, int particleEmitterId, EmitterType particleEmitterType) {
            init(name, description, iconId, new EffectTemplateBounds(0), visibleInEffectBar, isUnique, particleEmitterId, particleEmitterType);
        }

        public EffectTemplate(string name, string description, int iconId, EffectTemplateBounds bounds, EffectInstance.VisibleInEffectBar visibleInEffectBar) {
            init(name, description, iconId, bounds, visibleInEffectBar, EffectInstance.UniqueEffect.NotUnique, 0, null);
        }

        public EffectTemplate(string name, string description, int iconId, EffectTemplateBounds bounds, EffectInstance.VisibleInEffectBar visibleInEffectBar,
            int particleEmitterId, EmitterType particleEmitterType) {
            init(name, description, iconId, bounds, visibleInEffectBar, EffectInstance.UniqueEffect.NotUnique, particleEmitterId, particleEmitterType);
        }

        /// <summary>
        /// IsRoomRelated is always reset to false here; no constructor takes it, so it can only be
        /// changed afterwards through the public field.
        /// </summary>
        private void init(string name, string description, int iconId, EffectTemplateBounds bounds, EffectInstance.VisibleInEffectBar visibleInEffectBar, 
            EffectInstance.UniqueEffect isUnique, int particleEmitterId, EmitterType particleEmitterType) {
            this.Name = name;
            this.Description = description;
            this.IconId = iconId;
            this.Bounds = bounds;
            this.VisibleInEffectBar = visibleInEffectBar;
            this.IsUnique = isUnique;
            this.IsRoomRelated = false;
            this.ParticleEmitterId = particleEmitterId;
            this.ParticleEmitterType = particleEmitterType;
        }

        public EffectInstance.ParticleDescriptor getParticleDescriptor() {
            // Both checks are needed: the non-emitter constructors store id 0, which passes the
            // first test, so the null type is what marks a template without particles.
            if (ParticleEmitterId >= 0 && ParticleEmitterType != null) {
                EffectInstance.ParticleDescriptor ret = new EffectInstance.ParticleDescriptor(ParticleEmitterId, ParticleEmitterType);
                return ret;
            }
            return null;
        }

        public EffectInstance[] generate(int generationPoints) {
            sharedIdCounter++;
            return doGenerate(generationPoints, sharedIdCounter);
        }

        /// <summary>
        /// The base version ignores generationPoints and returns one instance tagged with the
        /// runtime type name; the fourth descriptor argument, which subclasses fill with per-rank
        /// amount text, is left empty here.
        /// </summary>
        protected virtual EffectInstance[] doGenerate(int generationPoints, int sharedId) {
            EffectInstance[] ret = new[] { new EffectInstance(GetType().ToString(), new EffectInstance.InfoDescriptor(sharedId, Name, IconId, "", Description, VisibleInEffectBar), new EffectInstance.SpecialInfoDescriptor(IsUnique)) };
            return ret;
        }

        /// <summary>
        /// Rounds to the nearest integer with Math.Round's default banker's rounding and invariant
        /// digits, adding a plus sign only when asked and the value is positive: (true, 2.6) gives
        /// +3, (true, 2.5) gives +2, (true, 0.4) gives +0, (true, -1.4) gives -1.
        /// </summary>
        protected static string formatValue(bool leadingPlus, float value) {
            return ((leadingPlus && (value > 0)) ? ("+") : ("")) + ((int)Math.Round(value)).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Wraps text in a color markup tag with an RGB triple and a [/] closer;
        /// BoostPropertyModifierEffectTemplate uses it to highlight amounts and durations in
        /// descriptions.
        /// </summary>
        public static string colorValue(string value) {
            return "[color=201,144,102]" + value + "[/]";
        }
    }
}
