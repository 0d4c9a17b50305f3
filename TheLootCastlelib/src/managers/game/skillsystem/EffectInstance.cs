/*
 * Base class for timed effects on a unit. It holds the display descriptors, the lifecycle flags
 * and an optional particle emitter, and subclass hooks supply the behaviour. A template instance
 * is copied with clone, which calls the subclass doClone, and the copy is then bound to a unit by
 * initialize, which runs doInitialize and wakes the effect. The public update, draw, sleep, wakeUp
 * and kill methods check _active and _elapsed before calling their matching do* hook, so
 * subclasses only see valid transitions, and kill is final. Room and death notifications go
 * straight to their hooks without checking these flags.
 */
using System;
using LORDELOR;
using LORDELOR.agent;
using LORDELOR.common;
using LORDELOR.managers.draw.particle;
using Microsoft.Xna.Framework;
using TheLootCastle.lib.agent.map;

namespace TheLootCastle.lib.managers.game.skillsystem
{
    public class EffectInstance
    {
        /// <summary>
        /// Assigned by initialize. update and wakeUp read its BodilyPart when an emitter exists,
        /// and the cast helpers read its parts, so it must be set before those calls.
        /// </summary>
        public Agent Holder;
        /// <summary>
        /// Never assigned in this class; DamageEffect casts its LogicalPart as the source of the
        /// damage.
        /// </summary>
        public Agent Origin;

        public int Id { get { return _id; } }
        public int SkillTemplateId { get { return _skillTemplateId; } }
        /// <summary>
        /// True only for instances built with a particle descriptor. Check it before reading
        /// ParticleEmitterId or ParticleEmitterType, which dereference the descriptor.
        /// </summary>
        public bool HasParticleDescriptor { get { return (_particleDescriptor != null) ? true : false; } }

        /// <summary>
        /// Shared by all subclasses and starting at -1, so the first instance gets id 0; every
        /// construction, clones included, takes the next value.
        /// </summary>
        private static int _lastInstanceId = -1;
        private int _id;
        private int _skillTemplateId;
        protected InfoDescriptor _infoDescriptor;
        protected SpecialInfoDescriptor _specialInfoDescriptor;
        protected ParticleDescriptor _particleDescriptor;
        protected ParticleEmitter _particleEmitter;

        /// <summary>
        /// _active is true between wakeUp and sleep; _elapsed becomes true in kill and is never
        /// cleared.
        /// </summary>
        protected bool _active;
        protected bool _elapsed;
        protected bool _limitedDuration;
        /// <summary>
        /// Milliseconds left, counted down only while active; meaningful only when _limitedDuration
        /// is true.
        /// </summary>
        protected int _durationLeft;

        public enum VisibleInEffectBar { Visible, NotVisible };
        public enum ApplyOnSelf { Self, Target }
        public enum UniqueEffect { Unique, NotUnique }
        public enum Percentage { Percentage, Static }

        /// <summary>
        /// Clones are handed this same object by reference, so the writes in
        /// registerSkillEffectType are seen by every instance that shares it.
        /// </summary>
        public class InfoDescriptor
        {
            public int SharedId;
            public string Name;
            public string Description;
            public int IconId;

            public string RankDescription;
            public string EffectDescription;

            public VisibleInEffectBar IsVisibleInEffectBar;

            public InfoDescriptor(int sharedId, string name, int iconId, string rankDescription, string effectDescription, VisibleInEffectBar visibleInEffectBar)
            {
                // Description starts empty; registerSkillEffectType fills it from the skill
                // effect.
                init(sharedId, name, iconId, "", rankDescription, effectDescription, visibleInEffectBar);
            }

            private void init(int sharedId, string name, int iconId, string description, string rankDescription, string effectDescription, VisibleInEffectBar visibleInEffectBar)
            {
                Name = name;
                IconId = iconId;
                Description = description;
                SharedId = sharedId;

                RankDescription = rankDescription;
                EffectDescription = effectDescription;

                IsVisibleInEffectBar = visibleInEffectBar;
            }
        }

        public class SpecialInfoDescriptor
        {
            public UniqueEffect IsUnique;
            /// <summary>
            /// Measured in milliseconds, since update subtracts ElapsedGameTime.TotalMilliseconds;
            /// 0 or less means the effect runs until killed.
            /// </summary>
            public int Duration;

            public SpecialInfoDescriptor(UniqueEffect isUnique)
            {
                // A duration of 0 gives an effect with no time limit.
                init(isUnique, 0);
            }

            public SpecialInfoDescriptor(UniqueEffect isUnique, int duration)
            {
                init(isUnique, duration);
            }

