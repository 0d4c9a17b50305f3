/*
 * Checks the program's path from intro to title screen, and each title screen button, by driving
 * the running game with keys, clicks and restarts through the shared GameFixture. Several tests
 * change global state: SkipSplashScreen, Shaders, the window size, the profile name and the
 * BROWSER variable. They put it back, mostly in finally blocks, because the fixture's game lives
 * on into the next test. Options that matter at startup are set before game.Restart so that the
 * restarted program sees them.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework;
using LORDELOR.managers.draw;
using TheLootCastle.lib.managers;
using Xunit;

namespace TheLootCastle.Tests.game
{
    [Collection("game")]
    public class TitleScreenTests
    {
        readonly GameFixture game;

        public TitleScreenTests(GameFixture game)
        {
            this.game = game;
        }

        bool IntroEnding
        {
            // True once the black overlay is running the IntroToMainMenu transition, that is, once
            // the intro has started fading out.
            get
            {
                return game.Get(() => Manager.GuiManager.BlackOverlay.Active
                    && Manager.GuiManager.BlackOverlay.Label == (int)GuiManagerImpl.TransitionLabels.IntroToMainMenu);
            }
        }

        bool IntroMusicPlays
        {
            get { return game.Get(() => Manager.SoundManager.isPlaying(SoundManagerImpl.SoundNames.Intro)); }
        }

        int? Dialog
        {
            // The visible dialog's Identifier, compared against DialogLabels cast to int, or null
            // when no dialog is shown.
            get { return game.Get(() => Manager.GuiManager.DialogVisible ? Manager.GuiManager.CurrentDialog.Identifier : (int?)null); }
        }

        void RestartWithSkipSplashScreen(bool skip)
        {
            game.Run(() => Manager.Opts.SkipSplashScreen = skip);
            game.Restart();
        }

        // Clicks the button of the given number in the current dialog's row of buttons
        void ClickDialogButton(int number, int count)
        {
            Rectangle bounds = game.Get(() => Manager.GuiManager.CurrentDialog.Bounds);
            // Buttons are 120 px apart and centred on the dialog. With count 2, button 0 is 60 px
            // left of centre and button 1 is 60 px right; with count 1 the only button is at the
            // centre. The click lands 6 px above the bottom edge.
            game.Click(bounds.Center.X - (count - 1) * 60 + number * 120, bounds.Bottom - 6);
        }

        [Fact]
        public void TheIntroShowsThenTheTitleScreenComes()
        {
            RestartWithSkipSplashScreen(false);
            // After 30 frames the program is still in the intro, its music plays, and the timed
            // intro shader is past 0.25.
            game.Frames(30);
            Assert.Equal(GameStateManagerImpl.ProgramState.Intro, game.State);
            Assert.True(IntroMusicPlays);
            Assert.True(game.Get(() => Manager.DrawManager.Shaders.isActive((int)DrawManagerImpl.ShaderType.Intro)
                && ((ShaderTimed)Manager.DrawManager.Shaders.get(DrawManagerImpl.ShaderType.Intro)).Current > 0.25f));
            // Left alone, the intro must reach the main menu within 600 frames, stop its music and
            // switch on the ColorChange shader.
            Assert.True(game.FramesUntil(() => Manager.GameStateManager.CurrentProgramState == GameStateManagerImpl.ProgramState.MainMenu, 600));
            Assert.False(IntroMusicPlays);
            Assert.True(game.Get(() => Manager.DrawManager.Shaders.isActive((int)DrawManagerImpl.ShaderType.ColorChange)));
        }

        [Fact]
        public void AKeyOrAClickSkipsTheIntro()
        {
            // Each way of skipping gets a fresh restart with the intro enabled.
            foreach (Action skip in new Action[] { () => game.Press("space"), () => game.Click(384, 100) })
            {
                RestartWithSkipSplashScreen(false);
                Assert.False(IntroEnding);
                skip();
                // The skip starts the fade at once, but the intro music keeps playing through it.
                Assert.True(IntroEnding);
                Assert.True(IntroMusicPlays);
                Assert.True(game.FramesUntil(() => Manager.GameStateManager.CurrentProgramState == GameStateManagerImpl.ProgramState.MainMenu, 300));
            }
        }

        [Fact]
        public void WithSkipSplashScreenTheTitleScreenComesAtOnce()
        {
            RestartWithSkipSplashScreen(true);
            try
            {
                // With the option set, the main menu must come within 2 frames.
                Assert.True(game.FramesUntil(() => Manager.GameStateManager.CurrentProgramState == GameStateManagerImpl.ProgramState.MainMenu, 2));
            }
            finally
            {
                // Reset even on failure, so later restarts show the intro again.
                game.Run(() => Manager.Opts.SkipSplashScreen = false);
            }
        }

        [Fact]
        public void WithShadersOffTheIntroEndsInADrawnTitleScreen()
        {
            game.Run(() => Manager.Opts.Shaders = false);
            game.Restart();
            try
            {
                game.ToTitleScreen();
                // Reads the back buffer after the title screen comes up; any pixel that is not
                // pure black counts as drawn.
                Assert.True(game.Get(() =>
                {
                    var device = game.Game.GraphicsDevice;
                    var pixels = new Color[device.PresentationParameters.BackBufferWidth * device.PresentationParameters.BackBufferHeight];
                    device.GetBackBufferData(pixels);
                    return pixels.Any(pixel => pixel.R + pixel.G + pixel.B > 0);
                }));
            }
            finally
            {
                // Restores shaders and restarts, so the next test gets a game with them on.
                game.Run(() => Manager.Opts.Shaders = true);
                game.Restart();
            }
        }

        [Fact]
        public void OptionsOpensTheOptionsDialogAndBackAppliesIt()
        {
            game.ToTitleScreen();
            // This title screen click opens the Options dialog.
            game.Click(384, 547);
            Assert.Equal((int)GuiManagerImpl.DialogLabels.Options, Dialog);
            try
            {
                // the width box has the focus
                for (int i = 0; i < 3; i++)
                    game.Press("BackSpace");
                game.Type("800");
                ClickDialogButton(0, 1);
                Assert.True(game.FramesUntil(() => !Manager.GuiManager.DialogVisible, 60));
                Assert.Equal(800, game.Get(() => Manager.ScreenManager.WindowSize.X));
            }
            finally
            {
                // Puts the window back to 768 by 768 whether or not the assertions passed.
                game.Run(() => Manager.ScreenManager.setScreen(new Point(768, 768), false));
            }
        }

        [Fact]
        public void CreditsOpenAndClose()
        {
            game.ToTitleScreen();
            game.Click(384, 606);
            Assert.Equal((int)GuiManagerImpl.DialogLabels.Credits, Dialog);
            ClickDialogButton(0, 1);
            Assert.True(game.FramesUntil(() => !Manager.GuiManager.DialogVisible, 60));
        }

        [Fact]
        public void AProfileNameConfirmedWithEnterIsKeptAfterARestartAndAnEmptyOneIsRefused()
        {
            game.ToTitleScreen();
            game.Click(384, 547);
            Rectangle bounds = game.Get(() => Manager.GuiManager.CurrentDialog.Bounds);
            // A click 100 px right of and 35 px below the Options dialog's corner opens the
            // profile name dialog.
            game.Click(bounds.X + 100, bounds.Y + 35);
            Assert.Equal((int)GuiManagerImpl.DialogLabels.ProfileName, Dialog);

            string name = game.Get(() => Manager.PlayerManager.Profiles.CurrentProfile.Name);
            // Erases the current name one character at a time, leaving the box empty.
            for (int i = 0; i < name.Length; i++)
                game.Press("BackSpace");
            // Confirming an empty name keeps the dialog open and the stored name unchanged.
            ClickDialogButton(0, 2);
            Assert.Equal((int)GuiManagerImpl.DialogLabels.ProfileName, Dialog);
            Assert.Equal(name, game.Get(() => Manager.PlayerManager.Profiles.CurrentProfile.Name));

            game.Type("knight7");
            // Return confirms the new name and goes back to Options; after a restart the name is
            // still there.
            game.Press("Return");
            Assert.Equal((int)GuiManagerImpl.DialogLabels.Options, Dialog);
            game.Restart();
            Assert.Equal("knight7", game.Get(() => Manager.PlayerManager.Profiles.CurrentProfile.Name));
            // Restores the original name in the running game.
            game.Run(() => Manager.PlayerManager.Profiles.CurrentProfile.Name = name);
        }

        [Fact]
        public void SupportMeOpensItsPageOnlyOnTheTitleScreen()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            string browser = Path.Combine(folder, "browser"), opened = Path.Combine(folder, "opened");
            // A shell script standing in as the browser appends its first argument, one line per
            // call, to the file opened.
            File.WriteAllText(browser, "#!/bin/sh\necho \"$1\" >> \"" + opened + "\"\n");
            // The script needs execute permission to be run in place of a browser.
            File.SetUnixFileMode(browser, UnixFileMode.UserRead | UnixFileMode.UserExecute);
            string before = Environment.GetEnvironmentVariable("BROWSER");
            Environment.SetEnvironmentVariable("BROWSER", browser);
            try
            {
                game.ToTitleScreen();
                game.Click(703, 738);
                // xdg-open runs beside the game: wait for it in real time
                Assert.True(SpinWait.SpinUntil(() => File.Exists(opened) && File.ReadAllText(opened).EndsWith("\n"), 10000));
                // Waits a further second so that a second, unwanted launch would also show up in
                // the file.
                Thread.Sleep(1000);
                Assert.Equal(new[] { "http://support.example#SupportMe" }, File.ReadAllLines(opened));

                game.NewSession(false);
                game.Click(703, 738);
                // In a session the same click must open nothing: after two seconds the file still
                // holds a single line.
                Thread.Sleep(2000);
                Assert.Single(File.ReadAllLines(opened));
            }
            finally
            {
                // Restores the variable and removes the script and its output even when an
                // assertion fails.
                Environment.SetEnvironmentVariable("BROWSER", before);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ExitClosesTheProgramAndSavesTheSettings()
        {
            game.ToTitleScreen();
            // Deleting the file first makes its existence afterwards prove that the exit wrote it.
            File.Delete("settings.xml");
            bool exiting = false;
            game.Game.Exiting += (sender, e) => exiting = true;
            game.Click(384, 665);
            // Both the Exiting event and the file write must have happened by the time the click
            // returns.
            Assert.True(exiting);
            Assert.True(File.Exists("settings.xml"));
            // Restarts so the next test finds a running game.
            game.Restart();
        }
    }
}
