using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using LORDELOR.managers.input;
using LORDELOR;
using TheLootCastle;
using TheLootCastle.lib.managers;
using Xunit;

namespace TheLootCastle.Tests.game
{
    // Owns the one Game1 of the test run, on a thread of its own (its GL context belongs to that thread),
    // and steps it as MonoGame's own loop does: the window's events, then one frame. Input comes from the
    // X server (xdotool), as a player's would; the tests run under Xvfb.
    public sealed class GameFixture : IDisposable
    {
        readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        readonly Thread thread;
        object platform;
        MethodInfo pollEvents;
        string window;

        public Game1 Game { get; private set; }

        public GameFixture()
        {
            thread = new Thread(() => { foreach (var action in work.GetConsumingEnumerable()) action(); });
            thread.IsBackground = true;
            thread.Start();
            Run(() =>
            {
                // the game reads and writes its files relative to its folder
                Directory.SetCurrentDirectory(AppContext.BaseDirectory);
                File.Delete("settings.xml");
                if (Directory.Exists(Path.Combine("Content", "save")))
                    Directory.Delete(Path.Combine("Content", "save"), true);
                start();
            });
        }

        void start()
        {
            Game = new Game1();
            Game.RunOneFrame();
            platform = typeof(Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game);
            pollEvents = platform.GetType().GetMethod("SdlRunLoop", BindingFlags.NonPublic | BindingFlags.Instance);
            // Game.Run shows the window before its first frame
            var show = (Delegate)typeof(Game).Assembly.GetType("Sdl+Window").GetField("Show").GetValue(null);
            show.DynamicInvoke(Game.Window.Handle);
            window = Xdo("search --sync --name .").Split('\n')[0];
        }

        // Closes the game as the window's close button does (its exit handlers run) and starts it anew
        public void Restart()
        {
            Run(() =>
            {
                Game.Exit();
                Game.RunOneFrame();
                Game.Dispose();
                start();
            });
        }

        public void Frames(int count)
        {
            Run(() =>
            {
                for (int i = 0; i < count; i++)
                {
                    pollEvents.Invoke(platform, null);
                    Game.RunOneFrame();
                }
            });
        }

        // Steps frames until the condition holds, at most the given count; returns whether it held
        public bool FramesUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (Get(condition))
                    return true;
                Frames(1);
            }
            return Get(condition);
        }

        public GameStateManagerImpl.ProgramState State
        {
            get { return Get(() => Manager.GameStateManager.CurrentProgramState); }
        }

        // Back at the title screen: the intro skipped, a running session ended, no dialog open
        public void ToTitleScreen()
        {
            if (State == GameStateManagerImpl.ProgramState.Intro)
                Press("space");
            if (State == GameStateManagerImpl.ProgramState.Playing)
                Run(() => Manager.GameStateManager.endGameSession(Game2D.CurrentGameTime));
            Run(() => Manager.GuiManager.hideDialog());
            Assert.True(FramesUntil(() => State == GameStateManagerImpl.ProgramState.MainMenu
                && Manager.GuiManager.BlackOverlay.Current == 0, 600));
        }

        // The game menu's Exit: the session's exit dialog, whose identifier is returned
        public int ExitDialog()
        {
            Press("Escape");
            Assert.True(FramesUntil(() => Manager.GuiManager.MenuVisible, 120));
            Click(384, 404);
            Assert.True(FramesUntil(() => Manager.GuiManager.DialogVisible, 120));
            return Get(() => Manager.GuiManager.CurrentDialog.Identifier);
        }

        // A new session begun with the title screen's Start button, the tutorial on or off
        public void NewSession(bool tutorial)
        {
            ToTitleScreen();
            Run(() => Manager.Opts.Tutorial = tutorial);
            Click(384, 490);
            Assert.Equal(GameStateManagerImpl.ProgramState.Playing, State);
        }

        // Each input waits until the game has seen it: on a busy machine the X server delivers late,
        // and a press and its release read in one frame would be lost
        void input(string action, Func<bool> seen)
        {
            Xdo(action);
            Assert.True(FramesUntil(seen, 60));
            Frames(1);
        }

        public void Hold(string key, bool down)
        {
            input((down ? "keydown " : "keyup ") + key, () => Keyboard.GetState().GetPressedKeyCount() > 0 == down);
        }

        public void Press(string key)
        {
            Hold(key, true);
            Hold(key, false);
        }

        // x and y on the game's screen
        public void MoveMouse(int x, int y)
        {
            Xdo("mousemove --window " + window + " " + x + " " + y);
            Assert.True(FramesUntil(() => MouseHandler.MousePosition == new Vector2(x, y), 60));
            Frames(2);
        }

        public void Click(int x, int y)
        {
            MoveMouse(x, y);
            input("mousedown 1", () => MouseHandler.MouseButtonLeftPressed);
            input("mouseup 1", () => !MouseHandler.MouseButtonLeftPressed);
        }

        // The game sees no pointer warps while a button is held: the pointer travels by relative motion
        // and rests on the target before the release. A press within 100 ms of a click before would count
        // as a double-click.
        public void Drag(int fromX, int fromY, int toX, int toY)
        {
            Frames(10);
            MoveMouse(fromX, fromY);
            input("mousedown 1", () => MouseHandler.MouseButtonLeftPressed);
            Frames(3);
            Xdo("mousemove_relative -- " + (toX - fromX) + " " + (toY - fromY));
            Assert.True(FramesUntil(() => MouseHandler.MousePosition == new Vector2(toX, toY), 60));
            Frames(3);
            input("mouseup 1", () => !MouseHandler.MouseButtonLeftPressed);
        }

        public static string Xdo(string args)
        {
            var process = Process.Start(new ProcessStartInfo("xdotool", args) { RedirectStandardOutput = true });
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output.Trim();
        }

        public void Run(Action action)
        {
            Get<object>(() => { action(); return null; });
        }

        public T Get<T>(Func<T> function)
        {
            if (Thread.CurrentThread == thread)
                return function();
            T result = default(T);
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try { result = function(); }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    done.Set();
                });
                done.Wait();
            }
            error?.Throw();
            return result;
        }

        // Types lowercase letters and digits key by key
        public void Type(string text)
        {
            foreach (char c in text)
                Press(c.ToString());
        }

        public void Dispose()
        {
            // the game is not disposed: SDL's shutdown sometimes hangs under Xvfb, and the process ends anyway
            work.CompleteAdding();
        }
    }

    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
