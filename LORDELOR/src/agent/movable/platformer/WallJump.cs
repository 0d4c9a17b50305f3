/*
 * Extends Jump with a wall jump: jumping while the shared CollisionState reports a side collision
 * also pushes the holder away from that wall. The push starts at walljumpSpeedX and shrinks by 2
 * each update. It lasts at most walljumpDuration milliseconds, or until a bottom collision. It is
 * applied before the base Jump update adds its vertical motion.
 */
using LORDELOR.agent.collision;
using LORDELOR.common;
using Microsoft.Xna.Framework;
using System;
using System.Linq;

namespace LORDELOR.agent.movable.platformer
{
    public class WallJump : Jump
    {
        private bool walljumping;
        private int walljumpCountdown;
        private int walljumpDuration;
        private float walljumpSpeedX;
        private float currentWalljumpX;
        private Util.LeftOrRight walljumpDirection;
        private CollisionState currentCollisionState;

        public bool Walljumping
        {
            get { return walljumping; }
        }

        public int WalljumpDuration
        {
            get { return walljumpDuration; }
        }

        public float WalljumpSpeedX
        {
            get { return walljumpSpeedX; }
        }

        public Util.LeftOrRight WalljumpDirection
        {
            get { return walljumpDirection; }
        }

        public WallJump(
            Movable holder, 
            Fall falling, 
            Interpolation speed, 
            float jumpIntensity, 
            int maxJumpCount, 
            CollisionState collisionState, 
            int walljumpDuration, 
            float walljumpSpeed)
            : base(holder, falling, speed, jumpIntensity, maxJumpCount)
        {
            this.walljumping = false;
            this.walljumpCountdown = 0;
            this.walljumpDuration = walljumpDuration;
            this.currentWalljumpX = 0f;
            this.walljumpSpeedX = walljumpSpeed;
            this.walljumpDirection = Util.LeftOrRight.Right;
            this.currentCollisionState = collisionState;
        }

        public override void update(GameTime gameTime)
        {
            if (this.currentCollisionState.CollidedLeftOrRight)
            {
                // A collision on the right sends the push left, and the reverse; the direction
                // keeps its last value once the wall is gone.
                this.walljumpDirection = this.currentCollisionState.CollidedRight ? Util.LeftOrRight.Left : Util.LeftOrRight.Right;
            } 
            if (this.currentCollisionState.CollidedBottom)
            {
                this.walljumping = false;
                this.walljumpCountdown = 0;
                this.currentWalljumpX = 0;
            }

            if (walljumpCountdown > 0)
            {
                // Elapsed milliseconds are truncated to int, so a 16.7 ms frame counts as 16. Once
                // the countdown reaches zero or below, the next update ends the wall jump.
                this.walljumpCountdown -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
            }
            else
            {
                this.walljumping = false;
                this.walljumpCountdown = 0;
                this.currentWalljumpX = 0;
            }

            if (this.Walljumping)
            {
                // Replaces the horizontal part of NextTranslation, discarding horizontal motion
                // added earlier this frame. For example, a speed of 10 pushes 10, 8, 6 and so on
                // down to 0.
                this.holder.NextTranslation = new Vector2(((this.walljumpDirection == Util.LeftOrRight.Right) ? 1 : -1) * this.currentWalljumpX, this.holder.NextTranslation.Y);

                this.currentWalljumpX = (float)Math.Max(this.currentWalljumpX - 2f, 0);
            }
            base.update(gameTime);
        }

        public override void jump(float intensity)
        {
            if (this.currentCollisionState.CollidedLeftOrRight)
            {
                this.walljumping = true;
                this.walljumpCountdown = this.walljumpDuration;
                this.currentWalljumpX = this.walljumpSpeedX;
                // Resetting the counter lets a wall jump happen even after the jump limit is used
                // up; base.jump then counts this jump.
                this.JumpCounter = 0;
            }
            base.jump(intensity);
        }
    }
}
