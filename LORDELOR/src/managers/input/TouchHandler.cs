/*
 * Tracks whether the touch panel is being touched and where, and maps raw touch coordinates to
 * screen coordinates through a four-point calibration. All state is static. initialize resets it,
 * and update refreshes the touch flag and position. setupCalibration must run before
 * calibratePosition, because initialize leaves the scale at zero.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using LORDELOR;

namespace LORDELOR.managers.input {
    public class TouchHandler {

        private static bool touched;

        private static Vector2 lastTouchPosition;

        // calibration
        // the offset used for calibration
        private static Vector2 calibrationOffset;

        // the scale used for calibration
        private static Vector2 calibrationScale;

        public static bool Touched {
            get {
                return touched;
            }
        }

        public static Vector2 LastTouchPosition {
            get {
                return lastTouchPosition;
            }
        }

        public static Vector2 CalibrationOffset {
            get {
                return calibrationOffset;
            }
        }

        public static Vector2 CalibrationScale {
            get {
                return calibrationScale;
            }
        }
        
        /// <summary> Private Constructor. </summary>
        private TouchHandler() {
            //private to ensure this class cannot be instantiated
        }

        ///<summary> Initializes the transform specific structures </summary>
        public static void initialize() {
            touched = false;
            lastTouchPosition = Vector2.Zero;

            calibrationOffset = Vector2.Zero;
            calibrationScale = Vector2.Zero;
        }

        /// <summary>
        /// The points are taken as top-left, top-right, bottom-right and bottom-left, and each is
        /// pushed outward by screenBorderDistance. The offset averages the left X values and the
        /// top Y values; the scale is the averaged right and bottom edges minus that offset.
        /// Example: corners (110,60), (910,40), (900,740), (100,760) with border (10,10) become
        /// (100,50), (920,30), (910,750), (90,770), giving offset (95,40) and scale (820,720).
        /// </summary>
        public static void setupCalibration(Vector2 calibrationPoint1, Vector2 calibrationPoint2, Vector2 calibrationPoint3, Vector2 calibrationPoint4, Vector2 screenBorderDistance) {
            calibrationPoint1 -= screenBorderDistance;
            calibrationPoint2 += new Vector2(screenBorderDistance.X, -screenBorderDistance.Y);
            calibrationPoint3 += screenBorderDistance;
            calibrationPoint4 += new Vector2(-screenBorderDistance.X, screenBorderDistance.Y);

            calibrationOffset = new Vector2((calibrationPoint1.X + calibrationPoint4.X) / 2,
                (calibrationPoint1.Y + calibrationPoint2.Y) / 2);

            calibrationScale = new Vector2((calibrationPoint2.X + calibrationPoint3.X) / 2 - calibrationOffset.X,
                (calibrationPoint3.Y + calibrationPoint4.Y) / 2 - calibrationOffset.Y);
        }

        /// <summary>
        /// Maps a position on a touch screen to a true position on the display.
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public static Vector2 calibratePosition(Vector2 position, Vector2 correction) {
            // Scales the position to 0..1 of the calibrated area, then to RealScreenSize. With the
            // example calibration, (505,400) gives (0.5,0.5), which is (640,360) on a 1280x720
            // screen before correction is added. With the zero scale left by initialize, the
            // division yields infinite or NaN values.
            return new Vector2((position.X - calibrationOffset.X) / calibrationScale.X * Manager2D.ScreenManager.RealScreenSize.X,
                (position.Y - calibrationOffset.Y) / calibrationScale.Y * Manager2D.ScreenManager.RealScreenSize.Y) + correction;
        }

        public static void update() {
            // Only Android refreshes this state; on other platforms touched keeps its last value,
            // which is false after initialize.
            if (Game2D.CurrentPlatform == Game2D.Platform.Android) {
                touched = false;

                TouchCollection touchPositions = TouchPanel.GetState();

                foreach (TouchLocation touchPosition in touchPositions) {
                    if (touchPosition.State == TouchLocationState.Pressed ||
                        touchPosition.State == TouchLocationState.Moved) {
                            lastTouchPosition = touchPosition.Position;
                            // Any pressed or moved location sets touched; with several,
                            // lastTouchPosition ends on the last one in the collection. Released
                            // touches leave it unchanged.
                            touched = true;
                    }

                }
            }
        }
    }
}
