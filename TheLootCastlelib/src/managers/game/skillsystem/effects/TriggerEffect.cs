/*
 * Wraps a list of effects behind a condition: on each update the holder's trigger is evaluated,
 * and when it holds, a fresh clone of every wrapped effect is applied to the holder or to its
 * current target, with the holder recorded as origin. The nested Trigger classes form a condition
 * tree that XmlSerializer can store. AndTrigger and OrTrigger combine two subtrees, the
 * OperatorTrigger subclasses compare unit events or unit properties against a reference value, and
 * ChanceTrigger fires at random. Affected-room arrays are passed from the effect to its trigger
 * through notifyAffectedRooms.
 */
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using System.Xml.Serialization;
using TheLootCastle.lib.agent.map;

namespace TheLootCastle.lib.managers.game.skillsystem.effects {
    public class TriggerEffect : EffectInstance {
        /// <summary>
        /// doClone passes this same object to the new instance instead of copying it, so every
        /// clone evaluates one shared Trigger.
        /// </summary>
        private Trigger trigger;
        /// <summary>
        /// Prototypes only: they are never applied directly; doUpdate clones them each time the
        /// trigger fires.
        /// </summary>
        private List<EffectInstance> triggeredEffects;
        private ApplyOnSelf applyOnSelf;

        public TriggerEffect(InfoDescriptor infoDescriptor, SpecialInfoDescriptor specialInfoDescriptor, Trigger trigger,
            List<EffectInstance> triggeredEffects, ApplyOnSelf applyOnSelf) : base(typeof(TriggerEffect).ToString(), infoDescriptor, specialInfoDescriptor) {
            init(trigger, triggeredEffects, applyOnSelf);
        }

        public TriggerEffect(InfoDescriptor infoDescriptor, SpecialInfoDescriptor specialInfoDescriptor, Trigger trigger,
            EffectInstance triggeredEffect, ApplyOnSelf applyOnSelf) : base(typeof(TriggerEffect).ToString(), infoDescriptor, specialInfoDescriptor) {
            init(trigger, new List<EffectInstance>() { triggeredEffect }, applyOnSelf);
        }

        public TriggerEffect(InfoDescriptor infoDescriptor, SpecialInfoDescriptor specialInfoDescriptor, 
            ParticleDescriptor particleDescriptor, Trigger trigger, EffectInstance triggeredEffect, ApplyOnSelf applyOnSelf)
            : base(typeof(TriggerEffect).ToString(), infoDescriptor, specialInfoDescriptor, particleDescriptor) {
                init(trigger, new List<EffectInstance>() { triggeredEffect }, applyOnSelf);
        }

        private void init(Trigger trigger, List<EffectInstance> triggeredEffects, ApplyOnSelf applyOnSelf) {
            this.trigger = trigger;
            this.triggeredEffects = triggeredEffects;
            this.applyOnSelf = applyOnSelf;
        }

        protected override void doUpdate(GameTime gameTime) {
            base.doUpdate(gameTime);

            // Runs on every update, so a trigger that stays true applies new clones on each
            // update, not once. In Target mode nothing happens while the holder has no target, and
            // the target is re-read each time, so effects go to whoever the holder targets at that
            // moment.
            if (trigger.isTrue(_holderLogical)) {
                if (applyOnSelf == ApplyOnSelf.Self || (applyOnSelf == ApplyOnSelf.Target && _holderLogical.Target != null)) {
                    foreach (EffectInstance effect in triggeredEffects) {
                        LogicalUnit affectedUnit = null;
                        // The outer condition admits only Self or Target, so the else branch
                        // always has a non-null Target.
                        if (applyOnSelf == ApplyOnSelf.Self) {
                            affectedUnit = _holderLogical;
                        }
                        else {
                            affectedUnit = (LogicalUnit)_holderLogical.Target.LogicalPart;
                        }

                        // Each firing applies its own clone, so applied instances share no state
                        // with the stored prototype or with each other; Origin is set before
                        // applyEffect, so the clone already carries the holder when it is applied.
                        EffectInstance clone = effect.clone();
                        clone.Origin = Holder;
                        affectedUnit.applyEffect(clone, gameTime);
                    }
                }
            }
        }

        /// <summary>
        /// Deep-copies the wrapped effects but hands the same trigger to the new instance, so state
        /// stored in the trigger, such as a MultiUnitEventTrigger's AffectedRooms, is shared across
        /// clones.
        /// </summary>
        public override EffectInstance doClone() {
            List<EffectInstance> effects = new List<EffectInstance>();
            foreach (EffectInstance effect in triggeredEffects) {
                effects.Add(effect.clone());
            }
            return new TriggerEffect(_infoDescriptor, _specialInfoDescriptor, trigger, effects, applyOnSelf);
        }

