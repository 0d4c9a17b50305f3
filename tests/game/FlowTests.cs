using Microsoft.Xna.Framework;
using TheLootCastle.lib.managers;
using Xunit;

namespace TheLootCastle.Tests.game
{
    [Collection("game")]
    public class FlowTests
    {
        readonly GameFixture game;

        public FlowTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void StartBeginsASession()
        {
            game.NewSession(false);
            game.Frames(10);
            Assert.Equal(GameStateManagerImpl.ProgramState.Playing, game.State);
        }
    }
}
