/*
 * Combines up to four input sources (keyboard, gamepad, mouse, touch) into one action flag for a
 * player. checkForPress polls each present source every frame and turns their combined state into
 * Active, honoring a press lock for single-shot actions and an interruption that keeps the action
 * off until the press is no longer reported. press lets code trigger the action directly, and
 * updateAreaData passes a region to the mouse source.
 */
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using LORDELOR.common;
using LORDELOR.managers.input.regions;

namespace LORDELOR.managers.input
{
    public class PlayerInput
    {
        public enum UsePressLock { No = 0, Yes = 1,
            // other names for the two modes: active every frame (No) or once per press (Yes)
            DontUsePress = No, OnlyRead = No, NO_LOCK = No,
            UsePressIfPossible = Yes, On = Yes, WaitForFree = Yes, SINGLE_PRESS = Yes, NO_REPEAT_PRESS = Yes }

        /// <summary>
        /// Result of the last checkForPress or press call; read it after checkForPress has run in
        /// the frame.
        /// </summary>
        public bool Active;
        /// <summary>
        /// Set once a lock-using press has been reported; cleared only when no source is active.
        /// </summary>
        public bool PressedLock;

        public string ActionName;

        public int PlayerId;
        
        /// <summary>
        /// Set by interrupt; keeps Active false until a checkForPress call reports no press.
        /// </summary>
        private bool interrupted;
        private bool pressed;

        private InputKeyboard inputKeyboard;
        private InputGamepad inputGamepad;
        private InputMouse inputMouse;
        private InputTouch inputTouch;
        private InputModality[] inputModalities;

        public PlayerIndex PlayerInd
        {
            get
            {
                return Util.idToPlayerIndex(PlayerId);
            }
        }

        public bool Interrupted
        {
            get
            {
                return interrupted;
            }
        }

        private bool hasKeyboardInput
        {
            get
            {
                return (inputKeyboard != null);
            }
        }

        private bool hasGamepadInput
        {
            get
            {
                return (inputGamepad != null);
            }
        }

        private bool hasMouseInput
        {
            get
            {
                return (inputMouse != null);
            }
        }

        private bool hasTouchInput
        {
            get
            {
                return (inputTouch != null);
            }
        }

        public PlayerInput(int playerId, object actionName, InputKeyboard inputKeyboard)
        {
            init(playerId, actionName, inputKeyboard, null, null, null);
        }

        public PlayerInput(int playerId, object actionName, InputGamepad inputGamepad)
        {
            init(playerId, actionName, null, inputGamepad, null, null);
        }

        public PlayerInput(int playerId, object actionName, InputKeyboard inputKeyboard, InputGamepad inputGamepad)
        {
            init(playerId, actionName, inputKeyboard, inputGamepad, null, null);
        }

        public PlayerInput(int playerId, object actionName, InputGamepad inputGamepad, InputMouse inputMouse)
        {
            init(playerId, actionName, null, inputGamepad, inputMouse, null);
        }

        public PlayerInput(int playerId, object actionName, InputKeyboard inputKeyboard, InputMouse inputMouse)
        {
            init(playerId, actionName, inputKeyboard, null, inputMouse, null);
        }

        public PlayerInput(int playerId, object actionName, InputKeyboard inputKeyboard, InputGamepad inputGamepad, InputMouse inputMouse)
        {
            init(playerId, actionName, inputKeyboard, inputGamepad, inputMouse, null);
        }
        public PlayerInput(int playerId, object actionName, InputMouse inputMouse)
        {
            init(playerId, actionName, null, null, inputMouse, null);
        }

        public PlayerInput(int playerId, object actionName, InputTouch inputTouch)
        {
            init(playerId, actionName, null, null, null, inputTouch);
        }

        public PlayerInput(int playerId, object actionName, InputMouse inputMouse, InputTouch inputTouch)
        {
            init(playerId, actionName, null, null, inputMouse, inputTouch);
        }

        public PlayerInput(int playerId, object actionName, InputGamepad inputGamepad, InputMouse inputMouse, InputTouch inputTouch)
        {
            init(playerId, actionName, null, inputGamepad, inputMouse, inputTouch);
        }

        private void init(int playerId, object actionName, InputKeyboard inputKeyboard, InputGamepad inputGamepad, InputMouse inputMouse, InputTouch inputTouch)
        {
            this.PlayerId = playerId;
            // actionName can be any object and is stored by its ToString; a null actionName throws
            // here.
            this.ActionName = actionName.ToString();
            this.Active = false;
            this.PressedLock = false;

            this.interrupted = false;
            this.pressed = false;

            this.inputKeyboard = inputKeyboard;
            this.inputGamepad = inputGamepad;
            this.inputMouse = inputMouse;
            this.inputTouch = inputTouch;

            // Fixed order keyboard, gamepad, mouse, touch; absent sources stay as null entries and
            // are skipped when polling.
            this.inputModalities = new InputModality[] { inputKeyboard, inputGamepad, inputMouse, inputTouch };
        }

        /// <summary>
        /// Cancels the current action; it stays off until a checkForPress call finds no reported
        /// press.
        /// </summary>
        public void interrupt()
        {
            interrupted = true;
            Active = false;
        }

        public void checkForPress(GameTime gameTime)
        {
            Active = false;
            pressed = false;

            bool foundPress = false;
            bool usePressLock = false;

            // Every present source is checked, even after one is found active, so each updates its
            // own state.
            foreach(InputModality modality in inputModalities)
            {
                if(modality != null)
                {
                    modality.check(gameTime, PlayerInd);

                    foundPress = foundPress || modality.Active;
                    // The lock applies only when an active source asks for it; an idle source with
                    // a lock does not affect a press from another source.
                    usePressLock = usePressLock || (modality.Active && modality.UsePressLock);
                }
            }

            if (foundPress)
            {
                // Trace with lock: frame 1 held gives pressed true and sets the lock; frame 2 held
                // gives pressed false; on release the lock clears so the next press fires again.
                if (usePressLock)
                {
                    if (!PressedLock)
                    {
                        pressed = true;
                        PressedLock = true;
                    }
                    else
                        pressed = false;
                }
                else
                    pressed = true;
            }
            else
            {
                Active = false;
                pressed = false;
                PressedLock = false;
            }

            // Example: interrupting while a no-lock key is held keeps pressed true every frame, so
            // Active stays false until the release clears interrupted.
            if (!interrupted && pressed)
                Active = true;

            if (interrupted && !pressed)
                interrupted = false;
        }

        public void press()
        {
            checkForPressHelper(true);
        }

        /// <summary>
        /// Unlike checkForPress, this looks at whether any source is configured for locking, not
        /// whether it is active. With a lock each call toggles: the first sets Active and
        /// PressedLock, the next clears both. Without one Active is simply set.
        /// </summary>
        private void checkForPressHelper(bool set)
        {
            if ((hasKeyboardInput && inputKeyboard.UsePressLock) || (hasGamepadInput && inputGamepad.UsePressLock) || (hasMouseInput && inputMouse.UsePressLock) || (hasTouchInput && inputTouch.UsePressLock))
            {
                if (!PressedLock)
                {
                    Active = set;
                    PressedLock = set;
                }
                else
                {
                    Active = !set;
                    PressedLock = !set;
                }
            }
            else
                Active = set;
        }

        public void updateAreaData(Region area)
        {
            // Only a mouse source takes a region; otherwise the call does nothing.
            if (hasMouseInput)
                inputMouse.Area = area;
        }
    }
}
