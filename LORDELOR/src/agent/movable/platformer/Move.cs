/*
 * Moves a Movable horizontally and downward by adding to its NextTranslation, and keeps facing
 * direction and moving state in step with horizontal input. moveHorizontally calls within one
 * frame add up in stackHorizontalMove, whose sign sets FacingDirection and MovingState. update
 * clears that sum and sets the parent visual's sprite effect from the facing. The flipped flag
 * swaps which facing gets FlipHorizontally.
 */
using LORDELOR.common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;

namespace LORDELOR.agent.movable.platformer
{
    public class Move : MovableComponent
    {
        public enum State
        {
            None,
            Left,
            Right
        }

        public State MovingState;
        private bool isMovingDown;
        public Util.LeftOrRight FacingDirection;
        public float Speed;
        public float DownSpeed;
        /// <summary>
        /// Net horizontal translation requested since the last update.
        /// </summary>
        private float stackHorizontalMove;
        private bool flippedHorizontalSpriteEffects;

        public bool IsMovingDown
        {
            get { return this.isMovingDown; }
        }

        public bool FlippedHorizontalSpriteEffects
        {
            get { return this.flippedHorizontalSpriteEffects; }
        }

        public Move(Movable holder, float speed, float downSpeed)
            : base(holder)
        {
            this.init(speed, downSpeed, false);
        }

        public Move(Movable holder, float speed, float downSpeed, bool flippedHorizontalSpriteEffects)
            : base(holder)
        {
            this.init(speed, downSpeed, flippedHorizontalSpriteEffects);
        }

        private void init(float speed, float downSpeed, bool flippedHorizontalSpriteEffects)
        {
            this.Speed = speed;
            this.DownSpeed = downSpeed;
            // Starts facing left.
            this.FacingDirection = Util.LeftOrRight.Left;
            this.MovingState = State.None;
            this.isMovingDown = false;
            this.stackHorizontalMove = 0;
            this.flippedHorizontalSpriteEffects = flippedHorizontalSpriteEffects;
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);
            // Cleared each frame; MovingState and FacingDirection keep their last values until the
            // next move call.
            this.stackHorizontalMove = 0;
            this.updateVisuals();
        }

        public void moveDown(float intensity)
        {
            // Negative results are clamped to zero, so this never adds upward motion; isMovingDown
            // holds until the next call.
            float intens = Math.Max(0, this.DownSpeed * intensity);
            holder.NextTranslation += new Vector2(0, intens);
            this.isMovingDown = intens > 0;
        }

        public void moveHorizontally(float intensity)
        {
            float nextTranslationX = this.Speed * intensity;
            holder.NextTranslation += new Vector2(nextTranslationX, 0f);

            //update the motion vector
            this.stackHorizontalMove += nextTranslationX;
            // A zero sum keeps the previous facing. For example, with Speed 3, calls with 1 and
            // then -1 give sums 3 and 0, leaving facing Right and MovingState None.
            if (this.stackHorizontalMove != 0)
                this.FacingDirection = this.stackHorizontalMove > 0 ? Util.LeftOrRight.Right : Util.LeftOrRight.Left;

            if (this.stackHorizontalMove > 0)
            {
                this.MovingState = State.Right;
            }
            else if (this.stackHorizontalMove < 0)
            {
                this.MovingState = State.Left;
            }
            else
            {
                this.MovingState = State.None;
            }
        }

        private void updateVisuals()
        {
            if (this.FacingDirection == Util.LeftOrRight.Right)
            {
                holder.Parent.VisualPart.UsedSpriteEffect = flippedHorizontalSpriteEffects ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            }
            else
            {
                // Without the flag, facing left is drawn with FlipHorizontally.
                holder.Parent.VisualPart.UsedSpriteEffect = flippedHorizontalSpriteEffects ? SpriteEffects.None : SpriteEffects.FlipHorizontally;
            }
        }

        public void moveForwards()
        {
            this.moveForwards(1f);
        }

        public void moveForwards(float intensity)
        {
            // Forward follows the current facing, so a left-facing holder moves by the negated
            // intensity.
            if (this.FacingDirection == Util.LeftOrRight.Left)
            {
                this.moveHorizontally(-intensity);
            }
            else
            {
                this.moveHorizontally(intensity);
            }
        }
    }
}
