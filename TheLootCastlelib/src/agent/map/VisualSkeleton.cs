/*
 * Animates a skeleton with the same row switching as the knight, plus a ReadyForFight stance, a
 * resurrection row and a countdown icon drawn while the logical skeleton is resurrecting. The
 * walkProtection field, in milliseconds, is shared by update and notifyUnitMovingEvent: once a
 * walk toward an enemy starts, both keep the Walking row for 3000 ms before idle or stop logic may
 * replace it. The direction a new skeleton faces is picked at random in the constructor.
 */
using Microsoft.Xna.Framework.Graphics;
using TheLootCastle.lib.managers;
using LORDELOR;
using LORDELOR.common;
using LORDELOR.managers;
using LORDELOR.agent;
using Microsoft.Xna.Framework;
using LORDELOR.agent.visual;
using LORDELOR.managers.draw.particle;

namespace TheLootCastle.lib.agent.map
{
    class VisualSkeleton : VisualUnit
    {
        public enum AnimationName
        {
            Standing = 0,
            Walking = 1,
            Attacking = 2,
            ReadyForFight = 3,
            Blocking = 4,
            BlockingFail = 5,
            Dying = 6,
            Resurrecting = 7
        }

        static private Point frameSize = new Point(80, 80);

        /// <summary>
        /// Milliseconds left during which Walking must not be swapped for an idle row; zero or
        /// below means the hold has expired.
        /// </summary>
        private int walkProtection = 0;

        /// <summary>
        /// Rows follow the enum order, with seven 80×80 frames each. Resurrecting starts at x 480,
        /// the last of the seven frames in the Dying row, and runs Left, so it plays the death
        /// frames backwards. Standing holds two frames at 3000, against 100 for the rest, which
        /// slows the idle loop.
        /// </summary>
        public VisualSkeleton(DrawManagerImpl.TextureName texture) : base(texture, null, new Row[] { 
            new Row(AnimationName.Standing, Row.AnimationType.Loop, new Point(0, 80), frameSize, Util.Direction.Right, 7, new int[] {3000,100,100,100,3000,100,100}),
            new Row(AnimationName.Walking,  Row.AnimationType.Loop, new Point(0, 0), frameSize, Util.Direction.Right, 7, new int[] {100,100,100,100,100,100,100}),
            new Row(AnimationName.Attacking, Row.AnimationType.FlashbackLoop, new Point(0, 160), frameSize, Util.Direction.Right, 7, new int[] {10,10,10,10,50,50,50}),
            new Row(AnimationName.ReadyForFight, Row.AnimationType.Loop, new Point(0, 240), frameSize, Util.Direction.Right, 7, new int[] {100,100,100,100,100,100,100}),
            new Row(AnimationName.Blocking, Row.AnimationType.FlashbackLoop, new Point(0, 320), frameSize, Util.Direction.Right, 7, new int[] {10,10,50,100,50,10,10}),
            new Row(AnimationName.BlockingFail, Row.AnimationType.FlashbackLoop, new Point(0, 400), frameSize, Util.Direction.Right, 7, new int[] {30,30,30,30,30,30,30}),
            new Row(AnimationName.Dying, Row.AnimationType.FlashbackLoop, new Point(0, 480), frameSize, Util.Direction.Right, 7, new int[] {50,50,50,50,50,50,50}),
            new Row(AnimationName.Resurrecting, Row.AnimationType.FlashbackLoop, new Point(480, 480), frameSize, Util.Direction.Left, 7, new int[] {50,50,50,50,50,50,50})
        }, new Vector2(-6, -15), 5)
        {
            // set left/right turning previously to generate randomness
            if (UtilRandom.Generator.Next(2) == 1)
            {
                // The base constructor has already flipped once to face left; this coin toss flips
                // back to the right half the time.
                this.flipHorizontally();
            }
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            // update walking protection
            if (walkProtection > 0)
            {
                // Counting down can go below zero; the else branch clamps it to zero on the next
                // update.
                walkProtection -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
            }
            else
            {
                walkProtection = 0;
            }

            // do idle animation... adopted! so dirty...
            if (((LogicalUnit)Parent.LogicalPart).IsAlive && !IsAnimating && CurrentRowIndex == (int)AnimationName.Attacking
                && walkProtection <= 0)
            {
                // Once an attack finishes and no walk is being held, fall back to ReadyForFight
                // while still fighting, else to Standing.
                if (((LogicalUnit)Parent.LogicalPart).FightComponent.IsFighting)
                {
                    animate((int)AnimationName.ReadyForFight);
                }
                else
                {
                    animate((int)AnimationName.Standing);
                }
            }
            else if (((MovableSkeleton)Parent.MovablePart).CurrentState == MovableSkeleton.State.WalkingToEnemy)
            {
                if (!IsAnimating || (IsAnimating && CurrentRowIndex == (int)AnimationName.ReadyForFight))
                {
                    if (walkProtection <= 0)
                    {
                        animate((int)AnimationName.Walking);
                        // Holds Walking for 3000 ms, which is about 188 updates at 16 ms each.
                        // Returning here skips the dying check for this frame.
                        walkProtection = 3000;
                        return;
                    }
                }
            }

            if (!((LogicalUnit)Parent.LogicalPart).IsAlive && CurrentRowIndex != (int)AnimationName.Dying)
            {
                // Switch to Dying only once, because re-calling animate every frame on the same
                // row is avoided by the row check.
                animate((int)AnimationName.Dying);
            }
        }