            private void init(UniqueEffect isUnique, int duration)
            {
                IsUnique = isUnique;
                Duration = duration;
            }
        }

        public class ParticleDescriptor
        {
            public int ParticleEmitterId;
            public EmitterType ParticleEmitterType;

            public ParticleDescriptor(int particleEmitterId, EmitterType particleEmitterType)
            {
                ParticleEmitterId = particleEmitterId;
                ParticleEmitterType = particleEmitterType;
            }
        }

        public EffectInstance(String typeName, InfoDescriptor infoDescriptor, SpecialInfoDescriptor specialInfoDescriptor)
        {
            init(typeName, infoDescriptor, specialInfoDescriptor, null);
        }

        public EffectInstance(String typeName, InfoDescriptor infoDescriptor, SpecialInfoDescriptor specialInfoDescriptor, ParticleDescriptor particleDescriptor)
        {
            init(typeName, infoDescriptor, specialInfoDescriptor, particleDescriptor);
        }

        public EffectInstance(String typeName, InfoDescriptor infoDescriptor, SpecialInfoDescriptor specialInfoDescriptor, int particleEmitterId, EmitterType particleEmitterType)
        {
            init(typeName, infoDescriptor, specialInfoDescriptor, new ParticleDescriptor(particleEmitterId, particleEmitterType));
        }

        public int SharedId { get { return _infoDescriptor.SharedId; } }
        public String Name { get { return _infoDescriptor.Name; } }
        public String Description { get { return _infoDescriptor.Description; } }
        public int IconId { get { return _infoDescriptor.IconId; } }
        public String RankDescription { get { return _infoDescriptor.RankDescription; } }
        public String EffectDescription { get { return _infoDescriptor.EffectDescription; } }

        public VisibleInEffectBar IsVisibleInEffectBar { get { return _infoDescriptor.IsVisibleInEffectBar; } }

        public UniqueEffect IsUnique { get { return _specialInfoDescriptor.IsUnique; } }
        public int Duration { get { return _specialInfoDescriptor.Duration; } }

        public int ParticleEmitterId { get { return _particleDescriptor.ParticleEmitterId; } }
        public EmitterType ParticleEmitterType { get { return _particleDescriptor.ParticleEmitterType; } }

        public bool Active { get { return _active; } }
        public bool Elapsed { get { return _elapsed; } }
        public bool LimitedDuration { get { return _limitedDuration; } }
        public int DurationLeft { get { return _durationLeft; } }

        // shortcuts for casts
        protected LogicalUnit _holderLogical { get { return (LogicalUnit)Holder.LogicalPart; } }
        protected VisualUnit _holderVisual { get { return (VisualUnit)Holder.VisualPart; } }

        protected SkillEffect _skillEffectType;
        public SkillEffect SkillEffectType { get { return _skillEffectType; } }
        protected String _typeName;
        public String TypeName { get { return _typeName; } }

        private void init(String typeName, InfoDescriptor infoDescriptor, SpecialInfoDescriptor specialInfoDescriptor, ParticleDescriptor particleDescriptor)
        {
            _typeName = typeName;
            _infoDescriptor = infoDescriptor;
            _specialInfoDescriptor = specialInfoDescriptor;
            _particleDescriptor = particleDescriptor;

            _lastInstanceId++;

            _id = _lastInstanceId;

            _active = false;
            _elapsed = false;

            // Example: Duration 5000 gives a limited effect with 5000 ms left; Duration 0 gives an
            // unlimited one.
            _durationLeft = specialInfoDescriptor.Duration;
            _limitedDuration = (specialInfoDescriptor.Duration > 0) ? true : false;

            if (particleDescriptor != null)
            {
                // Built at construction, before any holder exists; the emitter only starts
                // emitting in wakeUp, at the holder's centre.
                _particleEmitter = Manager.DrawManager.Particles.getEmitter(particleDescriptor.ParticleEmitterId).clone();
                _particleEmitter.EmitterType = particleDescriptor.ParticleEmitterType.clone();
            }
        }

        /// <summary>
        /// Called from clone so that copies keep their link to the skill; it overwrites the name,
        /// icon and description in the shared info descriptor.
        /// </summary>
        public void registerSkillEffectType(SkillEffect skillEffectType)
        {
            this._skillEffectType = skillEffectType;

            _infoDescriptor.Name = skillEffectType.Name;
            _infoDescriptor.IconId = skillEffectType.IconId;
            _infoDescriptor.Description = skillEffectType.Description;

            _skillTemplateId = skillEffectType.SkillTemplateId;
        }

