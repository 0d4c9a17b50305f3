/*
 * Base for interface events: holds the visual whose effects an event triggers, the region it
 * reacts to, and whether that region is screen-related. Subclasses assign Region and do their
 * polling in update, while position changes and moves are forwarded to the region.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using LORDELOR;
using LORDELOR.common;
using LORDELOR.agent;
using LORDELOR.managers.gui;
using LORDELOR.managers.input;
using LORDELOR.managers.input.regions;

namespace LORDELOR.managers.gui.toolbox
{
    public class InterfaceEvent
    {
        /// <summary>
        /// Assigned by subclasses; it must be set before updatePositionInformation or move is
        /// called.
        /// </summary>
        public Region Region;
        protected bool screenRelated;
        protected Visual visual;

        protected InterfaceEvent(Visual visual)
        {
            this.visual = visual;
        }

        /// <summary>
        /// Does nothing here; subclasses override it to check input once per frame.
        /// </summary>
        public virtual void update(GameTime gameTime)
        {

        }
        
        public virtual void updatePositionInformation(Vector2 position)
        {
            Region.updatePositionInformation(position);
        }

        public virtual void move(Vector2 offset)
        {
            Region.move(offset);
        }
    }
}
