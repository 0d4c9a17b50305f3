/*
 * Plays sessions as a player does, then zeroes the wave countdown through reflection to bring the
 * next wave at once. The tests then check knight movement, kill rewards, wave scaling, bosses,
 * wave modifiers and the wave quests. KnightManager, Spawner and Knights are static reflection
 * shortcuts read anew on each use, and they are only used inside lambdas given to the fixture.
 * nextWave fails the test unless the wave number rises by exactly one within 10 frames.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LORDELOR.agent;
using TheLootCastle.lib.agent.map;
using TheLootCastle.lib.managers;
using TheLootCastle.lib.managers.game.wavemodifiers;
using TheLootCastle.lib.managers.map;
using Xunit;

namespace TheLootCastle.Tests.game
{
    [Collection("game")]
    public class WaveTests
    {
        readonly GameFixture game;

        public WaveTests(GameFixture game)
        {
            this.game = game;
        }

        static KnightManager KnightManager
        {
            // The field is looked up on MapManagerImpl itself, so Manager.MapManager must be an
            // instance of that class or one derived from it.
            get { return (KnightManager)typeof(MapManagerImpl).GetField("knightManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Manager.MapManager); }
        }

        static WaveSpawner Spawner
        {
            get { return (WaveSpawner)typeof(KnightManager).GetField("waveSpawner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(KnightManager); }
        }

        static List<Agent> Knights
        {
            get { return KnightManager.Knights; }
        }

        // A session begun and unpaused as a player does, at the given speed
        void play(GameStateManagerImpl.FastForwardState speed)
        {
            game.NewSession(false);
            game.Press("space");
            // Speed is set only after space has unpaused the session.
            game.Run(() => Manager.GameStateManager.FastForward = speed);
        }

        void nextWave()
        {
            int wave = game.Get(() => Manager.MapManager.WaveNumber);
            // Zeroing the countdown makes the spawner start the next wave on its coming update.
            game.Run(() => Spawner.NextWaveTimeLeft = 0);
            Assert.True(game.FramesUntil(() => Manager.MapManager.WaveNumber == wave + 1, 10));
        }

        [Fact]
        public void CountdownRunsWhilePlayingAndBringsTheFirstWave()
        {
            game.NewSession(false);
            // While paused, 10 frames leave the wave at 0 and the countdown at exactly 60000.
            game.Frames(10);
            Assert.Equal(0, game.Get(() => Manager.MapManager.WaveNumber));
            Assert.Equal(60000, game.Get(() => Manager.MapManager.NextWaveIn));

            game.Press("space");
            game.Frames(10);
            // Once unpaused, 10 frames must take between 1 and 5000 off the countdown.
            Assert.InRange(game.Get(() => Manager.MapManager.NextWaveIn), 55000, 59999);

            game.Run(() => Spawner.NextWaveTimeLeft = 100);
            // Setting 100 left brings wave 1 within 20 frames, and the countdown restarts with at
            // most 1000 already used.
            Assert.True(game.FramesUntil(() => Manager.MapManager.WaveNumber == 1, 20));
            Assert.InRange(game.Get(() => Manager.MapManager.NextWaveIn), 59000, 60000);
        }

        [Fact]
        public void KnightsWalkThePathIntoTheThroneRoom()
        {
            play(GameStateManagerImpl.FastForwardState.Ultra);
            nextWave();
            Agent knight = null;
            Assert.True(game.FramesUntil(() => (knight = Knights.FirstOrDefault()) != null, 30));
            game.Run(() =>
            {
                // The first knight must appear within 60 units of path node 0.
                Assert.InRange((knight.BodilyPart.Position - Manager.MapManager.PathManager.Nodes[0]).Length(), 0, 60);
                // skeletons must not stop it: here only the walk counts
                ((LogicalUnit)knight.LogicalPart).addPropertyBonus(Property.PropertyName.Health, 1000000, true);
                ((LogicalUnit)knight.LogicalPart).healFull(false);
            });

            int node = 0;
            Assert.True(game.FramesUntil(() =>
            {
                // The check runs every frame: the knight's target node may never go back, and the
                // last one seen is kept in node.
                int next = ((MovableKnight)knight.MovablePart).TargetPathNodeId;
                Assert.True(next >= node);
                node = next;
                return Manager.MapManager.isInThroneRoom(knight);
            }, 2000));
            // By the time the knight enters the throne room it must be heading for node 17 or
            // later.
            Assert.True(node >= 17);
        }

        [Fact]
        public void SkeletonsKillKnightsAndEveryKillPaysMoneyAndExperience()
        {
            play(GameStateManagerImpl.FastForwardState.Ultra);
            int money = game.Get(() => Manager.GameStateManager.CurrentGameState.Money);
            int experience = game.Get(() => Manager.GameStateManager.CurrentGameState.Experience);
            nextWave();

            // Waits up to 1500 frames until any knight of the wave has died.
            Assert.True(game.FramesUntil(() => Knights.Any(k => !((LogicalUnit)k.LogicalPart).IsAlive), 1500));
            game.Run(() =>
            {
                // The gains since the session began must equal the summed DropMoney and
                // DropExperience of the knights that are dead now.
                var dead = Knights.Select(k => (LogicalUnit)k.LogicalPart).Where(k => !k.IsAlive).ToList();
                Assert.Equal(money + dead.Sum(k => (int)k.getPropertyValue(Property.PropertyName.DropMoney)),
                    Manager.GameStateManager.CurrentGameState.Money);
                Assert.Equal(experience + dead.Sum(k => (int)k.getPropertyValue(Property.PropertyName.DropExperience)),
                    Manager.GameStateManager.CurrentGameState.Experience);
            });
        }

        [Fact]
        public void LaterWavesBringStrongerKnightsAndEveryFifthABoss()
        {
            play(GameStateManagerImpl.FastForwardState.Ultra);
            nextWave();
            float[] first = game.Get(() => Manager.MapManager.AdaptedKnightProperties.ToArray());
            nextWave();
            float[] second = game.Get(() => Manager.MapManager.AdaptedKnightProperties.ToArray());
            // AdaptedKnightProperties is indexed by PropertyName cast to int; the second wave's
            // health and damage must both exceed the first's.
            Assert.True(second[(int)Property.PropertyName.Health] > first[(int)Property.PropertyName.Health]);
            Assert.True(second[(int)Property.PropertyName.Damage] > first[(int)Property.PropertyName.Damage]);
            // Two waves give 10 knights and no KnightBoss among them.
            Assert.True(game.FramesUntil(() => Knights.Count == 10, 600));
            Assert.DoesNotContain(game.Get(() => Knights.Select(k => k.Name).ToList()), name => name == "KnightBoss");

            // Setting the spawner's wave number to 4 makes the next wave the fifth, which brings
            // the knight count to 15 with a single KnightBoss.
            game.Run(() => Spawner.WaveNumber = 4);
            nextWave();
            Assert.True(game.FramesUntil(() => Knights.Count == 15, 600));
            game.Run(() =>
            {
                var boss = (LogicalUnit)Knights.Single(k => k.Name == "KnightBoss").LogicalPart;
                Assert.True(boss.IsBoss);
                // The boss must have at least five times the adapted knight health.
                Assert.True(boss.getPropertyValue(Property.PropertyName.Health)
                    >= 5 * Manager.MapManager.AdaptedKnightProperties[(int)Property.PropertyName.Health]);
            });
        }

        [Fact]
        public void AChosenWaveModifierReachesTheNextWavesKnights()
        {
            play(GameStateManagerImpl.FastForwardState.Ultra);
            WaveModifier chosen = game.Get(() =>
            {
                WaveModifierManager modifiers = Manager.GameStateManager.CurrentGameState.WaveModifiers;
                // Selects incoming modifier 2 directly instead of clicking on it.
                modifiers.selectIncomingModifier(2);
                return modifiers.IncomingModifiers[2];
            });
            nextWave();
            Assert.True(game.FramesUntil(() => Knights.Count == 5, 600));
            game.Run(() =>
            {
                // After the wave, the chosen modifier is the last active one, and all 5 knights
                // carry an instance of each of its effects.
                Assert.Same(chosen, Manager.GameStateManager.CurrentGameState.WaveModifiers.ActiveModifiers.Last());
                foreach (Agent knight in Knights)
                    Assert.True(chosen.Effects.All(effect => effect.GeneratedInstances.Any(((LogicalUnit)knight.LogicalPart).hasEffect)));
            });
        }

        [Fact]
        public void EveryWaveAdvancesTheWaveQuests()
        {
            // Two waves must add exactly 2 to both quests' progress, one per wave.
            play(GameStateManagerImpl.FastForwardState.Normal);
            long[] before = game.Get(() => new[] {
                Manager.GameStateManager.Quests.StoryQuests[0].Progress,
                Manager.GameStateManager.Quests.NonStoryQuests[12].Progress });
            nextWave();
            nextWave();
            Assert.Equal(new[] { before[0] + 2, before[1] + 2 }, game.Get(() => new[] {
                Manager.GameStateManager.Quests.StoryQuests[0].Progress,
                Manager.GameStateManager.Quests.NonStoryQuests[12].Progress }));
        }

        // Knightmare (non-story quest 0) and Tsunami (12), completed once and switched on in the quest ledger
        [Fact]
        public void WaveQuestRewardsBringMoreKnightsSoonerFromTheNextSessionOn()
        {
            play(GameStateManagerImpl.FastForwardState.Ultra);
            // The quests' current best values are kept so the finally block can put them back.
            long[] best = game.Get(() => new[] {
                Manager.GameStateManager.Quests.NonStoryQuests[0].CondsPerStage[0].Best,
                Manager.GameStateManager.Quests.NonStoryQuests[12].CondsPerStage[0].Best });
            try
            {
                game.Run(() =>
                {
                    // Best values of 1000 and 50 count the two quests as completed; with both
                    // activated, applyParameters takes them into the game parameters.
                    Manager.GameStateManager.Quests.NonStoryQuests[0].CondsPerStage[0].Best = 1000;
                    Manager.GameStateManager.Quests.NonStoryQuests[12].CondsPerStage[0].Best = 50;
                    Manager.GuiManager.Quests.Activated[0] = true;
                    Manager.GuiManager.Quests.Activated[12] = true;
                    Manager.GameStateManager.GameParams.applyParameters(false);
                });
                nextWave();
                // With the rewards on, the countdown after a wave restarts near 50000 instead of
                // 60000, and a single wave brings 10 knights.
                Assert.InRange(game.Get(() => Manager.MapManager.NextWaveIn), 49000, 50000);
                Assert.True(game.FramesUntil(() => Knights.Count == 10, 600));

                // A new session keeps the rewards: it starts at wave 0 with no knights and a
                // countdown of exactly 50000.
                game.NewSession(false);
                Assert.Equal(0, game.Get(() => Manager.MapManager.WaveNumber));
                Assert.Equal(50000, game.Get(() => Manager.MapManager.NextWaveIn));
                Assert.Empty(game.Get(() => Knights.ToList()));
            }
            finally
            {
                // Undoes the quest changes and applies the parameters again, so later sessions run
                // without the rewards.
                game.Run(() =>
                {
                    Manager.GameStateManager.Quests.NonStoryQuests[0].CondsPerStage[0].Best = best[0];
                    Manager.GameStateManager.Quests.NonStoryQuests[12].CondsPerStage[0].Best = best[1];
                    Manager.GuiManager.Quests.Activated[0] = false;
                    Manager.GuiManager.Quests.Activated[12] = false;
                    Manager.GameStateManager.GameParams.applyParameters(false);
                });
            }
        }
    }
}
