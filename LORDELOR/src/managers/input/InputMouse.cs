/*
 * Turns the shared mouse state kept by MouseHandler into one Active flag for a single input,
 * matched against a set of mouse events: clicks, double clicks, drags and hover changes,
 * optionally limited to a region in screen or map coordinates. Each call to check clears Active
 * and computes it again from the button state left by the latest MouseHandler.update, plus private
 * fields that carry state from one call to the next. Click and double-click events fire on the
 * call where a button is down after a call where it was up. Double clicks are timed against
 * ClickLockTime and drags against StartDragTime. Each check adds the frame's elapsed time to those
 * timers, so calling check more than once per frame makes them run faster.
 */
using System;
using Microsoft.Xna.Framework;
using LORDELOR.agent;
using LORDELOR.managers.input.regions;
using LORDELOR.common;
using System.Linq;
using LORDELOR.managers.gui;

namespace LORDELOR.managers.input {
    public class InputMouse : InputModality {
        // how long a succesful click lasts
        public static int ClickLockTime = 100;
        // how long a succesful drag may last to be detected as such
        public static int StartDragTime = 40;

        /// <summary>
        /// Region tested against the mouse position; when it is null the input responds anywhere
        /// and no hover event can ever fire.
        /// </summary>
        public Region Area;
        /// <summary>
        /// When false, the mouse position is converted with screenCoordToMapCoord before the region
        /// test, so the region is given in map coordinates.
        /// </summary>
        public bool AreaRelatesToScreen;
        /// <summary>
        /// The events this input reacts to; if any one of them is satisfied, Active is set.
        /// </summary>
        public MouseEvent[] MouseEvents;
        ///<summary> A flag that this button template was started to be hovered. Internal use only. </summary>
        public bool HoverLock;

        /// <summary>
        /// True only when the constructor got a double-click event, which switches check to the
        /// timing between two presses.
        /// </summary>
        public bool UseClickLock;
        /// <summary>
        /// Milliseconds since the release that followed a first press; it is reset to zero once it
        /// reaches ClickLockTime.
        /// </summary>
        private int clickLockCounter;
        /// <summary>
        /// Click lock stages: waitForStart is set by a press, started by the next release, and
        /// finished when the counter reaches ClickLockTime; finished is cleared at the start of the
        /// following check.
        /// </summary>
        private bool clickLockWaitForStart;
        private bool clickLockStarted;
        private bool clickLockFinished;

        /// <summary>
        /// Set when a drag start fires; cleared whenever the hold counter is reset.
        /// </summary>
        private bool successfulDragStart;
        /// <summary>
        /// Milliseconds a drag button has been held; it is reset once it has reached StartDragTime.
        /// </summary>
        private int holdDownCounter;
        /// <summary>
        /// Whether a drag-end button was down on the previous check, so a drag end fires only on
        /// the call where that button is released.
        /// </summary>
        private bool lastDragEndClick;
        /// <summary>
        /// Set once a hold reaches StartDragTime; cleared when a drag end fires.
        /// </summary>
        private bool wasDragging;

        /// <summary>
        /// Whether any listed click or double-click button was up on the previous check; a press
        /// counts only when this is true, which makes clicks fire on the press edge.
        /// </summary>
        private bool wasReleasing;

        // the mouse event types possible
        public enum MouseEvent {
            /// <summary>
            /// LeftClick has the value 0, so it is also the default element of a new MouseEvent
            /// array.
            /// </summary>
            LeftClick,
            RightClick,
            MiddleClick,
            LeftDoubleClick,
            RightDoubleClick,
            MiddleDoubleClick,
            LeftDragStart,
            LeftDragEnd,
            RightDragStart,
            RightDragEnd,
            MiddleDrag,
            MiddleDragStart,
            MiddleDragEnd,
            Hover,
            HoverEnter,
            HoverLeave,
            // other names for the events above
            ClickLeft = LeftClick, CLICKED = LeftClick, LeftButton = LeftClick, LeftButtonPressed = LeftClick, MouseDown = LeftClick,
            /// <summary>
            /// An alias shares the value of the event it names, so has treats both names as the
            /// same event.
            /// </summary>
            DoubleClicked = LeftDoubleClick,
            MouseDrag = LeftDragStart,
            MouseRelease = LeftDragEnd, LeftButtonReleased = LeftDragEnd,
            MouseOver = Hover, MouseHover = Hover, Hovering = Hover, MOVED = Hover,
            MouseIn = HoverEnter,
            MouseOut = HoverLeave
        };

