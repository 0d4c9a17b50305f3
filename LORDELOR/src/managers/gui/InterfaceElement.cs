/*
 * Base for on-screen elements built on Agent. It tracks visibility, a set of input events with
 * their regions, and hooked child elements that follow the parent. Position changes, moves and
 * updates are passed down to event regions and hooked elements, and drawing is skipped when the
 * element is hidden. Subclasses call initializeEvents and initializeEffects from their
 * constructors, override handleInputs and setInputs, and use show and hide to toggle drawing;
 * hiding also resets the visual effects.
 */
using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using LORDELOR.agent;
using LORDELOR.agent.visual;
using LORDELOR.managers.gui.textbox;
using LORDELOR.managers.input;
using LORDELOR.managers.input.regions;
using LORDELOR.managers.gui.toolbox;

namespace LORDELOR.managers.gui
{
    public class InterfaceElement : Agent
    {
        protected bool visible;
        
        // on one level below the visual effect, true events
        protected InterfaceEvent[] events;

        // with parts, e.g. buttons or comboboxes
        protected InterfaceElement[] hookedElements;

        /// <summary>
        /// Holds the next value that getRegisteredEventsCounter hands out; init starts it at 0.
        /// </summary>
        protected int registeredEventCounter;

        protected List<PlayerInput> inputs;

        public bool Visible { get { return visible; } }
        /// <summary>
        /// Bounds reads the body rectangle, so it reflects updatePositionInformation, move and
        /// updateBoundaryInformation.
        /// </summary>
        public Rectangle Bounds { get { return BodilyPart.Body; } }

        //###########################################################################
        public InterfaceElement(string name,Audible audible,BodilyInterface bodily,Visual visual) : base(name, audible, bodily, null, null, visual, null)
        {
            init();
        }
        public InterfaceElement(string name, Audible audible, Bodily bodily, Movable movable, Visual visual) : base(name, audible, bodily, null, movable, visual, null)
        {
            init();
        }
        public InterfaceElement(string name, Audible audible, Bodily bodily, Collisionable collisionable, Movable movable, Visual visual, Logical logical) : base(name, audible, bodily, collisionable, movable, visual, logical)
        {
            init();
        }
        
        private void init()
        {
            visible = true;
            registeredEventCounter = 0;
        }

        //###########################################################################
        protected void initializeEffects(bool putGivenOnFront, VisualEffect[] effects, Visual visual)
        {
            // Each non-null effect is initialized against the visual before it is inserted, and
            // null entries are skipped both here and when adding.
            foreach (VisualEffect effect in effects)
            { if (effect != null) { effect.initialize(visual); } }
            addVisualEffects(putGivenOnFront, effects, visual);
        }
        protected void initializeEvents(InterfaceEvent[] events)
        {
            this.events = events;
        }
        //###########################################################################
        protected int getRegisteredEventsCounter()
        {
            // Returns the current count and then increments it, so successive calls yield 0, 1, 2
            // and so on.
            int c = registeredEventCounter;
            registeredEventCounter++;
            return c;
        }
        //###########################################################################
        protected void addVisualEffect(bool toFront, VisualEffect effect, Visual visual)
        {
            if (visual != null)
            {
                // The effect array is rebuilt as a list, dropping any null entries already in it.
                // The new effect goes to index 0 or to the end, and the list is stored back as a
                // new array. Nothing happens when visual is null.
                List<VisualEffect> temp = new List<VisualEffect>();
                if (visual.VisualEffects != null) { foreach (VisualEffect v in visual.VisualEffects) { if (v != null) { temp.Add(v); } } }
                temp.Insert(toFront ? 0 : temp.Count, effect);
                visual.VisualEffects = temp.ToArray();
            }
        }
        protected void addVisualEffects(bool toFront, VisualEffect[] effects, Visual visual)
        {
            // Reversing before front insertion keeps the given order. Adding [a, b] to an existing
            // [x] inserts b first, giving [b, x], then a, giving [a, b, x].
            if (toFront) { effects = effects.Reverse().ToArray(); }
            foreach (VisualEffect effect in effects)
            {
                if (effect != null) { addVisualEffect(toFront, effect, visual); }
            }
        }
        
