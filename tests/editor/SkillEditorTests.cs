using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using TheLootCastle.lib.managers.game.skillsystem;
using TheLootCastle.Tests.game;
using Xunit;

namespace TheLootCastle.Tests.editor
{
    // The skill editor, published for Windows, runs under Wine on the tests' X display and is driven by real input.
    // In the game's collection, so that its window never takes the game tests' keys.
    [Collection("game")]
    public class SkillEditorTests
    {
        string window;

        [Fact]
        public void TheEditorSavesAnEditedSkillAddsAndDeletesPacks()
        {
            string folder = Directory.CreateTempSubdirectory("skilleditor").FullName;
            string root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", "..", ".."));
            string rid = RuntimeInformation.OSArchitecture == Architecture.Arm64 ? "win-arm64" : "win-x64";
            string exe = Path.Combine(folder, "editor", "SkillEditor.exe");
            var publish = Process.Start(new ProcessStartInfo("dotnet", $"publish \"{root}/SkillEditor\" -r {rid} --self-contained -o \"{folder}/editor\"") { RedirectStandardOutput = true });
            string output = publish.StandardOutput.ReadToEnd();
            publish.WaitForExit();
            Assert.True(File.Exists(exe), output);

            string skills = Path.Combine(folder, "Content", "skills");
            string items = Path.Combine(skills, "items.xml"), added = Path.Combine(skills, "newpack.xml");
            Directory.CreateDirectory(skills);
            var pack = new ContentPack(items, "Items", "Tests", 1);
            pack.Skills = new[] { new SkillTemplate(1) { Name = "Fire" }, new SkillTemplate(2) { Name = "Ice" } };
            pack.serialize();

            var start = new ProcessStartInfo("wine", $"\"{exe}\"") { WorkingDirectory = folder };
            string prefix = Path.Combine(folder, "prefix");
            start.Environment["WINEPREFIX"] = prefix;
            start.Environment["WINEDEBUG"] = "-all";
            string focus = GameFixture.Xdo("getwindowfocus");
            var wine = Process.Start(start);
            try
            {
                Assert.True(until(() => (window = GameFixture.Xdo("search --onlyvisible --name \"Skill Editor\"")) != "", 150));
                // the game's window keeps the keyboard: no window manager moves it to the window clicked
                GameFixture.Xdo($"windowfocus --sync {window}");
                click(40, 16);   // the pack
                click(200, 16);  // its first skill
                click(500, 300); // the skill's text: line 6 is <AtmoText>
                GameFixture.Xdo("key ctrl+Home" + string.Concat(Enumerable.Repeat(" Down", 5)) + " End" + string.Concat(Enumerable.Repeat(" Left", 11)));
                GameFixture.Xdo("type \" edited\"");
                click(80, 414);  // the name box: leaving the text puts it into the pack
                click(80, 478);  // Save
                Assert.True(until(() => File.ReadAllText(items).Contains("<AtmoText>A funny, atmospheric quote. edited</AtmoText>"), 30));
                var saved = (ContentPack)ContentPackManager.Serializer.Deserialize(new StringReader(File.ReadAllText(items)));
                Assert.Equal(new[] { "Fire", "Ice" }, saved.Skills.Select(skill => skill.Name));

                click(47, 447);  // Add without a name
                Assert.True(until(() => GameFixture.Xdo("search --onlyvisible --name ^Add$") != "", 30));
                GameFixture.Xdo("key Return");
                Assert.True(until(() => GameFixture.Xdo("search --onlyvisible --name ^Add$") == "", 30));
                Assert.Single(Directory.GetFiles(skills));

                click(80, 414);
                GameFixture.Xdo("type newpack");
                click(47, 447);
                Assert.True(until(() => File.Exists(added), 30));
                click(40, 28);   // the new pack, second by name
                click(129, 447); // Delete
                Assert.True(until(() => !File.Exists(added), 30));
                Assert.True(File.Exists(items));
            }
            finally
            {
                wine.Kill();
                // ends the Wine server of this prefix and what it runs (services, explorer): killed alone they hang on
                var stop = new ProcessStartInfo("wineserver", "-k");
                stop.Environment["WINEPREFIX"] = prefix;
                Process.Start(stop).WaitForExit();
                Directory.Delete(folder, true);
                // the game's window gets the keyboard (and its pointer input) back
                GameFixture.Xdo($"windowfocus --sync {focus}");
            }
        }

        // x and y in the editor's window (FormMain's SetBounds)
        void click(int x, int y)
        {
            GameFixture.Xdo($"mousemove --window {window} {x} {y} click 1");
        }

        static bool until(Func<bool> condition, int seconds)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed.TotalSeconds > seconds)
                    return false;
                Thread.Sleep(250);
            }
            return true;
        }
    }
}