        ///<summary> Constructor for a mouse event input that considers the position of the mouse. </summary>
        public InputMouse(PlayerInput.UsePressLock usePressLock, Region area, bool areaRelatesToScreen, MouseEvent[] areaMouseEvents) {
            // The click lock is turned on when any double-click event is in the list, because a
            // double click needs the timing between two presses.
            init(usePressLock, areaMouseEvents.Contains(MouseEvent.LeftDoubleClick) || areaMouseEvents.Contains(MouseEvent.RightDoubleClick) || areaMouseEvents.Contains(MouseEvent.MiddleDoubleClick), area, areaRelatesToScreen, areaMouseEvents);
        }

        ///<summary> Constructor for a mouse event input that considers the position of the mouse. </summary>
        public InputMouse(PlayerInput.UsePressLock usePressLock, Region area, bool areaRelatesToScreen, MouseEvent areaMouseEvent) {
            init(usePressLock, (areaMouseEvent==MouseEvent.LeftDoubleClick || areaMouseEvent==MouseEvent.RightDoubleClick || areaMouseEvent==MouseEvent.MiddleDoubleClick), area, areaRelatesToScreen, new MouseEvent[] { areaMouseEvent });
        }

        ///<summary> Constructor for a left click input that considers the position of the mouse. </summary>
        public InputMouse(PlayerInput.UsePressLock usePressLock, Region area, bool areaRelatesToScreen) {
            init(usePressLock, false, area, areaRelatesToScreen, new MouseEvent[] { MouseEvent.LeftClick });
        }

        ///<summary> Constructor for a mouse event input that does not depend on the position. </summary>
        ///<param name="usePressLock"></param>
        ///<param name="mouseEvent"></param>
        public InputMouse(PlayerInput.UsePressLock usePressLock, MouseEvent mouseEvent) {
            // With a null area the position is ignored, so the screen flag has no effect here.
            init(usePressLock, false, null, true, new MouseEvent[] { mouseEvent });
        }

        ///<summary> Constructor for a mouse button pressed. </summary>
        ///<param name="usePressLock"></param>
        ///<param name="button"></param>
        public InputMouse(PlayerInput.UsePressLock usePressLock, Util.LeftOrMidOrRight button) {
            // If button matches none of the three branches, the element keeps its default value,
            // LeftClick.
            MouseEvent[] mouseEvents = new MouseEvent[1];
            if (button == Util.LeftOrMidOrRight.Left) {
                mouseEvents[0] = MouseEvent.LeftClick;
            } else if (button == Util.LeftOrMidOrRight.Right) {
                mouseEvents[0] = MouseEvent.RightClick;
            } else if (button == Util.LeftOrMidOrRight.Middle) {
                mouseEvents[0] = MouseEvent.MiddleClick;
            }
            init(usePressLock, false, null, false, mouseEvents);
        }

        ///<summary> Constructor for a mouse button pressed. </summary>
        ///<param name="usePressLock"></param>
        ///<param name="button"></param>
        public InputMouse(PlayerInput.UsePressLock usePressLock, Util.LeftOrMidOrRight button, bool isDoubleClick) {
            MouseEvent[] mouseEvents = new MouseEvent[1];
            if (button == Util.LeftOrMidOrRight.Left) {
                mouseEvents[0] = isDoubleClick ? MouseEvent.LeftDoubleClick : MouseEvent.LeftClick;
            } else if (button == Util.LeftOrMidOrRight.Right) {
                mouseEvents[0] = isDoubleClick ? MouseEvent.RightDoubleClick : MouseEvent.RightClick;
            } else if (button == Util.LeftOrMidOrRight.Middle) {
                mouseEvents[0] = isDoubleClick ? MouseEvent.MiddleDoubleClick : MouseEvent.MiddleClick;
            }
            // The same flag picks the double-click events and turns on the click lock they depend
            // on.
            init(usePressLock, isDoubleClick, null, false, mouseEvents);
        }

        ///<summary> Initialization. </summary>
        private void init(PlayerInput.UsePressLock usePressLock, bool useClickLock, Region area, bool areaRelatesToScreen, MouseEvent[] mouseEvents) {
            this.usePressLock = usePressLock == PlayerInput.UsePressLock.Yes;
            this.UseClickLock = useClickLock;
            this.Area = area;
            this.AreaRelatesToScreen = areaRelatesToScreen;
            this.MouseEvents = mouseEvents;
            
            // Everything starts idle: no hover, click lock or drag in progress.
            this.HoverLock = false;

            this.clickLockCounter = 0;
            this.clickLockWaitForStart = false;
            this.clickLockStarted = false;
            this.clickLockFinished = false;

            this.holdDownCounter = 0;
            this.lastDragEndClick = false;
            this.wasDragging = false;
            this.wasReleasing = false;
            this.successfulDragStart = false;
        }

