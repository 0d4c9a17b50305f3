using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using LORDELOR;
using LORDELOR.common;

namespace LORDELOR.managers.input {
    public class InputTouch : InputModality {

        public bool Touch;
        /// <summary>
        /// Constructor for the input from touch screen press.
        /// </summary>
        /// <param name="usePressLock">Whether this should be locked from further insta-releases grabbing template.</param>
        /// <param name="touch">The touch status.</param>
        public InputTouch(PlayerInput.UsePressLock usePressLock, bool touch) {
            this.init(usePressLock, touch);
        }

        private void init(PlayerInput.UsePressLock usePressLock, bool touch) {
            this.usePressLock = usePressLock == PlayerInput.UsePressLock.Yes;
            this.Touch = touch;
        }

        /// <summary>
        /// Checks if the touch status is Touched
        /// </summary>
        /// <param name="gametime">A snapshot of the timing values.</param>
        public override void check(GameTime gametime, PlayerIndex playerIndex) {
            this.Active = Touch && TouchHandler.Touched;
        }
    }
}
