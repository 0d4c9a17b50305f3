/*
 * Animates one strip of equally sized frames in a sprite sheet. FrameSource turns the current
 * frame index into a source rectangle that steps from rowOrigin in the FrameOrientation direction,
 * and update advances that index by counting down per-frame durations in milliseconds taken from
 * frameSpeeds. AnimationType sets what happens at the end of a pass: repeat, stop after one pass,
 * or stop after a counted number of extra passes, while Frozen rows never start. animate starts
 * playback, stop and resume pause without resetting, and followedBy chains a row that update
 * starts once this one is inactive.
 */
using System;
using Microsoft.Xna.Framework;
using Direction = LORDELOR.common.Util.Direction;

namespace LORDELOR.agent.visual
{
    public class Row
    {

        /// <summary>
        /// Identifier is the identifier's text; Id is its int value, or -1 when the row was built
        /// without one.
        /// </summary>
        public string Identifier;
        public int Id;
        public AnimationType CurrentAnimationType;
        private Point rowOrigin;
        private Point frameSize;
        public Direction FrameOrientation;
        private int frameCount;
        /// <summary>
        /// Per-frame durations in milliseconds; may be null for Frozen rows, which never read it.
        /// </summary>
        private int[] frameSpeeds;
        private int animationTimes;
        /// <summary>
        /// Extra passes still allowed for Times rows; animate resets it from animationTimes.
        /// </summary>
        private int currentAnimationTimes;
        private int currentFrame;
        /// <summary>
        /// Milliseconds left on the current frame.
        /// </summary>
        private int timer;
        private bool active;
        /// <summary>
        /// Tells a paused row, which keeps its frame, from a finished one, which update parks on
        /// the last frame.
        /// </summary>
        private bool stopped;
        /// <summary>
        /// Row to start when this one goes inactive; cleared as soon as it is started.
        /// </summary>
        private Row follower;

        public bool Active { get { return active; } }
        
        /// <summary>
        /// Lenght of the animation
        /// </summary>
        public int AnimationLength {
            get
            {
                // Sum of the per-frame durations, e.g. {100, 50, 50} gives 200 ms for one pass.
                int counter = 0;
                foreach (int speed in frameSpeeds)
                    counter += speed;
                return counter;
            }
        }

        /// <summary>
        /// the current source rectangle of the current frame
        /// </summary>
        public Rectangle FrameSource
        {
            get 
            {
                // Right and Down step forward from rowOrigin, Left and Up step back; e.g. Right
                // with origin (0, 32), 16×16 frames and frame 2 gives (32, 32, 16, 16). Any
                // orientation other than Right, Left or Up is treated as Down.
                if (FrameOrientation == Direction.Right)
                    return new Rectangle(rowOrigin.X + currentFrame * frameSize.X, rowOrigin.Y, frameSize.X, frameSize.Y);
                else if (FrameOrientation == Direction.Left)
                    return new Rectangle(rowOrigin.X - currentFrame * frameSize.X, rowOrigin.Y, frameSize.X, frameSize.Y);
                else if (FrameOrientation == Direction.Up)
                    return new Rectangle(rowOrigin.X, rowOrigin.Y - currentFrame * frameSize.Y, frameSize.X, frameSize.Y);
                else
                    return new Rectangle(rowOrigin.X, rowOrigin.Y + currentFrame * frameSize.Y, frameSize.X, frameSize.Y);
            }
        }

        /// <summary>
        /// Constructors without animation data build Frozen single-frame rows; those without an
        /// identifier pass an empty string, which gives Id -1.
        /// </summary>
        public Row(Object identifier, Point rowOrigin, Point frameSize, Direction frameOrientation)
        {
            init(identifier, AnimationType.Frozen, rowOrigin, frameSize, frameOrientation, 1, null, 0);
        }
        public Row(Point rowOrigin, Point frameSize, Direction frameOrientation)
        {
            init("", AnimationType.Frozen, rowOrigin, frameSize, frameOrientation, 1, null, 0);
        }

        public Row(Object identifier, AnimationType animationType, Point rowOrigin, Point frameSize, Direction frameOrientation, int frameCount, int[] frameSpeeds)
        {
            init(identifier, animationType, rowOrigin, frameSize, frameOrientation, frameCount, frameSpeeds, 0);
        }
        public Row(AnimationType animationType, Point rowOrigin, Point frameSize, Direction frameOrientation, int frameCount, int[] frameSpeeds)
        {
            init("", animationType, rowOrigin, frameSize, frameOrientation, frameCount, frameSpeeds, 0);
        }

        public Row(Object identifier, AnimationType animationType, Point rowOrigin, Point frameSize, Direction frameOrientation, int frameCount, int[] frameSpeeds, int animationTimes)
        {
            init(identifier, animationType, rowOrigin, frameSize, frameOrientation, frameCount, frameSpeeds, animationTimes);
        }
        public Row(AnimationType animationType, Point rowOrigin, Point frameSize, Direction frameOrientation, int frameCount, int[] frameSpeeds, int animationTimes)
        {
            init("", animationType, rowOrigin, frameSize, frameOrientation, frameCount, frameSpeeds, animationTimes);
        }

