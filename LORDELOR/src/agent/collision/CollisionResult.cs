/*
 * Records what an agent collided with: the holder, plus optionally the struck line and the border
 * it lies on. IsHorizontal, IsVertical and hit all read that border.
 */
using Microsoft.Xna.Framework;
using LORDELOR.common;


namespace LORDELOR.agent.collision
{
    public class CollisionResult
    {
        public Agent Holder;
        public Util.Border Border;
        public Line Line;
        public bool IsHorizontal
        {
            get
            {
                return this.Border == Util.Border.Top || this.Border == Util.Border.Bottom;
            }
        }
        public bool IsVertical
        {
            get
            {
                return this.Border == Util.Border.Left || this.Border == Util.Border.Right;
            }
        }


        /// <summary>
        /// Border keeps its default value here, so hit and the orientation properties report on
        /// that default.
        /// </summary>
        public CollisionResult (Agent holder)
        {
            this.Holder = holder;
        }


        public CollisionResult (Agent holder, Util.Border border)
        {
            this.Holder = holder;
            this.Border = border;
        }


        /// <summary>
        /// Border is derived only when the holder has a Collisionable part that supports it; the
        /// box cast then assumes that part is CollisionableBoxed. Otherwise Border keeps its
        /// default.
        /// </summary>
        public CollisionResult (Agent holder, Line line)
        {
            this.Holder = holder;
            this.Line = line;

            if (this.Holder.hasPart (typeof (Collisionable)) && this.Holder.CollisionablePart.SupportsBorderInCollisionResult)
                this.Border = Util.whichBorderIsMeant (line, ((CollisionableBoxed)this.Holder.CollisionablePart).CollisionBox);

        }


        public bool hit (Util.Border border)
        {
            return this.Border == border;
        }
    }
}