        /// <summary>
        /// Holder is set first because doInitialize and wakeUp both read it; wakeUp then makes the
        /// effect active unless it has already elapsed.
        /// </summary>
        public void initialize(Agent holder, GameTime gameTime)
        {
            Holder = holder;

            doInitialize();
            wakeUp(gameTime);
        }

        protected virtual void doInitialize()
        {
        }

        public void update(GameTime gameTime)
        {
            // The emitter follows the holder every frame, even while the effect sleeps or after it
            // has elapsed.
            if (_particleEmitter != null)
            {
                _particleEmitter.moveTo(Holder.BodilyPart.Center);
                _particleEmitter.update(gameTime);
            }

            // The hook and the countdown run only while the effect is active, so sleeping pauses
            // the duration. Example: 40 ms left and frames of 16 ms leave 24, then 8, then -8,
            // which triggers kill.
            if (!_elapsed && Active)
            {
                doUpdate(gameTime);

                if (_limitedDuration)
                {
                    // The cast drops fractional milliseconds on each frame.
                    _durationLeft -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;

                    if (_durationLeft <= 0)
                    {
                        // doUpdate has already run this frame before kill calls sleep and then
                        // doKill.
                        kill(gameTime);
                    }
                }
            }
        }

        protected virtual void doUpdate(GameTime gameTime)
        {
        }

        public void draw(GameTime gameTime)
        {
            if (!_elapsed && Active)
            {
                if (_particleEmitter != null)
                {
                    _particleEmitter.draw(gameTime);
                }

                doDraw(gameTime);
            }
        }

        protected virtual void doDraw(GameTime gameTime)
        {
        }

        public virtual void notifyAffectedRooms(bool[] affectedRooms)
        {
        }

        /// <summary>
        /// Runs only on an active effect that has not elapsed, so repeated calls fire doSleep once;
        /// the emitter is reset so its particles stop.
        /// </summary>
        public void sleep(GameTime gameTime)
        {
            if (!_elapsed && Active)
            {
                _active = false;

                if (_particleEmitter != null)
                {
                    _particleEmitter.reset();
                }

                doSleep(gameTime);
            }
        }

        public virtual void doSleep(GameTime gameTime)
        {
        }

        /// <summary>
        /// Runs only when the effect is inactive and not elapsed, so bonuses added in doWakeUp are
        /// applied once per wake and never after kill.
        /// </summary>
        public void wakeUp(GameTime gameTime)
        {
            if (!_elapsed && !Active)
            {
                _active = true;

                if (_particleEmitter != null)
                {
                    _particleEmitter.startEmitting(Holder.BodilyPart.Center);
                }

                doWakeUp(gameTime);
            }
        }

        public virtual void doWakeUp(GameTime gameTime)
        {
        }

        /// <summary>
        /// Calls sleep first so doSleep can undo what doWakeUp did, then doKill, and sets _elapsed
        /// last. A subclass that calls kill inside doWakeUp still gets doSleep, because _active is
        /// already true by then.
        /// </summary>
        public void kill(GameTime gameTime)
        {
            if (!_elapsed)
            {
                sleep(gameTime);
                doKill(gameTime);

                _elapsed = true;
            }
        }

        public virtual void doKill(GameTime gameTime)
        {
        }

        /// <summary>
        /// Runs even on an elapsed effect, since it checks no lifecycle flags.
        /// </summary>
        public void wakeUpOnRoom(GameTime gameTime, int roomId)
        {
            doWakeUpOnRoom(gameTime, roomId);
        }

        protected virtual void doWakeUpOnRoom(GameTime gameTime, int roomId)
        {
        }

        public void killOnRoom(GameTime gameTime, int roomId)
        {
            doKillOnRoom(gameTime, roomId);
        }

        protected virtual void doKillOnRoom(GameTime gameTime, int roomId)
        {
        }

        /// <summary>
        /// Called with critical set for critical deaths; only PayoffEffect acts on it.
        /// </summary>
        public virtual void notifyDeath(GameTime gameTime, bool critical)
        {
        }

        /// <summary>
        /// doClone builds a fresh instance with a new id, inactive and with its full duration, and
        /// the skill link is then re-registered on it. Every concrete subclass must override
        /// doClone, because the base version returns null.
        /// </summary>
        public EffectInstance clone()
        {
            EffectInstance clone = doClone();

            if (this._skillEffectType != null)
            {
                clone.registerSkillEffectType(this._skillEffectType);
            }

            return clone;
        }

        public virtual EffectInstance doClone()
        {
            return null;
        }
    }
}