        private void init(Object identifier, AnimationType animationType, Point rowOrigin, Point frameSize, Direction frameOrientation, int frameCount, int[] frameSpeeds, int animationTimes)
        {
            this.Identifier = identifier.ToString();
            // A non-empty identifier is unboxed as int, so it must hold an int value.
            if (identifier.ToString() != "") Id = (int)identifier;
            else Id = -1;
            this.CurrentAnimationType = animationType;
            this.rowOrigin = rowOrigin;
            this.frameSize = frameSize;
            FrameOrientation = frameOrientation;
            this.frameCount = frameCount;
            this.frameSpeeds = frameSpeeds;
            this.animationTimes = animationTimes;
            currentFrame = 0;
            // Frozen rows may have no frameSpeeds, so the timer is primed only for animated rows.
            if (CurrentAnimationType != AnimationType.Frozen)
                timer = frameSpeeds[0];
            active = false;
            currentAnimationTimes = animationTimes;
        }

        /// <summary>
        /// Method to initiate the animation of this row
        /// </summary>
        public void animate()
        {
            if (CurrentAnimationType != AnimationType.Frozen)
            {
                // Restarts from frame 0 with a full first-frame timer and a fresh Times count,
                // even if the row was already playing.
                currentFrame = 0;
                timer = frameSpeeds[0];
                active = true;
                stopped = false;
                currentAnimationTimes = animationTimes;
            }
        }

        /// <summary>
        /// Method to stop the animation of this row, not to reset it.
        /// You can resume the animation.
        /// </summary>
        public void stop()
        {
            active = false;
            stopped = true;
        }

        /// <summary>
        /// Method to resume animating this row from the point where it was stopped.
        /// </summary>
        public void resume()
        {
            // Frame and timer are left as they were, so playback continues partway through the
            // frame.
            stopped = false;
            if (CurrentAnimationType != AnimationType.Frozen)
                active = true;
        }

        /// <summary>
        /// Method to make the animation of this row repeat endlessly.
        /// </summary>
        public void loop()
        {
            if (CurrentAnimationType != AnimationType.Frozen)
                CurrentAnimationType = AnimationType.Looped;
        }

        /// <summary>
        /// Method to ensure that the animation stops when it has completed its loop.
        /// </summary>
        public void unloop()
        {
            if (CurrentAnimationType != AnimationType.Frozen)
                CurrentAnimationType = AnimationType.Single;
        }

        /// <summary>
        /// Method to link another row to follow at the end of this row, so they form a stamp
        /// </summary>
        /// <param name="followingRow">row to follow at the end of this one</param>
        public void followedBy(Row followingRow)
        {
            if (CurrentAnimationType != AnimationType.Frozen)
            {
                follower = followingRow;
                // A looped row never ends and so would never hand over; it is switched to Single.
                // Times rows keep their count.
                if (CurrentAnimationType == AnimationType.Looped) unloop();
            }
        }

        public void update(GameTime gameTime)
        {
            if (active)
            {
                // Elapsed time is truncated to whole milliseconds, e.g. 16.7 becomes 16.
                timer -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                // An expired frame's timer is replaced by the next frame's full duration rather
                // than carrying over the overshoot, so with positive durations one update advances
                // at most one frame.
                while (timer <= 0)
                {
                    if (currentFrame < frameSpeeds.Length - 1)
                    {
                        currentFrame++;
                        timer = frameSpeeds[currentFrame];
                    }
                    else
                    {
                        currentFrame = 0;
                        timer = frameSpeeds[currentFrame];
                        // End of a pass: Single stops; Times stops only when its count is already
                        // spent and otherwise decrements it, so animationTimes 2 plays three
                        // passes and 0 plays one. Looped just wraps to frame 0.
                        if (CurrentAnimationType == AnimationType.Single ||
                            (CurrentAnimationType == AnimationType.Times && currentAnimationTimes <= 0)) active = false;
                        if (CurrentAnimationType == AnimationType.Times && currentAnimationTimes > 0)
                            currentAnimationTimes--;
                    }
                }
            }
            if (!active)
            {
                // A finished row that was not paused holds its last frame, frameCount − 1, which
                // overrides the wrap to 0 above.
                if (!stopped) currentFrame = frameCount - 1;
                // The follower is started on the first update in which this row is inactive and
                // then dropped, so it is started only once.
                if (follower != null)
                {
                    follower.animate();
                    follower = null;
                }
            }
        }
        public Row clone()
        {
            // frameSpeeds is copied element by element so the clone's timings are independent.
            int[] newFrameSpeeds = null;
            if (frameSpeeds != null)
            {
                newFrameSpeeds = new int[frameSpeeds.Length];
                for (int i = 0; i < frameSpeeds.Length; i++)
                    newFrameSpeeds[i] = frameSpeeds[i];
            }
            // Built through the constructor without an identifier, then Identifier and Id are
            // copied. Playback state is not copied, so the clone starts inactive at frame 0 with
            // no follower, using the current AnimationType, including any change made by loop or
            // unloop.
            Row result = new Row(CurrentAnimationType, new Point(rowOrigin.X, rowOrigin.Y),
                new Point(frameSize.X, frameSize.Y), FrameOrientation, frameCount, newFrameSpeeds, animationTimes);
            result.Identifier = Identifier;
            result.Id = Id;
            return result;
        }

        /// <summary>
        /// An enumeration for the different types of animation for one row
        /// </summary>
        public enum AnimationType
        {
            /// <summary>
            /// Frozen rows ignore animate, loop, unloop and followedBy, and resume does not make
            /// them active.
            /// </summary>
            Frozen,
            Single,
            Looped,
            Times,
            Loop = Looped,
            Repeat = Looped,
            // plays once and then holds its last frame, like Single
            FlashbackLoop = Single
        }
    }
}