        //###########################################################################
        public virtual void updatePositionInformation(Vector2 position)
        {
            // Sets the same absolute position on the body, on every event region and on every
            // hooked element, so all of them share the parent's position.
            BodilyPart.Position = position;
            if (events != null)
            {
                foreach (InterfaceEvent e in events) { e.Region.updatePositionInformation(position); }
            }
            if (hookedElements != null)
            {
                foreach (InterfaceElement e in hookedElements)
                {
                    if (e != null) { e.updatePositionInformation(position); }
                }
            }
        }
        public virtual void move(Vector2 offset)
        {
            // This shifts by a relative offset and calls each event's own move instead of updating
            // its region directly, so hooked elements keep their distance from the parent.
            BodilyPart.Position += offset;
            if (events != null)
            {
                foreach (InterfaceEvent e in events) { e.move(offset); }
            }
            if (hookedElements != null)
            {
                foreach (InterfaceElement e in hookedElements)
                {
                    if (e != null) { e.move(offset); }
                }
            }
        }
        public virtual void updateBoundaryInformation(Point size)
        {
            BodilyPart.Size = size;
        }
        public virtual void reset()
        {
            if (VisualPart != null && VisualPart.VisualEffects != null)
            {
                foreach (VisualEffect v in VisualPart.VisualEffects) { v.reset(); }
            }
        }

        //###########################################################################
        public override void update(GameTime gameTime)
        {
            base.update(gameTime);
            if (events != null)
            {
                foreach (InterfaceEvent e in events)
                {
                    e.update(gameTime);
                }
            }
            if (hookedElements != null)
            {
                foreach (InterfaceElement e in hookedElements)
                {
                    if (e != null) { e.update(gameTime); }
                }
            }
        }
        //###########################################################################
        public override void draw(GameTime gameTime)
        {
            if (visible) { base.draw(gameTime); }
        }
        public override void doDraw(GameTime gameTime)
        {
            base.doDraw(gameTime);
            if (hookedElements != null)
            {
                foreach (InterfaceElement e in hookedElements)
                {
                    // Hooked elements are drawn after the element's own visuals, and each one goes
                    // through its own draw, where its own visible flag is checked.
                    if (e != null) { e.draw(gameTime); }
                }
            }
        }

        //###########################################################################
        protected virtual void setInputs()
        {
            inputs = new List<PlayerInput>();
        }
        public virtual List<PlayerInput> getInputs()
        {
            // Before setInputs has run, each call returns a new empty list, so anything a caller
            // adds to it is not kept.
            if (inputs == null) { return new List<PlayerInput>(); }
            return inputs;
        }
        public virtual void handleInputs(GameTime gameTime) { }

        // nice virtual methods for subclassing
        public virtual void show()
        {
            visible = true;
        }
        public virtual void hide()
        {
            visible = false;
            // Hiding also resets every visual effect, so effects start from their reset state when
            // the element is shown again.
            reset();
        }

        //###########################################################################
        public virtual void showEffects(int effectId, bool cascaded)
        {
            // effectId indexes the visual's effect array in its current order, which changes when
            // addVisualEffect inserts at the front. An id at or past the array's length is
            // ignored.
            if (VisualPart != null && VisualPart.VisualEffects != null && effectId < VisualPart.VisualEffects.Length)
            {
                VisualPart.VisualEffects[effectId].showEffect();
            }
        }
        public virtual void hideEffects(int effectId, bool cascaded)
        {
            if (VisualPart != null && VisualPart.VisualEffects != null && effectId < VisualPart.VisualEffects.Length)
            {
                VisualPart.VisualEffects[effectId].hideEffect();
            }
        }
    }
}
