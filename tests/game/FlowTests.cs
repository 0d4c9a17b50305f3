/*
 * Drives whole sessions of the running game through real key presses and clicks on screen
 * coordinates. State is read back on the game's thread through the fixture. Every test begins with
 * NewSession or ToTitleScreen, so each starts from the title screen whatever ran before. The test
 * that changes a saved option puts it back at its end.
 */
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using LORDELOR;
using TheLootCastle.lib.agent.map;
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

        [Fact]
        public void SessionShowsTheFiveRoomsSkeletonsAndTheHud()
        {
            game.NewSession(false);
            game.Frames(5);
            game.Run(() =>
            {
                // Each unit's logical part is a skeleton, and the distinct room ids of all units
                // must be exactly 0 to 4.
                var rooms = Manager.MapManager.Units.Select(u => ((LogicalSkeleton)u.LogicalPart).CurrentRoomId).Distinct().OrderBy(r => r);
                Assert.Equal(new[] { 0, 1, 2, 3, 4 }, rooms);
                Assert.True(Manager.MapManager.SkeletonKingAlive);
                Assert.True(Manager.GuiManager.InterfaceVisible);
            });
        }

        int nextWaveIn()
        {
            // Milliseconds until the next wave, read on the game thread. The tests use it as a
            // clock that runs only while the game is not paused.
            return game.Get(() => Manager.MapManager.NextWaveIn);
        }

        [Fact]
        public void SpaceAndPauseButtonPauseAndResume()
        {
            game.NewSession(false);
            // A new session starts paused, so ten frames leave the countdown unchanged.
            Assert.True(game.Get(() => Manager.GameStateManager.Paused));
            int before = nextWaveIn();
            game.Frames(10);
            Assert.Equal(before, nextWaveIn());

            game.Press("space");
            Assert.False(game.Get(() => Manager.GameStateManager.Paused));
            game.Frames(10);
            Assert.True(nextWaveIn() < before);

            // The button at (30,738) toggles pause, each click flipping the state.
            game.Click(30, 738);
            Assert.True(game.Get(() => Manager.GameStateManager.Paused));
            game.Click(30, 738);
            Assert.False(game.Get(() => Manager.GameStateManager.Paused));
        }

        // game milliseconds per frame time millisecond
        double speed()
        {
            // Over 30 frames, this divides the countdown's drop by the total game time that
            // passed. At normal speed the ratio is about 1 and at Ultra about 4, hence the ranges
            // 0.8 to 1.2 and 3.2 to 4.8.
            int wave = nextWaveIn();
            double time = game.Get(() => Game2D.CurrentGameTime.TotalGameTime.TotalMilliseconds);
            game.Frames(30);
            return (wave - nextWaveIn()) / (game.Get(() => Game2D.CurrentGameTime.TotalGameTime.TotalMilliseconds) - time);
        }

        [Fact]
        public void F1F2F3AndSpeedButtonChangeTheSpeed()
        {
            game.NewSession(false);
            game.Press("space");
            GameStateManagerImpl.FastForwardState fastForward() => game.Get(() => Manager.GameStateManager.FastForward);

            Assert.InRange(speed(), 0.8, 1.2);
            game.Press("F3");
            Assert.Equal(GameStateManagerImpl.FastForwardState.Ultra, fastForward());
            Assert.InRange(speed(), 3.2, 4.8);
            game.Press("F2");
            Assert.Equal(GameStateManagerImpl.FastForwardState.Fast, fastForward());
            game.Press("F1");
            Assert.Equal(GameStateManagerImpl.FastForwardState.Normal, fastForward());

            // The button at (30,688) steps through the speeds: one click from Normal gives Fast,
            // and three bring it back to Normal.
            game.Click(30, 688);
            Assert.Equal(GameStateManagerImpl.FastForwardState.Fast, fastForward());
            game.Click(30, 688);
            game.Click(30, 688);
            Assert.Equal(GameStateManagerImpl.FastForwardState.Normal, fastForward());
        }

        bool menuActive()
        {
            return game.Get(() => Manager.GameStateManager.GameMenuActive);
        }

        [Fact]
        public void EscOpensTheGameMenuResumeClosesItExitReturnsToTitle()
        {
            game.NewSession(false);
            game.Press("space");

            // Escape opens the menu and pauses the game. Closing it can take some frames, hence
            // FramesUntil, after which the game is unpaused.
            game.Press("Escape");
            Assert.True(menuActive());
            Assert.True(game.Get(() => Manager.GameStateManager.Paused));
            game.Press("Escape");
            Assert.True(game.FramesUntil(() => !menuActive(), 60));
            Assert.False(game.Get(() => Manager.GameStateManager.Paused));

            game.Press("Escape");
            // The menu button at (384,345) closes the menu, as Escape does.
            game.Click(384, 345);
            Assert.True(game.FramesUntil(() => !menuActive(), 60));

            game.Press("Escape");
            // (384,404) opens the ExitSession dialog, and (384,456) confirms it. The return to the
            // title may take up to 300 frames.
            game.Click(384, 404);
            Assert.Equal((int)GuiManagerImpl.DialogLabels.ExitSession, game.Get(() => Manager.GuiManager.CurrentDialog.Identifier));
            game.Click(384, 456);
            Assert.True(game.FramesUntil(() => game.State == GameStateManagerImpl.ProgramState.MainMenu, 300));
            Assert.False(menuActive());
        }

        [Fact]
        public void ExitDuringTheTutorialEndsTheSessionAndANewOneStarts()
        {
            game.NewSession(true);
            game.Press("Escape");
            game.Click(384, 404);
            game.Click(384, 456);
            // Also waits for the black overlay to reach 0, as ToTitleScreen does, before Start at
            // (384,490) is clicked.
            Assert.True(game.FramesUntil(() => game.State == GameStateManagerImpl.ProgramState.MainMenu
                && game.Get(() => Manager.GuiManager.BlackOverlay.Current) == 0, 300));
            game.Click(384, 490);
            game.Frames(10);
            Assert.Equal(GameStateManagerImpl.ProgramState.Playing, game.State);
            Assert.False(menuActive());
        }

        void killKing()
        {
            game.Run(() =>
            {
                // Hurting the king by its full health kills it.
                var king = (LogicalUnit)Manager.MapManager.SkeletonKing.LogicalPart;
                king.hurt(null, king.Health, false);
            });
        }

        int? dialog()
        {
            // Null while no dialog is open, hence int?.
            return game.Get(() => Manager.GuiManager.CurrentDialog?.Identifier);
        }

        [Fact]
        public void KingDeathShowsItsDialogAndReturnsToTitle()
        {
            game.NewSession(false);
            game.Press("space");
            killKing();
            // The king's death opens its dialog within 10 frames and pauses the game; this
            // dialog's button sits at (444,456).
            Assert.True(game.FramesUntil(() => dialog() == (int)GuiManagerImpl.DialogLabels.KingDeath, 10));
            Assert.True(game.Get(() => Manager.GameStateManager.Paused));
            game.Click(444, 456);
            Assert.True(game.FramesUntil(() => game.State == GameStateManagerImpl.ProgramState.MainMenu, 300));

            game.NewSession(false);
            game.Press("space");
            // With cheats on, the dialog is the one without a highscore, whose button sits at
            // (384,456). Ending that session must leave GameStateManager.CheatsActive off.
            game.Run(() => Manager.GuiManager.Quests.CheatsActive = true);
            killKing();
            Assert.True(game.FramesUntil(() => dialog() == (int)GuiManagerImpl.DialogLabels.KingDeathNoHighscore, 10));
            game.Click(384, 456);
            Assert.True(game.FramesUntil(() => game.State == GameStateManagerImpl.ProgramState.MainMenu, 300));
            Assert.False(game.Get(() => Manager.GameStateManager.CheatsActive));
        }

        [Fact]
        public void OptionsAreSavedOnExitAndAppliedAtTheNextStart()
        {
            game.ToTitleScreen();
            Assert.False(game.Get(() => Manager.Opts.MuteMusic));
            // These three clicks are expected to turn MuteMusic on from the title screen. The 30
            // frames let the screen opened by the first click settle.
            game.Click(384, 547);
            game.Frames(30);
            game.Click(332, 362);
            game.Click(384, 616);
            // Restart exits as the window's close button does, so the exit handlers write
            // settings.xml into the folder the fixture made current. The new Game1 then reads it
            // back.
            game.Restart();

            Assert.Contains("<MuteMusic>true</MuteMusic>", File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "settings.xml")));
            Assert.True(game.Get(() => Manager.SoundManager.MuteMusic));
            // Both flags are reset because the fixture and its game are shared by all tests in the
            // collection.
            game.Run(() => Manager.Opts.MuteMusic = Manager.SoundManager.MuteMusic = false);
        }
    }
}
