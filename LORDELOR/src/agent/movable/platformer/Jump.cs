/*
 * Makes a Movable jump by adding upward motion to its NextTranslation while an Interpolation runs,
 * then hands over to a shared Fall component when the curve ends. A JumpCountMax of zero allows
 * unlimited jumps; otherwise JumpCounter limits jumps until Fall reports landing.
 */
using LORDELOR.common;
using Microsoft.Xna.Framework;

namespace LORDELOR.agent.movable.platformer
{
    public class Jump : MovableComponent
    {
        protected bool isJumping;
        public Interpolation JumpingSpeed;
        public float JumpIntensity;
        protected float currentJumpIntensity;

        public int JumpCounter;
        public int JumpCountMax;

        protected Fall falling;

        public bool IsJumping
        {
            get { return isJumping; }
        }

        public Jump(Movable holder, Fall falling, Interpolation speed, float jumpIntensity, int maxJumpCount)
            : base(holder)
        {
            this.falling = falling;
            this.JumpIntensity = jumpIntensity;
            this.isJumping = false;
            this.JumpingSpeed = speed;
            this.currentJumpIntensity = jumpIntensity;
            this.JumpCounter = 0;
            this.JumpCountMax = maxJumpCount;
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            if (isJumping)
            {
                this.JumpingSpeed.update(gameTime);
                // Upward steps are negative Y. For example, Current 0.5 and intensity 10 add (0,
                // -5) this frame.
                holder.NextTranslation += new Vector2(0, -this.JumpingSpeed.Current * this.currentJumpIntensity);

                if (this.JumpingSpeed.IsEnded)
                {
                    this.JumpingSpeed.reset();
                    this.isJumping = false;
                    this.falling.startFalling();
                }
            }

            // Landing ends any jump and restores the full jump count, even mid-jump.
            if (this.falling.IsLanding)
            {
                this.isJumping = false;
                this.JumpCounter = 0;
            }

        }

        public virtual void jump()
        {
            this.jump(this.JumpIntensity);
        }

        public virtual void jump(float intensity)
        {
            if (this.JumpCountMax == 0 || this.JumpCounter < this.JumpCountMax)
            {
                this.currentJumpIntensity = intensity;
                if (this.JumpCountMax > 0)
                {
                    this.JumpCounter++;
                }
                this.isJumping = true;
                this.JumpingSpeed.reset();
                // Falling is stopped so Fall does not act during the rise; update restarts it when
                // the curve ends.
                this.falling.stopFalling();
            }
        }
    }
}
