/*
 * Runs the game fixture end to end to check two things: that a profile's name and quest progress
 * survive a restart, and that confirming the exit or king-death dialog uploads the highscore. For
 * the upload tests, a separate HighscoreServer process is launched on a free loopback port, the
 * game's highscore URL is pointed at it, and the scores file it was given is read back. When no
 * process is started, the same URL reaches nothing, which drives the failure case. Each test
 * builds its own scores path, and Dispose kills any launched server before deleting that file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Microsoft.Xna.Framework;
using TheLootCastle.lib.managers;
using TheLootCastle.lib.managers.game;
using Xunit;

namespace TheLootCastle.Tests.game
{
    /// <summary>
    /// The collection attribute puts these tests with the others sharing one GameFixture; xUnit
    /// does not run tests of one collection in parallel, so each test drives the single game in
    /// turn.
    /// </summary>
    [Collection("game")]
    public class ProfileTests : IDisposable
    {
        readonly GameFixture game;
        /// <summary>
        /// A fresh random file name in the temp folder for each test instance; it is passed to the
        /// server as its second argument and read back by assertUploadedAndAtTitle.
        /// </summary>
        readonly string scores = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// Set only when highscoreServer starts the process; it stays null in the failed-upload
        /// test.
        /// </summary>
        Process server;

        public ProfileTests(GameFixture game)
        {
            this.game = game;
        }

        public void Dispose()
        {
            if (server != null)
            {
                // The process is killed and awaited first, so the scores file is deleted only
                // after the server has exited.
                server.Kill();
                server.WaitForExit();
            }
            File.Delete(scores);
        }

        // The game's highscore setting points at a free port, taken on the game's restart; the stand-in listens there if running
        void highscoreServer(bool running)
        {
            // Binding port 0 lets the OS pick an unused port; the listener is stopped at once so
            // that port is left free for the server, or for nobody.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            if (running)
            {
                server = Process.Start(new ProcessStartInfo("dotnet", "HighscoreServer.dll " + port + " " + scores)
                    { WorkingDirectory = AppContext.BaseDirectory, RedirectStandardOutput = true });
                // The test goes on only after the server has written its first line of output.
                server.StandardOutput.ReadLine();
            }
            game.Run(() => Manager.Opts.HighscoreUrl = "http://127.0.0.1:" + port + "/");
            game.Restart();
        }

        void exitDialog()
        {
            game.NewSession(false);
            game.ExitDialog();
        }

        void kingDeathDialog()
        {
            game.Run(() => Manager.GameStateManager.notifyKingDeath());
            // Waits up to 120 frames for the dialog raised by notifyKingDeath to appear.
            Assert.True(game.FramesUntil(() => Manager.GuiManager.DialogVisible, 120));
        }

        // Yes is the first of the dialog's buttons (110 wide, 10 apart, centred at its bottom)
        void clickYes(int buttons)
        {
            game.Frames(10);
            Point yes = game.Get(() =>
            {
                var body = Manager.GuiManager.CurrentDialog.BodilyPart;
                // Worked example for three buttons: the row is 3*120-10 = 350 wide, its left edge
                // lies 175 left of the body's centre, and Yes is centred 55 right of that edge.
                // For two buttons the row is 230 wide. The y is 6 pixels above the body's bottom
                // edge.
                return new Point((int)(body.Position.X + body.Size.X / 2 - (buttons * 120 - 10) / 2 + 55), (int)(body.Position.Y + body.Size.Y - 6));
            });
            game.Click(yes.X, yes.Y);
        }

        void assertUploadedAndAtTitle(string name)
        {
            Assert.True(game.FramesUntil(() => Manager.GameStateManager.CurrentProgramState == GameStateManagerImpl.ProgramState.MainMenu, 600));
            // Assert.Single requires exactly one line in the scores file, so exactly one upload
            // was recorded; only its name and version prefix are checked.
            Assert.StartsWith(name + "|" + Game1.Version + "|", Assert.Single(File.ReadAllLines(scores)));
        }

        [Fact]
        public void ProfileNameAndQuestProgressSurviveARestart()
        {
            game.NewSession(false);
            // Progress is read before the change, so the assertions after the restart compare
            // against an offset rather than a fixed value.
            long story = game.Get(() => Manager.GameStateManager.Quests.StoryQuests[5].Progress);
            long nonStory = game.Get(() => Manager.GameStateManager.Quests.NonStoryQuests[0].Progress);
            game.Run(() =>
            {
                Manager.PlayerManager.Profiles.CurrentProfile.Name = "Keeper";
                Manager.GameStateManager.Quests.notify(QuestManager.QuestType.ActivateOrangeSkill, 1);
                Manager.GameStateManager.Quests.notify(QuestManager.QuestType.KnightDeaths, 42);
            });

            // The values asserted below are read after this restart, so they show what the profile
            // kept across it.
            game.Restart();

            Assert.Equal("Keeper", game.Get(() => Manager.PlayerManager.Profiles.CurrentProfile.Name));
            Assert.Equal(story + 1, game.Get(() => Manager.GameStateManager.Quests.StoryQuests[5].Progress));
            Assert.Equal(nonStory + 42, game.Get(() => Manager.GameStateManager.Quests.NonStoryQuests[0].Progress));
        }

        [Fact]
        public void YesInTheExitDialogUploadsTheHighscore()
        {
            highscoreServer(true);
            game.Run(() => Manager.PlayerManager.Profiles.CurrentProfile.Name = "Leaver");
            exitDialog();
            clickYes(3);
            assertUploadedAndAtTitle("Leaver");
        }

        [Fact]
        public void YesInTheKingDeathDialogUploadsTheHighscore()
        {
            highscoreServer(true);
            game.Run(() => Manager.PlayerManager.Profiles.CurrentProfile.Name = "Loser");
            game.NewSession(false);
            kingDeathDialog();
            clickYes(2);
            assertUploadedAndAtTitle("Loser");
        }

        [Fact]
        public void AFailedUploadKeepsTheDialogOpen()
        {
            // No server is started, so the URL names a port with no listener and every upload in
            // this test fails.
            highscoreServer(false);
            exitDialog();
            clickYes(3);
            game.Frames(60);
            Assert.False(game.Get(() => Manager.PlayerManager.Highscores.LastUploadSuccessful));
            Assert.True(game.Get(() => Manager.GuiManager.DialogVisible));
            Assert.Equal(GuiManagerImpl.DialogLabels.ExitSession, game.Get(() => (GuiManagerImpl.DialogLabels)Manager.GuiManager.CurrentDialog.Identifier));

            game.NewSession(false);
            kingDeathDialog();
            clickYes(2);
            game.Frames(60);
            Assert.False(game.Get(() => Manager.PlayerManager.Highscores.LastUploadSuccessful));
            Assert.True(game.Get(() => Manager.GuiManager.DialogVisible));
            Assert.Equal(GuiManagerImpl.DialogLabels.KingDeath, game.Get(() => (GuiManagerImpl.DialogLabels)Manager.GuiManager.CurrentDialog.Identifier));
            // After the failed king-death upload the game is still in the Playing state rather
            // than back at the main menu.
            Assert.Equal(GameStateManagerImpl.ProgramState.Playing, game.State);
        }
    }
}