        public override void doDraw(GameTime gameTime)
        {
            base.doDraw(gameTime);

            LogicalSkeleton logicalSkeleton = (LogicalSkeleton)Parent.LogicalPart;

            if (logicalSkeleton.IsResurrecting)
            {
                // Fraction of the respawn time completed. The loop below turns it into a frame
                // index that drops from 12 by one for each twelfth passed. For 0.5, the steps at 0
                // through 5/12 each decrement and 6/12 breaks, giving 6. At 0 the loop breaks
                // immediately and the index stays 12.
                float resurrectPercent = logicalSkeleton.ResurrectCounter / logicalSkeleton.getPropertyValue(Property.PropertyName.RespawnTime);

                int counter = 12;
                for (float i = 0; i < 1f; i += 1.0f / 12)
                {
                    if (resurrectPercent <= i)
                    {
                        break;
                    }
                    counter--;
                }

                // draw circle
                Vector2 drawPosition = this.Parent.BodilyPart.Center + new Vector2(0, -10);
                // Icon frames are 28 px wide at y 1288 of the interface texture and are picked by
                // counter * 28. The origin (14,14) centres the icon 10 px above the body center on
                // layer 11.
                Manager.DrawManager.drawSpriteExt(Manager.DrawManager.Textures.get(DrawManagerImpl.TextureName.Interface),
                     drawPosition, new Rectangle(counter * 28, 1288, 28, 28), Color.White, 0, new Vector2(14,14), Vector2.One, SpriteEffects.None, 11);
            }
        }

        public override void notifyUnitFightEvent(UnitEvent unitEvent)
        {
            base.notifyUnitFightEvent(unitEvent);


            // do attack animation
            if (unitEvent.Name == UnitEvent.EventName.DoAttack)
            {
                animate((int)AnimationName.Attacking);
            }
            else if (unitEvent.Name == UnitEvent.EventName.DoBlockSuccessful)
            {
                animate((int)AnimationName.Blocking);
                Vector2 position = this.Parent.BodilyPart.Center;
                // Unlike the knight, the block particle is emitted at the body center itself, with
                // no vertical offset.
                Manager.DrawManager.Particles.getEmitter(DrawManagerImpl.ParticleEmitterName.Block).emitAt(position);
            }
            else if (unitEvent.Name == UnitEvent.EventName.DoBlockFailed)
            {
                animate((int)AnimationName.BlockingFail);
            }
            else if (unitEvent.Name == UnitEvent.EventName.Resurrecting)
            {
                // Resurrection reuses the death frames in reverse through the Resurrecting row.
                animate((int)AnimationName.Resurrecting);
            }
        }

        public override void notifyUnitMovingEvent(bool isMoving)
        {
            base.notifyUnitMovingEvent(isMoving);

            // do move animation
            if (((LogicalUnit)Parent.LogicalPart).IsAlive)
            {
                // Any moment without a running row starts Walking, whatever isMoving says;
                // otherwise only a moving skeleton that is Standing switches.
                if (!IsAnimating || (IsAnimating && CurrentRowIndex == (int)AnimationName.Standing && isMoving == true))
                {
                    animate((int)AnimationName.Walking);
                }
                else if (IsAnimating && CurrentRowIndex == (int)AnimationName.Walking && isMoving == false && walkProtection <= 0)
                {
                    // Stopping returns to Standing only after walkProtection has run out, so a
                    // held walk keeps playing.
                    animate((int)AnimationName.Standing);
                }
            }
        }

        /// <summary>
        /// Base flips first here, so isFacingLeft already holds the new facing. Facing left gives a
        /// health bar offset of (-16,-15) and Offset (-40,-15); facing right gives (-8,-15) and
        /// (-6,-15).
        /// </summary>
        protected override void flipHorizontally()
        {
            base.flipHorizontally();

            if (isFacingLeft)
            {
                healthbarOffset = new Vector2(-16, -15);
                Offset = new Vector2(-40, -15);
            }
            else
            {
                healthbarOffset = new Vector2(-8, -15);
                Offset = new Vector2(-6, -15);
            }
        }
    }
}
