/*
 * Reverses the facing direction kept by a shared Move component and can set the parent visual's
 * sprite effect to match. It always maps right to no flip and left to FlipHorizontally, ignoring
 * Move's flipped flag. Move.update resets the effect from the facing on each of its updates.
 */
using LORDELOR.common;
using LORDELOR.managers;

namespace LORDELOR.agent.movable.platformer
{
    public class Turn : MovableComponent
    {
        private Move moving;

        public Turn(Movable holder, Move moving)
            : base(holder)
        {
            this.moving = moving;
        }

        public void turn()
        {
            this.turn(true);
        }

        public void turn(bool flipSpriteHorizontal)
        {
            if (this.moving.FacingDirection == Util.LeftOrRight.Left)
            {
                this.moving.FacingDirection = Util.LeftOrRight.Right;
                if (flipSpriteHorizontal)
                {
                    this.holder.Parent.VisualPart.UsedSpriteEffect = Microsoft.Xna.Framework.Graphics.SpriteEffects.None;
                }
            }
            else
            {
                this.moving.FacingDirection = Util.LeftOrRight.Left;
                if (flipSpriteHorizontal)
                {
                    this.holder.Parent.VisualPart.UsedSpriteEffect = Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally;
                }
            }
        }
    }
}