        public override void check(GameTime gameTime, PlayerIndex playerIndex) {
            this.Active = false;
            
            // check click lock
            if (this.clickLockFinished) {
                // A finished lock stays visible for one check only, then returns to idle.
                this.clickLockStarted = false;
                this.clickLockFinished = false;
            }
            if (this.clickLockStarted) {
                // Elapsed time is cut to whole milliseconds; with 16.67 ms frames this adds 16 per
                // call, so the counter reaches 100 on the seventh call (112).
                this.clickLockCounter += (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                if (this.clickLockCounter >= InputMouse.ClickLockTime) {
                    this.clickLockCounter = 0;
                    this.clickLockFinished = true;
                }
            }

            // single click and double click buttons down flags
            bool something_pressed = (this.has(MouseEvent.LeftClick) && MouseHandler.MouseButtonLeftPressed) ||
                (this.has(MouseEvent.RightClick) && MouseHandler.MouseButtonRightPressed) ||
                (this.has(MouseEvent.MiddleClick) && MouseHandler.MouseButtonMiddlePressed);
            bool something_pressed_double = (this.has(MouseEvent.LeftDoubleClick) && MouseHandler.MouseButtonLeftPressed) ||
                (this.has(MouseEvent.RightDoubleClick) && MouseHandler.MouseButtonRightPressed) ||
                (this.has(MouseEvent.MiddleDoubleClick) && MouseHandler.MouseButtonMiddlePressed);

            // single click and double button "has been released" flags
            bool something_released = (this.has(MouseEvent.LeftClick) && !MouseHandler.MouseButtonLeftPressed) ||
                (this.has(MouseEvent.RightClick) && !MouseHandler.MouseButtonRightPressed) ||
                (this.has(MouseEvent.MiddleClick) && !MouseHandler.MouseButtonMiddlePressed) ||
                (this.has(MouseEvent.LeftDoubleClick) && !MouseHandler.MouseButtonLeftPressed) ||
                (this.has(MouseEvent.RightDoubleClick) && !MouseHandler.MouseButtonRightPressed) ||
                (this.has(MouseEvent.MiddleDoubleClick) && !MouseHandler.MouseButtonMiddlePressed);

            // drag start and end mouse insta-pressed flags
            // needs to have at least one button of the holder pressed
            bool drag_start_pressed = (this.has(MouseEvent.LeftDragStart) && MouseHandler.MouseButtonLeftPressed) ||
                (this.has(MouseEvent.RightDragStart) && MouseHandler.MouseButtonRightPressed) ||
                (this.has(MouseEvent.MiddleDragStart) && MouseHandler.MouseButtonMiddlePressed);

            // Because this also feeds something_down, holding a drag-end button alone runs the
            // hold counter as well.
            bool drag_end_pressed = (this.has(MouseEvent.LeftDragEnd) && MouseHandler.MouseButtonLeftPressed) ||
                (this.has(MouseEvent.RightDragEnd) && MouseHandler.MouseButtonRightPressed) ||
                (this.has(MouseEvent.MiddleDragEnd) && MouseHandler.MouseButtonMiddlePressed);

            // True when a listed drag-end button is up; together with lastDragEndClick it finds
            // the release call.
            bool drag_end_released = (this.has(MouseEvent.LeftDragEnd) && !MouseHandler.MouseButtonLeftPressed) ||
                (this.has(MouseEvent.RightDragEnd) && !MouseHandler.MouseButtonRightPressed) ||
                (this.has(MouseEvent.MiddleDragEnd) && !MouseHandler.MouseButtonMiddlePressed);

            // something should be pressed down or could still be held down
            bool something_down = drag_start_pressed || drag_end_pressed;

            // wants mouse pressed after release
            bool wants_to_release = false;

            // mouse position relevant
            bool mouse_relevant_for_this_region = false;
            // check mouse position for the different flags and kind of "click locks"
            if (this.Area == null) {
                // Without an area every position counts and the hover handling below is skipped.
                mouse_relevant_for_this_region = true;
            } else {
                Vector2 temp_pos = MouseHandler.MousePosition;
                    if(!this.AreaRelatesToScreen){
                        temp_pos = Manager2D.ScreenManager.screenCoordToMapCoord(temp_pos);
                    }
                // Inside the region, HoverEnter fires once and sets HoverLock until the mouse
                // leaves, HoverLeave sets HoverLock so that the later exit fires once, and Hover
                // fires on every call.
                if (this.Area.IsInRegion(temp_pos)) {
                    mouse_relevant_for_this_region = true;
                    bool hoverEnter = false;
                    if (this.has(MouseEvent.HoverEnter)) {
                        if (!this.HoverLock) {
                            hoverEnter = true;
                            this.HoverLock = true;
                        }
                    }

                    if (this.has(MouseEvent.HoverLeave)) {
                        this.HoverLock = true;
                    }

                    // A plain assignment is enough here, because so far this call has only cleared
                    // Active.
                    this.Active = this.has(MouseEvent.Hover) ? true : hoverEnter;
                } else {
                    if (this.has(MouseEvent.HoverLeave)) {
                        if (this.HoverLock) {
                            this.HoverLock = false;
                            this.Active = true;
                        }
                    }

                    if (this.has(MouseEvent.HoverEnter)) {
                        this.HoverLock = false;
                    }
                }
            }

            //check if the mouse is pressed somewhere (depending on simple or double click)
            if (mouse_relevant_for_this_region && this.wasReleasing) {
                // For an input with one click event, a button that is up on one call and down on
                // the next gives true once; holding the button keeps this false afterwards.
                wants_to_release = something_pressed || something_pressed_double;
            }

            // remaining updates only for clicks and drags
            if (mouse_relevant_for_this_region) {
                // check for drag if mouse held down
                if (something_down && this.holdDownCounter < InputMouse.StartDragTime) {
                    // Example at 16 ms per call: 16, 32, 48; the third call meets StartDragTime
                    // (40) and a drag start fires.
                    this.holdDownCounter += (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                } else {
                    // Reached when no drag button is down or the counter has already met
                    // StartDragTime, so in the example above the fourth call resets the counter to
                    // 0 and the count starts again.
                    this.holdDownCounter = 0;
                    this.successfulDragStart = false;
                }
                // With the press lock, a drag start that has already fired does not fire again
                // until the reset above clears successfulDragStart.
                if (!this.UsePressLock || (this.UsePressLock && !this.successfulDragStart)) {
                    if (this.holdDownCounter >= InputMouse.StartDragTime) {
                        if (this.hasDragStartEvent()) {
                            this.Active = true;
                            this.successfulDragStart = true;
                        }
                        // Set even without a drag start event, so an input that lists only a drag
                        // end can still detect the end of a hold.
                        this.wasDragging = true;
                    }
                }

                // check if drag has ended (mouse being released)
                if (this.wasDragging && this.lastDragEndClick) {
                    if (drag_end_released && this.hasDragEndEvent()) {
                        this.Active = true;
                        this.wasDragging = false;
                    }
                }
                // Stored after the end test, so that test always compares against the previous
                // call.
                this.lastDragEndClick = drag_end_pressed;
            }

            // check for mouse released (instant click lock start)
            if (something_released) {
                // The release after a press moves the lock from waiting to started, which starts
                // the double-click timer.
                if (this.clickLockWaitForStart) {
                    this.clickLockWaitForStart = false;
                    this.clickLockStarted = true;
                }
            }

            // check for mouse pressed again (instant events)
            if (wants_to_release) {
                // With the click lock on, a press while the lock is idle fires nothing; it only
                // arms the lock below.
                if (this.UseClickLock) {
                    // click lock for double click
                    if (this.clickLockStarted && !this.clickLockFinished && something_pressed_double) {
                        // This is the second press of a double click, made before ClickLockTime
                        // ran out; the lock is reset so a third press starts a new pair.
                        this.Active = true;
                        this.clickLockWaitForStart = false;
                        this.clickLockStarted = false;
                        this.clickLockFinished = false;
                        this.clickLockCounter = 0;
                    } else if (this.clickLockFinished) {
                        // Reached only on the call where the timer has just run out; there a press
                        // counts as a plain click.
                        this.Active = this.Active ||
                            something_pressed || something_pressed_double;
                    }
                } else {
                    // Without the click lock, any fresh press of a listed button fires, and a
                    // hover or drag result already in Active is kept.
                    this.Active = this.Active ||
                        something_pressed || something_pressed_double;
                }
            }

            // start lock for next click
            if (this.UseClickLock) {
                if (something_pressed || something_pressed_double) {
                    // Each press arms the lock, so the release that follows starts the timer.
                    this.clickLockWaitForStart = true;
                }
            }

            // Stored last, so the press test in the next call sees this call's release state.
            this.wasReleasing = something_released;
        }

        private bool has(MouseEvent mouseEvent) {
            // Searches the event list in order; an alias matches because it shares its event's
            // value.
            return this.MouseEvents.Contains(mouseEvent);
        }

        private bool hasDragStartEvent() {
            return this.has(MouseEvent.LeftDragStart) || this.has(MouseEvent.RightDragStart) || this.has(MouseEvent.MiddleDragStart);
        }

        private bool hasDragEndEvent() {
            return this.has(MouseEvent.LeftDragEnd) || this.has(MouseEvent.RightDragEnd) || this.has(MouseEvent.MiddleDragEnd);
        }
    }
}
