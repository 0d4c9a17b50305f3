/*
 * Keeps a process-wide snapshot of the mouse in static fields: position, wheel value, how each
 * changed since the previous update, and whether each of the three buttons is down now and was
 * down on the previous update. initialize sets everything to zero or false. update reads
 * Mouse.GetState and moves the current values into the last and was fields first, so every getter
 * reflects the latest update call. InputMouse reads the pressed flags and position from here, and
 * any comparison of now against before depends on update running exactly once per frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using LORDELOR;

namespace LORDELOR.managers.input {
    ///<summary> A static class that manages the mouse events. </summary>
    public class MouseHandler {
        ///<summary> The mouse events. </summary>
        private static Vector2 mousePosition;
        /// <summary>
        /// Position from the previous update; the first update after initialize measures the delta
        /// from (0,0).
        /// </summary>
        private static Vector2 lastMousePosition;
        private static Vector2 mouseDelta;
        /// <summary>
        /// ScrollWheelValue is a running total, so the change per update is kept separately in
        /// mouseWheelDelta.
        /// </summary>
        private static int mouseWheel;
        private static int lastMouseWheel;
        private static int mouseWheelDelta;

        private static bool mouseButtonLeftPressed;
        /// <summary>
        /// The was flags hold the button state from the previous update call.
        /// </summary>
        private static bool wasMouseButtonLeftPressed;
        private static bool mouseButtonRightPressed;
        private static bool wasMouseButtonRightPressed;
        private static bool mouseButtonMiddlePressed;
        private static bool wasMouseButtonMiddlePressed;

        public static Vector2 MousePosition {
            get {
                return mousePosition;
            }
        }

        public static Vector2 MouseDelta {
            get {
                return mouseDelta;
            }
        }

        public static int MouseWheel {
            get {
                return mouseWheel;
            }
        }

        public static int MouseWheelDelta {
            get {
                return mouseWheelDelta;
            }
        }

        public static bool MouseButtonLeftPressed {
            get {
                return mouseButtonLeftPressed;
            }
        }

        public static bool WasMouseButtonLeftPressed {
            get {
                return wasMouseButtonLeftPressed;
            }
        }

        public static bool MouseButtonRightPressed {
            get {
                return mouseButtonRightPressed;
            }
        }

        public static bool WasMouseButtonRightPressed {
            get {
                return wasMouseButtonRightPressed;
            }
        }

        public static bool MouseButtonMiddlePressed {
            get {
                return mouseButtonMiddlePressed;
            }
        }

        public static bool WasMouseButtonMiddlePressed {
            get {
                return wasMouseButtonMiddlePressed;
            }
        }

        /// <summary> Private Constructor. </summary>
        private MouseHandler() {
            //private to ensure this class cannot be instantiated
        }

        ///<summary> Initializes the transform specific structures </summary>
        public static void initialize() {
            mousePosition = Vector2.Zero;
            lastMousePosition = Vector2.Zero;
            mouseDelta = Vector2.Zero;
            mouseWheel = 0;
            lastMouseWheel = 0;
            mouseWheelDelta = 0;

            mouseButtonLeftPressed = false;
            mouseButtonRightPressed = false;
            mouseButtonMiddlePressed = false;

            wasMouseButtonLeftPressed = false;
            wasMouseButtonRightPressed = false;
            wasMouseButtonMiddlePressed = false;
        }

        public static void update() {
            //update state variables
            mousePosition = new Vector2(Mouse.GetState().X, Mouse.GetState().Y);
            // The delta is taken before lastMousePosition is overwritten; for example, X of 100
            // and then 130 gives a delta of 30.
            mouseDelta = MousePosition - lastMousePosition;
            lastMousePosition = MousePosition;
            mouseWheel = Mouse.GetState().ScrollWheelValue;
            // Wheel change since the last update; for example, 240 and then 360 gives 120. The
            // first update after initialize reports the whole running total.
            mouseWheelDelta = MouseWheel - lastMouseWheel;
            lastMouseWheel = MouseWheel;
            
            // Copied before the new state is read, so the was and current flags differ exactly on
            // the update where a button changes.
            wasMouseButtonLeftPressed = mouseButtonLeftPressed;
            wasMouseButtonRightPressed = mouseButtonRightPressed;
            wasMouseButtonMiddlePressed = mouseButtonMiddlePressed;

            mouseButtonLeftPressed = (Mouse.GetState().LeftButton) == ButtonState.Pressed;
            mouseButtonRightPressed = (Mouse.GetState().RightButton) == ButtonState.Pressed;
            mouseButtonMiddlePressed = (Mouse.GetState().MiddleButton) == ButtonState.Pressed;
        }
    }
}
