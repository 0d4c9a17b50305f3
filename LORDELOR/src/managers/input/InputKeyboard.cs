using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace LORDELOR.managers.input {
    public class InputKeyboard : InputModality {
        public Keys[] HoldKeys;

        /// <summary>
        /// Constructor for the input from key presses/holding.
        /// </summary>
        /// <param name="usePressLock">Whether this should be locked from further insta-releases grabbing template.</param>
        /// <param name="holdKeys">The keys to hold.</param>
        public InputKeyboard(PlayerInput.UsePressLock usePressLock, params Keys[] holdKeys) {
            this.init(usePressLock, holdKeys);
        }

        /// <summary>
        /// Constructor for the input from key presses/holding.
        /// </summary>
        /// <param name="usePressLock">Whether this should be locked from further insta-releases grabbing template.</param>
        /// <param name="holdKey">The key to hold.</param>
        public InputKeyboard(PlayerInput.UsePressLock usePressLock, Keys holdKey) {
            this.init(usePressLock, new Keys[] { holdKey });
        }

        private void init(PlayerInput.UsePressLock usePressLock, Keys[] holdKeys) {
            this.usePressLock = usePressLock == PlayerInput.UsePressLock.Yes;
            this.HoldKeys = holdKeys;
        }

        /// <summary>
        /// Checks if the respective key is pressed or not.
        /// </summary>
        /// <param name="gameTime">A snapshot of the timing values.</param>
        public override void check(GameTime gameTime, PlayerIndex playerIndex) {
            this.Active = false;
            if (this.HoldKeys != null) {
                foreach (Keys key in this.HoldKeys) {
                    if (Keyboard.GetState().IsKeyDown(key)) {
                        this.Active = true;
                    }
                }
            }
        }
    }
}
