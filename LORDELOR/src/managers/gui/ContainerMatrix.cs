using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

using LORDELOR.managers;
using static LORDELOR.common.Util;
using LORDELOR.agent;

namespace LORDELOR.managers.gui
{
    public class ContainerMatrix : Container
    {
        private Direction expandDirection;

        public Direction ExpandDirection { get { return expandDirection; } }

        private Vector2 position;
        private int broadness;
        private float verticalGap;
        private float horizontalGap;

        /// <summary>
        /// Builds a structured Container
        /// </summary>
        /// <param name="expandDirection">The Direction (Direction.Up|Direction.Left) representing to which direction the (child) elements are expanded</param>
        /// <param name="broadness">The amount of elements forming an element line orthogonal(right angled) to the expand direction</param>
        /// <param name="gap">The distance between each element pair</param>
        public ContainerMatrix(string name, InterfaceElement[] children, Vector2 containerPosition, LORDELOR.common.Util.Direction expandDirection, int broadness, float gap)
            : base(name, new Bodily(containerPosition, Point.Zero), children)
        {
            init(containerPosition, expandDirection, broadness, gap, gap);
        }

        /// <summary>
        /// Builds a structured Container
        /// </summary>
        /// <param name="expandDirection">The Direction (Direction.Up|Direction.Left) representing to which direction the (child) elements are expanded</param>
        /// <param name="broadness">The amount of elements forming an element line orthogonal(right angled) to the expand direction</param>
        /// <param name="verticalGap">The distance between each vertical element pair</param>
        /// <param name="horizontalGap">The distance between each horizontal element pair</param>
        public ContainerMatrix(string name, InterfaceElement[] children, Vector2 containerPosition, LORDELOR.common.Util.Direction expandDirection, int broadness, float verticalGap, float horizontalGap)
            : base(name, new Bodily(containerPosition, Point.Zero), children)
        {
            init(containerPosition, expandDirection, broadness, verticalGap, horizontalGap);
        }

        private void init(Vector2 containerPosition, LORDELOR.common.Util.Direction expandDirection, int broadness, float verticalGap, float horizontalGap)
        {
            this.expandDirection = expandDirection;
            this.position = containerPosition;
            this.broadness = broadness;
            this.verticalGap = verticalGap;
            this.horizontalGap = horizontalGap;

            Vector2 currentPosition = containerPosition;

            float push = 0;
            float thickness = 0;

            for (int i = 0; i < children.Length; i++)
            {
                int horizontal = i % broadness;

                if (horizontal == 0 && i > 0)
                {
                    if (expandDirection == Direction.Down || expandDirection == Direction.Up)
                        currentPosition -= new Vector2(push, 0f);
                    else
                        currentPosition -= new Vector2(0f, push);

                    if (expandDirection == Direction.Down)
                        currentPosition += new Vector2(0f, thickness + verticalGap);
                    else if (expandDirection == Direction.Up)
                        currentPosition -= new Vector2(0f, thickness + verticalGap);
                    else if (expandDirection == Direction.Right)
                        currentPosition += new Vector2(thickness + horizontalGap, 0f);
                    else if (expandDirection == Direction.Left)
                        currentPosition -= new Vector2(thickness + horizontalGap, 0f);

                    push = 0;
                    thickness = 0;
                }

                if (expandDirection == Direction.Down || expandDirection == Direction.Up) //Thickness ist genau das Attribut der Richtung, in die matrix keine wachstum stattfindet, weil dazu dient es, in der matrix größe von zeile-zu-zeile die thickness anzupassen.
                {
                    if (children[i].Bounds.Height > thickness)
                        thickness = children[i].Bounds.Height;
                }
                else if (expandDirection == Direction.Left || expandDirection == Direction.Right)
                {
                    if (children[i].Bounds.Width > thickness)
                        thickness = children[i].Bounds.Width;
                }

                Vector2 offsetSub = Vector2.Zero;

                if (expandDirection == Direction.Left)
                    offsetSub = new Vector2(-children[i].Bounds.Width, 0f);
                else if (expandDirection == Direction.Up)
                    offsetSub = new Vector2(0f, -children[i].Bounds.Height);

                children[i].updatePositionInformation(currentPosition + offsetSub);

                if (expandDirection == Direction.Down || expandDirection == Direction.Up)
                {
                    push += children[i].Bounds.Width + horizontalGap;
                    currentPosition += new Vector2(children[i].Bounds.Width + horizontalGap, 0f);
                }
                else
                {
                    push += children[i].Bounds.Height + verticalGap;
                    currentPosition += new Vector2(0f, children[i].Bounds.Height + verticalGap);
                }
            }
        }
    }
}
