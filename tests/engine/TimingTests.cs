/*
 * Tests the frame-driven timers: interpolations, a stack of them, a timed queue and a moving
 * speed. Each is advanced by update with a chosen elapsed time and then checked on its value or
 * its ended state.
 */
using System;
using Microsoft.Xna.Framework;
using LORDELOR.agent.movable;
using LORDELOR.common;
using Xunit;

namespace TheLootCastle.Tests.engine
{
    public class TimingTests
    {
        static GameTime ms(int milliseconds)
        {
            return new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(milliseconds));
        }

        [Fact]
        public void InterpolationRunsToItsEndValue()
        {
            // Start 0, add 0.3, end 1. Each 10 ms update here adds 0.3, so three give 0.9, and the
            // fourth stops at 1 rather than 1.2 and marks the interpolation ended.
            var up = new Interpolation(0f, 0.3f, 10, 1f);
            for (int i = 0; i < 3; i++) up.update(ms(10));
            Assert.Equal(0.9f, up.Current, 3);
            Assert.False(up.IsEnded);
            up.update(ms(10));
            Assert.Equal(1f, up.Current);
            Assert.True(up.IsEnded);

            // falling towards a lower end takes the add's size, whatever its sign
            var down = new Interpolation(1f, 0.5f, 10, 0f);
            down.update(ms(10));
            down.update(ms(10));
            Assert.Equal(0f, down.Current);
        }

        [Fact]
        public void LoopedInterpolationStartsAgainAndClonesKeepStyleAndMaxTime()
        {
            var looped = new Interpolation(Interpolation.Style.Looped, 0f, 0.5f, 10, 1f);
            var clone = looped.clone();
            // The same updates run on the original and its clone, so both must show 0.5, then 1,
            // then 0.5 again after starting over.
            foreach (var interpolation in new[] { looped, clone })
            {
                interpolation.update(ms(10));
                interpolation.update(ms(10));
                Assert.Equal(1f, interpolation.Current);
                interpolation.update(ms(10));
                Assert.Equal(0.5f, interpolation.Current);
            }

            // a max time ends it before its end value
            var timed = new Interpolation(0f, 0.1f, 10, 1f, 20).clone();
            // With a max time of 20 and 0.1 per update, the value is far from 1 after 20 ms, yet
            // it must be ended. The clone has to carry the max time.
            timed.update(ms(10));
            timed.update(ms(10));
            Assert.True(timed.IsEnded);
        }

        [Fact]
        public void InterpolationStackWalksItsTargetsInTurn()
        {
            // The targets are 1 then 0, with steps of 0.5. Two updates reach 1, the third moves to
            // stage 1, and five more suffice to fall back to 0 and end.
            var stack = new InterpolationStack(0f, 0.5f, 10, new float[] { 1f, 0f });
            stack.update(ms(10));
            stack.update(ms(10));
            Assert.Equal(1f, stack.Current);
            stack.update(ms(10));
            Assert.Equal(1, stack.CurrentStage);
            for (int i = 0; i < 5; i++) stack.update(ms(10));
            Assert.Equal(0f, stack.Current);
            Assert.True(stack.IsEnded);
        }

        [Fact]
        public void TimedQueueReleasesAfterItsInterval()
        {
            var queue = new TimedQueue<string>(100);
            queue.Elements.Add("first");
            queue.Elements.Add("second");

            // 60 ms is below the 100 ms interval. After a further 60 ms and 1 ms the queue reads
            // Ready, and pop returns the elements in the order they were added.
            queue.update(ms(60));
            Assert.False(queue.Ready);
            queue.update(ms(60));
            queue.update(ms(1));
            Assert.True(queue.Ready);
            Assert.Equal("first", queue.pop());

            // the interval starts again after a pop
            queue.update(ms(1));
            Assert.False(queue.Ready);
        }

        [Fact]
        public void MovingSpeedKeepsThePartsOfAMillisecond()
        {
            // sixty frames of 16.6667 ms make one second: 60 px at 60 px per second
            var speed = new MovingSpeed(60);
            int moved = 0;
            for (int i = 0; i < 60; i++)
            {
                // 166667 ticks are 16.6667 ms, so sixty of them make 1,000,002 ticks, about one
                // second. CurrentStep is an int near one pixel per frame, so the sum reaches 60
                // only if the remainders carry over between frames.
                speed.update(new GameTime(TimeSpan.Zero, TimeSpan.FromTicks(166667)));
                moved += speed.CurrentStep;
            }
            Assert.Equal(60, moved);
        }
    }
}
