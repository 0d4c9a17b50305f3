using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using LORDELOR;
using LORDELOR.common;

namespace LORDELOR.managers.input {
    public abstract class InputModality {
        protected bool usePressLock;
        public bool UsePressLock {
            get {
                return this.usePressLock;
            }
        }

        /// <summary>
        /// Flagged as true if this input modality is active.
        /// </summary>
        public bool Active;

        protected InputModality() {
        }

        ///<summary> Checks if the key/button corresponding to this input modality is pressed or not. </summary>
        /// <param name="gameTime">A snapshot of the timing values.</param>
        /// <param name="playerIndex">The player index to separate controller input for multiple players.</param>
        public abstract void check(GameTime gameTime, PlayerIndex playerIndex);
    }
}