        public override void notifyAffectedRooms(bool[] affectedRooms) {
            base.notifyAffectedRooms(affectedRooms);
            // Among the triggers here only MultiUnitEventTrigger overrides this; the base Trigger
            // ignores the call.
            trigger.notifyAffectedRooms(affectedRooms);
        }

        [XmlInclude(typeof(OperatorTrigger))]
        [XmlInclude(typeof(AndTrigger))]
        [XmlInclude(typeof(OrTrigger))]
        [XmlInclude(typeof(ChanceTrigger))]
        public class Trigger {
            protected Trigger() {
            }

            public virtual bool isTrue(LogicalUnit unit) {
                return true;
            }

            public virtual void notifyAffectedRooms(bool[] affectedRooms) {
            }
        }

        public class AndTrigger : Trigger {
            public Trigger A;
            public Trigger B;
            
            protected AndTrigger() {
            }

            public AndTrigger(Trigger a, Trigger b) {
                A = a;
                B = b;
            }

            /// <summary>
            /// Uses &amp;&amp;, so B is evaluated only when A is true; with a ChanceTrigger as B,
            /// no random number is drawn on updates where A fails.
            /// </summary>
            public override bool isTrue(LogicalUnit unit) {
                return A.isTrue(unit) && B.isTrue(unit);
            }
        }

        public class OrTrigger : Trigger {
            public Trigger A;
            public Trigger B;
            
            protected OrTrigger() {
            }

            public OrTrigger(Trigger a, Trigger b) {
                A = a;
                B = b;
            }

            /// <summary>
            /// Uses ||, so B is evaluated only when A is false; once A holds, B is skipped.
            /// </summary>
            public override bool isTrue(LogicalUnit unit) {
                return A.isTrue(unit) || B.isTrue(unit);
            }
        }

        [XmlInclude(typeof(UnitPropertyTrigger))]
        [XmlInclude(typeof(UnitEventTrigger))]
        [XmlInclude(typeof(MultiUnitEventTrigger))]
        public class OperatorTrigger : Trigger {
            public enum Operator {
                IsLess, IsLessOrEqual, IsEqual, IsGreaterOrEqual, IsGreater
            };
            public Operator Op;
            public float Reference;
            public bool UsesOperator;

            /// <summary>
            /// Subclass constructors that take no operator chain here, leaving UsesOperator false,
            /// so UnitEventTrigger and MultiUnitEventTrigger then match on the event name alone.
            /// </summary>
            protected OperatorTrigger() {
                UsesOperator = false;
            }

            protected OperatorTrigger(Operator op, float reference) {
                UsesOperator = true;
                Op = op;
                Reference = reference;
            }
        }

        public class UnitEventTrigger : OperatorTrigger {
            public UnitEvent.EventName EventName;

            protected UnitEventTrigger() {
            }

            public UnitEventTrigger(UnitEvent.EventName unitEvent) {
                EventName = unitEvent;
            }

            public UnitEventTrigger(UnitEvent.EventName unitEvent, Operator op, float reference)
                : base(op, reference) {
                 EventName = unitEvent;
            }

