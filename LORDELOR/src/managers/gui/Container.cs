/*
 * Groups interface elements under one body that has no sound or visual of its own. It forwards
 * each frame's update and draw to its children in array order, after its own base work.
 */
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using LORDELOR;
using LORDELOR.common;
using LORDELOR.agent;
using LORDELOR.agent.visual;
using LORDELOR.managers.input;
using LORDELOR.managers.input.regions;
using LORDELOR.managers.gui.toolbox;

namespace LORDELOR.managers.gui
{
    public class Container : InterfaceElement
    {
        /// <summary>
        /// Stored as given and iterated every frame, so it must be non-null.
        /// </summary>
        protected InterfaceElement[] children;

        public Container
        (
            string name,
            Bodily bodily,
            InterfaceElement[] children
        ) : base
        (
            name,
            null,
            bodily,
            null,
            null,
            null,
            null
        )
        {
            this.children = children;
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);
            // Children update after the container, in array order.
            foreach (InterfaceElement ie in children)
            {
                ie.update(gameTime);
            }
        }

        public override void doDraw(GameTime gameTime)
        {
            // Children draw after the container's own drawing, in array order.
            base.doDraw(gameTime);
            foreach (InterfaceElement ie in children)
            {
                ie.doDraw(gameTime);
            }
        }
    }
}
