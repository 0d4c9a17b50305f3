/*
 * Base visual for map units. On top of the animated sprite, it tracks which way the unit faces,
 * flips the sprite when the sign of horizontal movement changes, emits dust while moving and blood
 * on hits, and shows damage numbers and, for selected units, a health bar. Facing is stored in
 * isFacingLeft and in the sprite effect, which flipHorizontally changes together. Subclasses
 * override flipHorizontally to move their offsets, and they receive fight and movement
 * notifications through the virtual notify methods. The blood emitter is shared, so its normal
 * colors and velocity are captured once in initialize, and bleed rewrites them before each
 * emission.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using TheLootCastle.lib.managers;
using LORDELOR;
using LORDELOR.common;
using LORDELOR.managers;
using LORDELOR.agent;
using Microsoft.Xna.Framework;
using LORDELOR.agent.visual;
using LORDELOR.managers.draw.particle;
using TheLootCastle.lib.managers.game.skillsystem;

namespace TheLootCastle.lib.agent.map
{
    public class VisualUnit : VisualAnimated
    {
        public bool IsSelected = false;

        /// <summary>
        /// Original velocity end of the shared blood emitter; bleed mirrors its X for units facing
        /// left.
        /// </summary>
        private static Vector2 bleedingEmitterSampleEnd;

        /// <summary>
        /// Normal start and end colors of the blood emitter, captured once so they can be restored
        /// after a critical bleed overwrites them.
        /// </summary>
        private static Color[] emitterBloodColors;

        private static Color[] emitterBloodCriticalColors;

        private static Vector2 bleedingOffset = new Vector2(10, -15);

        protected bool isFacingLeft = false;

        protected Vector2 healthbarOffset = Vector2.Zero;

        /// <summary>
        /// Milliseconds until the next dust puff. It keeps counting down while the unit stands
        /// still, so the first step after a pause emits at once.
        /// </summary>
        private int dustCounter = 0;

        /// <summary>
        /// While positive, this counts down and makes update skip the dust step.
        /// </summary>
        private int particleDelay = 0;

        public bool IsFacingLeft
        {
            get { return isFacingLeft; }
        }

        /// <summary>
        /// The tint effect built here is the first visual effect and flashes in and out over a
        /// short interpolation. Calling flipHorizontally runs the subclass override, so every unit
        /// starts with isFacingLeft true and its subclass offsets for that facing.
        /// </summary>
        public VisualUnit(object textureId, Rectangle? source, Row[] rows, Vector2 offset, int layer)
            : base(rows, new Visual.BasicProperties(textureId, source, layer), new Visual.PositionProperties(offset, Vector2.Zero), new Visual.EffectProperties(new VisualEffect[]{
                new VisualTintEffect(new InterpolationStack(new Interpolation(0, 0.1f, 0.4f), new Interpolation(0.4f, 0.1f, 0)), Color.White)
            }))
        {
            flipHorizontally();
        }

        public override void initialize()
        {
            base.initialize();

            // dirty... use proper conversions here
            if (emitterBloodColors == null)
            {
                // Only the first unit to initialize captures the emitter's values; a later capture
                // could pick up critical colors already written by bleed.
                ParticleEmitter emitter = Manager.DrawManager.Particles.getEmitter(DrawManagerImpl.ParticleEmitterName.Blood);
                bleedingEmitterSampleEnd = emitter.EmitterType.Velocity.SampleEnd;
                emitterBloodColors = new Color[] { emitter.EmitterType.ParticleColor.SampleStart, emitter.EmitterType.ParticleColor.SampleEnd };
            }
            // Critical colors, RGB 126,14,14 and 232,34,34 scaled to 0–1, are rebuilt on every
            // initialize.
            emitterBloodCriticalColors = new Color[] { new Color(126/255f, 14/255f, 14/255f), new Color(232/255f, 34/255f, 34/255f) };
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            if (!((LogicalUnit)Parent.LogicalPart).IsAlive)
            {
                // Dead units lose their selection, so their health bar is no longer drawn.
                IsSelected = false;
            }

            // check turning in movement
            if (Parent.MovablePart.NextTranslation.X > 0 && isFacingLeft)
            { // unit has to turn to the right
                // A zero X translation keeps the current facing; only movement opposite to the
                // facing causes a flip.
                flipHorizontally();
            }
            else if (Parent.MovablePart.NextTranslation.X < 0 && !isFacingLeft)
            { // unit has to turn to the left
                flipHorizontally();
            }

            if (particleDelay > 0)
            {
                // Returning here also skips the dustCounter countdown while the delay lasts.
                particleDelay -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                return;
            }

            // Add dust emitters
            if (((MovableUnit)Parent.MovablePart).IsMoving && dustCounter <= 0)
            {
                dustCounter = 350;
                // Dust appears at the bottom middle of the body, found as center plus half height,
                // once every 350 ms while moving.
                Manager.DrawManager.Particles.getEmitter(DrawManagerImpl.ParticleEmitterName.Dust).emitAt(Parent.BodilyPart.Center + new Vector2(0, Parent.BodilyPart.HalfSize.Y));
            }
            else
            {
                dustCounter -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
            }
        }

        public override void doDraw(GameTime gameTime)
        {
            base.doDraw(gameTime);

            foreach (EffectInstance effect in ((LogicalUnit)Parent.LogicalPart).Effects)
            {
                effect.draw(gameTime);
            }

            // HealthBar show
            if (IsSelected)
            {
                LogicalUnit logical = (LogicalUnit)this.Parent.LogicalPart;
                // Current health divided by the maximum Health property; for example, 30 of 60
                // gives 0.5.
                float healthPercent = logical.Health / logical.getPropertyValue(Property.PropertyName.Health);

                // The frame is 58×12 at the health bar offset; the fill is drawn 4 px inside it.
                Manager.DrawManager.drawSprite(Manager.DrawManager.Textures.get(DrawManagerImpl.TextureName.Interface),
                       this.Parent.BodilyPart.Position + healthbarOffset, new Rectangle(121, 425, 58, 12), 11);
                // The fill is round(50 * percent) wide, so 25 px at 0.5. Two source strips of that
                // width are cross-faded: this one at alpha percent and the next at 1 - percent, so
                // the bar's color shifts as health drops.
                Manager.DrawManager.drawSpriteExt(Manager.DrawManager.Textures.get(DrawManagerImpl.TextureName.Interface),
                       this.Parent.BodilyPart.Position + healthbarOffset + new Vector2(4, 4), new Rectangle(121, 437, (int)Math.Round(50 * healthPercent), 4),
                       new Color(1, 1, 1, healthPercent), 0, Vector2.Zero, Vector2.One, SpriteEffects.None, 11);
                Manager.DrawManager.drawSpriteExt(Manager.DrawManager.Textures.get(DrawManagerImpl.TextureName.Interface),
                       this.Parent.BodilyPart.Position + healthbarOffset + new Vector2(4, 4), new Rectangle(121, 441, (int)Math.Round(50 * healthPercent), 4),
                       new Color(1, 1, 1, 1.0f - healthPercent), 0, Vector2.Zero, Vector2.One, SpriteEffects.None, 11);

                // if agent is charackter, show bonding section
                if (logical.UnitType == LogicalUnit.BasicUnitType.Knight)
                {
                    // A white pixel scaled to 2×8 is placed at 4 + 50 * BindingThreshold px, for
                    // example 14 px for 0.2, marking the threshold on the 50 px fill.
                    Manager.DrawManager.drawSpriteExt(Manager.DrawManager.Textures.get(DrawManagerImpl.TextureName.WhitePixel), 
                        this.Parent.BodilyPart.Position + healthbarOffset + new Vector2(4 + 50 * logical.getPropertyValue(Property.PropertyName.BindingThreshold), 2),
                        null, new Color(1, 1, 1, 0.3f), 0, Vector2.Zero, new Vector2(2, 8), SpriteEffects.None, 11);
                }
            }
        }

        public virtual void notifyUnitFightEvent(UnitEvent unitEvent)
        {
            if (unitEvent.Name == UnitEvent.EventName.GetHitCritical)
            {
                bleed(true);
            }
            else if (unitEvent.Name == UnitEvent.EventName.GetHit)
            {
                bleed(false);
            }

            // check for popping up getdamage
            if (unitEvent.Name == UnitEvent.EventName.GetDamage || unitEvent.Name == UnitEvent.EventName.GetDamageCritical)
            {
                GuiManagerImpl.SlideTextType type;
                // A null source counts as not the player, which gives the Own text types.
                bool playerIsAttacker = unitEvent.Source != null && unitEvent.Source.UnitType == LogicalUnit.BasicUnitType.Knight;
                if (playerIsAttacker)
                {
                    if (unitEvent.Name == UnitEvent.EventName.GetDamage)
                    {
                        type = GuiManagerImpl.SlideTextType.CombatEnemy;
                    }
                    else
                    {
                        type = GuiManagerImpl.SlideTextType.CombatEnemyCritical;
                    }
                }
                else
                {
                    if (unitEvent.Name == UnitEvent.EventName.GetDamage)
                    {
                        type = GuiManagerImpl.SlideTextType.CombatOwn;
                    }
                    else
                    {
                        type = GuiManagerImpl.SlideTextType.CombatOwnCritical;
                    }
                }

                // Damage is rounded to a whole number and shown 50 screen pixels above the body
                // center. The following line then triggers the first effect on the parent's visual
                // part.
                Manager.GuiManager.showSlideText(type, Util.formatFloat(unitEvent.Data,0).ToString(System.Globalization.CultureInfo.InvariantCulture), Manager.ScreenManager.mapCoordToScreenCoord(Parent.BodilyPart.Center) + new Vector2(0, -50));
                Parent.VisualPart.VisualEffects[0].showEffect();
            }
        }

        public virtual void notifyUnitMovingEvent(bool isMoving)
        {
        }

        /// <summary>
        /// Requires initialize to have run on some unit first, because the color arrays start null.
        /// Since the emitter is shared, both colors and the velocity are set on every call rather
        /// than restored afterwards.
        /// </summary>
        public void bleed(bool isCritical)
        {
            ParticleEmitter emitter = Manager.DrawManager.Particles.getEmitter(DrawManagerImpl.ParticleEmitterName.Blood);
            emitter.EmitterType.ParticleColor.SampleStart = isCritical ? emitterBloodCriticalColors[0] : emitterBloodColors[0];
            emitter.EmitterType.ParticleColor.SampleEnd = isCritical ? emitterBloodCriticalColors[1] : emitterBloodColors[1];

            // Blood appears 10 px behind the unit and 15 px above its center: +10 in x when facing
            // left, -10 when facing right.
            Vector2 position = Parent.BodilyPart.Center + new Vector2((isFacingLeft ? 1 : -1) * bleedingOffset.X, bleedingOffset.Y);

            // dirty... use proper conversions here
            if (isFacingLeft)
            {
                // Mirrors the X of the stored velocity end for units facing left, so the spray
                // follows the flipped sprite.
                emitter.EmitterType.Velocity.SampleEnd = new Vector2(-bleedingEmitterSampleEnd.X, bleedingEmitterSampleEnd.Y);
            }
            else
            {
                emitter.EmitterType.Velocity.SampleEnd = bleedingEmitterSampleEnd;
            }

            emitter.emitAt(position);
        }

        public void turnToEnemy(bool enemyIsOnLeft)
        {
            // Flips only when the current facing differs from the enemy's side, so calling again
            // with the same side does nothing.
            if (enemyIsOnLeft && !isFacingLeft || !enemyIsOnLeft && isFacingLeft)
            {
                flipHorizontally();
            }
        }

        /// <summary>
        /// also updates UsedSpriteEffect.
        /// </summary>
        protected virtual void flipHorizontally()
        {
            // The flag and the sprite effect toggle together to stay in step; overrides must call
            // base for either of them to change.
            this.isFacingLeft = !this.isFacingLeft;
            if (this.UsedSpriteEffect == SpriteEffects.FlipHorizontally)
            {
                this.UsedSpriteEffect = SpriteEffects.None;
            }
            else
            {
                this.UsedSpriteEffect = SpriteEffects.FlipHorizontally;
            }
        }
    }
}