            /// <summary>
            /// Scans the holder's cached events and returns true on the first one with the matching
            /// name whose Data passes the comparison, or on any matching name when UsesOperator is
            /// false; an empty cache gives false. IsEqual compares floats exactly.
            /// </summary>
            public override bool isTrue(LogicalUnit unit) {
                foreach (UnitEvent ue in unit.CachedUnitEvents) {
                    if (ue.Name == EventName) {
                        if (!UsesOperator || (UsesOperator && ((Op == Operator.IsLess && ue.Data < Reference)
                                || (Op == Operator.IsLessOrEqual && ue.Data <= Reference)
                                || (Op == Operator.IsEqual && ue.Data == Reference)
                                || (Op == Operator.IsGreaterOrEqual && ue.Data >= Reference)
                                || (Op == Operator.IsGreater && ue.Data > Reference)))) {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        public class MultiUnitEventTrigger : OperatorTrigger {
            public enum Target {
                Skeletons, Knights, Both
            }
            public Target TargetUnit;
            public bool[] AffectedRooms;
            public UnitEvent.EventName EventName;

            protected MultiUnitEventTrigger() {
            }

            public MultiUnitEventTrigger(UnitEvent.EventName unitEvent, Target target) {
                EventName = unitEvent;
                TargetUnit = target;
            }

            public MultiUnitEventTrigger(UnitEvent.EventName unitEvent, Target target, Operator op, float reference)
                : base(op, reference) {
                EventName = unitEvent;
                TargetUnit = target;
            }

            /// <summary>
            /// Stores the array reference passed in, so later changes to that array are visible
            /// through AffectedRooms.
            /// </summary>
            public override void notifyAffectedRooms(bool[] affectedRooms) {
                base.notifyAffectedRooms(affectedRooms);
                AffectedRooms = affectedRooms;
            }

            /// <summary>
            /// Ignores the unit argument: it scans the cached events of every unit on the map,
            /// filtered by TargetUnit, so the effect fires when any skeleton, any knight, or any
            /// unit at all for Both has a matching event. The scan stops at the first match.
            /// </summary>
            public override bool isTrue(LogicalUnit unit) {
                foreach (LORDELOR.agent.Agent agent in Manager.MapManager.Units) {
                    foreach (UnitEvent ue in ((LogicalUnit)agent.LogicalPart).CachedUnitEvents) {
                        if ((TargetUnit == Target.Both)
                                || (TargetUnit == Target.Skeletons && ((LogicalUnit)agent.LogicalPart).UnitType == LogicalUnit.BasicUnitType.Skeleton)
                                || (TargetUnit == Target.Knights && ((LogicalUnit)agent.LogicalPart).UnitType == LogicalUnit.BasicUnitType.Knight)) {

                            if (ue.Name == EventName) {
                                if (!UsesOperator || (UsesOperator && ((Op == Operator.IsLess && ue.Data < Reference)
                                        || (Op == Operator.IsLessOrEqual && ue.Data <= Reference)
                                        || (Op == Operator.IsEqual && ue.Data == Reference)
                                        || (Op == Operator.IsGreaterOrEqual && ue.Data >= Reference)
                                        || (Op == Operator.IsGreater && ue.Data > Reference)))) {
                                    return true;
                                }
                            }
                        }
                    }
                }
                return false;
            }
        }

        public class UnitPropertyTrigger : OperatorTrigger {
            public Property.PropertyName PropertyName;
            public bool UseCurrent;
            public bool IsPercentage;

            protected UnitPropertyTrigger() {
            }

            public UnitPropertyTrigger(Property.PropertyName property, Operator op, float reference)
                : base(op, reference) {
                init(property, false, false);
            }

            public UnitPropertyTrigger(Property.PropertyName property, Operator op, float reference, bool useCurrent, bool isPercentage)
                : base(op, reference) {
                init(property, useCurrent, isPercentage);
            }

            private void init(Property.PropertyName property, bool useCurrent, bool isPercentage) {
                PropertyName = property;
                UseCurrent = useCurrent;
                IsPercentage = isPercentage;
            }

            /// <summary>
            /// Unlike the event triggers, this always applies Op and ignores UsesOperator; the
            /// three-argument constructor sets UseCurrent false, so for Health it compares the
            /// property value rather than current health.
            /// </summary>
            public override bool isTrue(LogicalUnit unit) {
                // UseCurrent only matters for Health: then current Health is compared, or with
                // IsPercentage the fraction Health divided by getPropertyValue(Health), so
                // Reference is a fraction; Health 30 against 120 gives 0.25, which passes IsLess
                // 0.3. For other properties the property value itself is compared and IsPercentage
                // is ignored.
                if (UseCurrent && PropertyName == Property.PropertyName.Health) {
                    float currentValue = unit.Health;
                    float maxValue = unit.getPropertyValue(PropertyName);
                    float refValue = currentValue;
                    if (IsPercentage) {
                        refValue = currentValue / maxValue;
                    }
                    if ((Op == Operator.IsLess && refValue < Reference)
                        || (Op == Operator.IsLessOrEqual && refValue <= Reference)
                        || (Op == Operator.IsEqual && refValue == Reference)
                        || (Op == Operator.IsGreaterOrEqual && refValue >= Reference)
                        || (Op == Operator.IsGreater && refValue > Reference)) {
                        return true;
                    }
                }
                else {
                    float refValue = unit.getPropertyValue(PropertyName);
                    if ((Op == Operator.IsLess && refValue < Reference)
                        || (Op == Operator.IsLessOrEqual && refValue <= Reference)
                        || (Op == Operator.IsEqual && refValue == Reference)
                        || (Op == Operator.IsGreaterOrEqual && refValue >= Reference)
                        || (Op == Operator.IsGreater && refValue > Reference)) {
                        return true;
                    }
                }
                return false;
            }
        }

        public class ChanceTrigger : Trigger {
            public float Chance;
            protected ChanceTrigger() {
            }

            public ChanceTrigger(float chance) {
                Chance = chance;
            }

            /// <summary>
            /// Draws a fresh number on each evaluation, so when TriggerEffect evaluates it every
            /// update the chance is rolled per update, not once per effect.
            /// </summary>
            public override bool isTrue(LogicalUnit unit) {
                return LORDELOR.common.UtilRandom.Generator.NextDouble() <= Chance;
            }
        }
    }
}
