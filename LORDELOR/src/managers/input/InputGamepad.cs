using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using LORDELOR.common;

namespace LORDELOR.managers.input {
    public class InputGamepad : InputModality {
        public Buttons[] HoldButtons;
        public Point[] HoldLeftStickIntervals;
        public float IntensityThresholdLeft;
        public Point[] HoldRightStickIntervals;
        public float IntensityThresholdRight;

        /// <summary>
        /// Constructor for the input from controller button presses/holding.
        /// </summary>
        /// <param name="usePressLock">Whether this should be locked from further insta-releases grabbing template.</param>
        /// <param name="holdButtons">The buttons to hold.</param>
        public InputGamepad(PlayerInput.UsePressLock usePressLock, Buttons[] holdButtons) {
            this.init(usePressLock, holdButtons, null, 0, null, 0);
        }

        /// <summary>
        /// Constructor for the input from controller button presses/holding.
        /// </summary>
        /// <param name="usePressLock">Whether this should be locked from further insta-releases grabbing template.</param>
        /// <param name="holdButton">The button to hold.</param>
        public InputGamepad(PlayerInput.UsePressLock usePressLock, Buttons holdButton) {
            this.init(usePressLock, new Buttons[] { holdButton }, null, 0, null, 0);
        }

        /// <summary>
        /// Constructor for the input from controller stick values. One stick only.
        /// 
        /// The stick intervals critertion is satisfied, if any interval matches in there.
        /// E.g. HoldLeftStickIntervals = { [45,90], [225,270] } satisfies both angle criterions
        /// </summary>
        /// <param name="usePressLock">Whether this should be locked from further insta-releases grabbing template.</param>
        /// <param name="stickPosition">Determines if the left stick or the rights stick should be used</param>
        /// <param name="holdLeftStickIntervals">The angle intervals in which the stick should be to fulfill this criterion.</param>
        /// <param name="intensityThresholdLeft">The minimal intensity that the stick has to have to fulfill this criterion.</param>
        public InputGamepad(PlayerInput.UsePressLock usePressLock, Util.LeftOrRight stickPosition, Point[] holdLeftStickIntervals, float intensityThresholdLeft) {
            if (stickPosition == Util.LeftOrRight.Left) {
                this.init(usePressLock, null, holdLeftStickIntervals, intensityThresholdLeft, null, 0);
            } else {
                this.init(usePressLock, null, null, 0, holdLeftStickIntervals, intensityThresholdLeft);
            }
        }

        /// <summary>
        /// Constructor for the input from controller button presses/holding and controller stick values.
        /// 
        /// The stick intervals critertion is satisfied, if any interval matches in there.
        /// E.g. HoldLeftStickIntervals = { [45,90], [225,270] } satisfies both angle criterions
        /// </summary>
        /// <param name="usePressLock">Whether this should be locked from further insta-releases grabbing template.</param>
        /// <param name="holdButtons">The buttons to hold (null if no buttons need to be pressed).</param>
        /// <param name="holdLeftStickIntervals">The angle intervals in which the stick should be to fulfill this criterion.</param>
        /// <param name="intensityThresholdLeft">The minimal intensity that the stick has to have to fulfill this criterion.</param>
        /// <param name="holdRightStickIntervals">The angle intervals in which the stick should be to fulfill this criterion.</param>
        /// <param name="intensityThresholdRight">The minimal intensity that the stick has to have to fulfill this criterion.</param>
        public InputGamepad(PlayerInput.UsePressLock usePressLock, Buttons[] holdButtons, Point[] holdLeftStickIntervals, float intensityThresholdLeft, Point[] holdRightStickIntervals, float intensityThresholdRight) {
            this.init(usePressLock, holdButtons, holdLeftStickIntervals, intensityThresholdLeft, holdRightStickIntervals, intensityThresholdRight);
        }

        private void init(PlayerInput.UsePressLock usePressLock, Buttons[] holdButtons, Point[] holdLeftStickIntervals, float intensityThresholdLeft, Point[] holdRightStickIntervals, float intensityThresholdRight) {
            this.usePressLock = usePressLock == PlayerInput.UsePressLock.Yes;
            this.HoldButtons = holdButtons;
            this.HoldLeftStickIntervals = holdLeftStickIntervals;
            this.IntensityThresholdLeft = intensityThresholdLeft;
            this.HoldRightStickIntervals = holdRightStickIntervals;
            this.IntensityThresholdRight = intensityThresholdRight;
        }
        
        /// <summary>
        /// Checks if the respective button and stick values are satisfied, if in use.
        /// </summary>
        /// <param name="gameTime">A snapshot of the timing values.</param>
        /// <param name="playerIndex">The player index to separate controller input for multiple players.</param>
        public override void check(GameTime gameTime, PlayerIndex playerIndex) {
            this.Active = false;

            //buttons presses
            if (this.HoldButtons != null) {
                if (GamePad.GetState(playerIndex).IsConnected) {
                    foreach (Buttons button in this.HoldButtons) {
                        if (GamePad.GetState(playerIndex).IsButtonDown(button)) {
                            this.Active = true;
                        }
                    }
                }
            }

            // left stick values
            if (this.HoldLeftStickIntervals != null) {
                if (GamePad.GetState(playerIndex).IsConnected) {
                    foreach (Point holdLeftStickInterval in this.HoldLeftStickIntervals) {
                        float degree = Util.stickToDegree(GamePad.GetState(playerIndex).ThumbSticks.Left);
                        if (GamePad.GetState(playerIndex).ThumbSticks.Left.Length() >= this.IntensityThresholdLeft && degree >= holdLeftStickInterval.X && degree <= holdLeftStickInterval.Y) {
                            this.Active = true;
                        }
                    }
                }
            }

            // right stick values
            if (this.HoldRightStickIntervals != null) {
                if (GamePad.GetState(playerIndex).IsConnected) {
                    foreach (Point holdRightStickInterval in this.HoldRightStickIntervals) {
                        float degree = Util.stickToDegree(GamePad.GetState(playerIndex).ThumbSticks.Right);
                        if (GamePad.GetState(playerIndex).ThumbSticks.Right.Length() >= this.IntensityThresholdRight && degree >= holdRightStickInterval.X && degree <= holdRightStickInterval.Y) {
                            this.Active = true;
                        }
                    }
                }
            }              
        }
    }
}
