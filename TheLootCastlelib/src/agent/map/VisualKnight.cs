/*
 * Animates a knight on the map by choosing which sprite-sheet row plays, in response to frame
 * updates, fight events and movement notifications. The base unit class handles drawing, turning,
 * bleeding and damage text; this class only picks rows through animate and adjusts offsets when
 * facing changes. A finished attack falls back to Standing, a dead logical unit switches to Dying
 * once, and movement toggles between Walking and Standing only while the unit is alive.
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
    public class VisualKnight : VisualUnit
    {
        public enum AnimationName
        {
            Standing = 0,
            Walking = 1,
            Attacking = 2,
            Blocking = 3,
            BlockingFail = 4,
            Dying = 5
        }

        static private Point frameSize = new Point(80, 80);

        /// <summary>
        /// Each row is seven 80×80 frames starting at the given point. Boss knights read from x
        /// 560, exactly seven frames across, so their frames sit right after the regular ones in
        /// the same sheet rows. The enum values double as row indices, so their order must match
        /// this array.
        /// </summary>
        public VisualKnight(bool isBoss) : base(DrawManagerImpl.TextureName.Knight, null, new Row[] { 
            new Row(AnimationName.Standing, Row.AnimationType.Loop, new Point(isBoss ? 560 : 0, 80), frameSize, Util.Direction.Right, 7, new int[] {100,100,100,100,100,100,100}),
            new Row(AnimationName.Walking,  Row.AnimationType.Loop, new Point(isBoss ? 560 : 0, 0), frameSize, Util.Direction.Right, 7, new int[] {100,100,100,100,100,100,100}),
            new Row(AnimationName.Attacking, Row.AnimationType.FlashbackLoop, new Point(isBoss ? 560 : 0, 160), frameSize, Util.Direction.Right, 7, new int[] {10,10,10,10,50,50,50}),
            new Row(AnimationName.Blocking, Row.AnimationType.FlashbackLoop, new Point(isBoss ? 560 : 0, 240), frameSize, Util.Direction.Right, 7, new int[] {10,10,100,200,100,10,10}),
            new Row(AnimationName.BlockingFail, Row.AnimationType.FlashbackLoop, new Point(isBoss ? 560 : 0, 320), frameSize, Util.Direction.Right, 7, new int[] {50,50,50,50,50,50,50}),
            new Row(AnimationName.Dying, Row.AnimationType.FlashbackLoop, new Point(isBoss ? 560 : 0, 400), frameSize, Util.Direction.Right, 7, new int[] {50,50,50,50,50,50,50})
        }, new Vector2(-10, -15), 5)
        {
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            // do idle animation
            if (!IsAnimating && CurrentRowIndex == (int)AnimationName.Attacking)
            { // no animation is set ATM
                // When the attack row has stopped, return to Standing. A knight that dies right
                // after attacking goes to Standing here first, then switches to Dying on the next
                // update once the row is no longer Attacking.
                animate((int)AnimationName.Standing);
            }
            else if (!((LogicalUnit)Parent.LogicalPart).IsAlive && CurrentRowIndex != (int)AnimationName.Dying)
            {
                animate((int)AnimationName.Dying);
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
                Vector2 position = Parent.BodilyPart.Center + new Vector2(0, 10);
                Manager.DrawManager.Particles.getEmitter(DrawManagerImpl.ParticleEmitterName.Block).emitAt(position);
            }
            else if (unitEvent.Name == UnitEvent.EventName.DoBlockFailed)
            {
                animate((int)AnimationName.BlockingFail);
            }
        }

        public override void notifyUnitMovingEvent(bool isMoving)
        {
            base.notifyUnitMovingEvent(isMoving);

            // do move animation
            if (((LogicalUnit)Parent.LogicalPart).IsAlive)
            {
                // Walking starts only when the knight is moving and is either idle or Standing, so
                // it never cuts into an attack, block or death row; an idle knight that is not
                // moving is put back into Standing.
                if ((!IsAnimating && isMoving == true) || (IsAnimating && CurrentRowIndex == (int)AnimationName.Standing && isMoving == true))
                {
                    animate((int)AnimationName.Walking);
                }
                else if (!IsAnimating || (IsAnimating && CurrentRowIndex == (int)AnimationName.Walking && isMoving == false))
                {
                    animate((int)AnimationName.Standing);
                }
            }
        }

        /// <summary>
        /// Reads isFacingLeft before base flips it, so each branch sets the offsets for the new
        /// facing: turning left gives Offset (-34,-15), and turning right gives (-10,-15). The base
        /// constructor calls this too, so a new knight starts facing left with the wider offset.
        /// </summary>
        protected override void flipHorizontally()
        {
            // this is a dirty hack, maybe rpw-handling is more effectively here
            if (isFacingLeft)
            { 
                healthbarOffset = new Vector2(-10, -15);
                Offset = new Vector2(-10, -15);
            }
            else
            {
                healthbarOffset = new Vector2(-10, -15);
                Offset = new Vector2(-34, -15);
            }
            base.flipHorizontally();
        }
    }
}
