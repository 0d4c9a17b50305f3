/*
 * Exercises the agent engine without the game running. Agents are built from a body, an optional
 * collision part and an optional movable, and each test drives them with single update calls. It
 * then checks positions and collision results. A movable collects moves, and update applies them
 * to the body; when the agent has an escape and hits a target, the move is cut back.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using LORDELOR.agent;
using LORDELOR.agent.movable.escape;
using LORDELOR.common;
using Xunit;

namespace TheLootCastle.Tests.engine
{
    public class AgentTests
    {
        /// <summary>
        /// One frame of 16 ms. With it, a MovableSimple of speed 3 moves 3 px per direction, as the
        /// first test checks.
        /// </summary>
        static readonly GameTime Frame = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(16));

        /// <summary>
        /// A boxed obstacle named "wall", the name the escape filters below match on.
        /// </summary>
        static Agent wall(int x, int y, int w, int h)
        {
            return new Agent("wall", null, new Bodily(x, y, w, h), new CollisionableBoxed(), null, null, null);
        }

        [Fact]
        public void UpdateMovesTheBodyByTheMovablesTranslation()
        {
            var movable = new MovableSimple(3f);
            var agent = new Agent("walker", null, new Bodily(10, 20, 8, 8), null, movable, null, null);

            movable.moveRight();
            movable.moveDown();
            // From (10,20), one move right and one down at speed 3 give (13,23). The update moves
            // the pending translation into LastTranslation and clears NextTranslation.
            agent.update(Frame);

            Assert.Equal(new Vector2(13, 23), agent.BodilyPart.Position);
            Assert.Equal(new Vector2(3, 3), movable.LastTranslation);
            Assert.Equal(Vector2.Zero, movable.NextTranslation);
        }

        [Fact]
        public void BoxedAgentCollidesWithAWallAndTheEscapeKeepsItOut()
        {
            var escape = new SmoothEscape(null, other => other.Name == "wall", false);
            var movable = new MovableSimple(5f, escape);
            var agent = new Agent("walker", null, new Bodily(0, 0, 10, 10), new CollisionableBoxed(), movable, null, null);
            // The wall spans x 12 to 22 and y -20 to 30, so the 10 px box at the origin has 2 px
            // free to its right.
            var target = wall(12, -20, 10, 50);
            agent.CollisionablePart.CollisionTargets.Add(target);

            // 2 px from the wall, moving 5 px right and 5 px down: the move is cut back until it fits
            movable.moveRight();
            movable.moveDown();
            agent.update(Frame);

            // The hit is reported as vertical and the body ends at (2,2): both axes are cut from 5
            // to 2 px, touching the wall without overlapping it.
            Assert.True(agent.CollisionablePart.Collided);
            Assert.Same(target, agent.CollisionablePart.CollidedTargets[0].Holder);
            Assert.True(agent.CollisionablePart.CollidedTargets[0].IsVertical);
            Assert.Equal(new Vector2(2, 2), agent.BodilyPart.Position);
            Assert.False(agent.BodilyPart.Body.Intersects(target.BodilyPart.Body));

            // away from the wall nothing is reported
            movable.moveLeft();
            agent.update(Frame);
            Assert.False(agent.CollisionablePart.Collided);
            // From (2,2), five to the left gives (-3,2).
            Assert.Equal(new Vector2(-3, 2), agent.BodilyPart.Position);

            // an agent that stands in the wall is not held by it
            agent.BodilyPart.Position = new Vector2(15, 0);
            movable.moveRight();
            agent.update(Frame);
            Assert.False(agent.CollisionablePart.Collided);
            // At x 15 the box already overlaps the wall, which spans 12 to 22. It moves the full 5
            // px to 20, and no collision is reported.
            Assert.Equal(new Vector2(20, 0), agent.BodilyPart.Position);
        }

        [Fact]
        public void LinesCollideWhenTheyCross()
        {
            Assert.True(CollisionableLine.lineCollids(new Line(0, 0, 10, 10), new Line(0, 10, 10, 0)));
            Assert.True(CollisionableLine.lineCollids(new Line(0, 0, 10, 0), new Line(10, 0, 10, 5)));
            Assert.False(CollisionableLine.lineCollids(new Line(0, 0, 10, 0), new Line(0, 1, 10, 1)));

            var box = new Agent("box", null, new Bodily(0, 0, 10, 10), new CollisionableBoxed(), null, null, null);
            var line = new Agent("line", null, new Bodily(20, 0, 0, 0),
                new CollisionableLine(new List<Line> { new Line(0, -5, 0, 20) }), null, null, null);
            var targets = new List<Agent> { line };
            // The line lies at x 20. A 5 px move keeps the box's right edge at 15, short of it; a
            // 12 px move takes the edge to 22, across it.
            Assert.False(box.CollisionablePart.collideTargets(targets, new Vector2(5, 0)));
            Assert.True(box.CollisionablePart.collideTargets(targets, new Vector2(12, 0)));

            // a box that already stands across a line gives up its move instead of looking for one forever
            var movable = new MovableSimple(5f, new SmoothEscape(null, other => other.Name == "line", false));
            var walker = new Agent("walker", null, new Bodily(15, 0, 10, 10), new CollisionableBoxed(), movable, null, null);
            walker.CollisionablePart.CollisionTargets.Add(line);
            movable.moveRight();
            // The walker spans 15 to 25 and already straddles the line at 20. The update runs on a
            // task with a 10 s limit, so an endless search fails the test instead of hanging it.
            // The walker keeps (15,0).
            Assert.True(Task.Run(() => walker.update(Frame)).Wait(TimeSpan.FromSeconds(10)));
            Assert.Equal(new Vector2(15, 0), walker.BodilyPart.Position);
        }
    }
}
