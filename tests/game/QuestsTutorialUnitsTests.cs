/*
 * Drives the shared game through clicks and key presses to check several features: the quest
 * ledger, quest cheats, dialog text, the tutorial, unit selection, edge scrolling of the camera
 * and the loading of skill content packs. Each test reads the game through game.Get, changes it
 * through game.Run, and waits for GUI transitions with FramesUntil and a frame limit. Tests that
 * alter state other tests would see undo it in a finally block; this covers quest progress, cheat
 * flags, the screen size and files in Content/skills. openBarracks and the effect bar lookup reach
 * private GUI manager fields by reflection, so they depend on those field names.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using LORDELOR;
using LORDELOR.agent;
using LORDELOR.agent.visual;
using LORDELOR.managers.gui;
using LORDELOR.managers.gui.textbox;
using LORDELOR.managers.input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using TheLootCastle.lib.agent.gui;
using TheLootCastle.lib.agent.gui.skillmenu;
using TheLootCastle.lib.agent.map;
using TheLootCastle.lib.managers;
using TheLootCastle.lib.managers.game;
using TheLootCastle.lib.managers.game.skillsystem;
using Xunit;

namespace TheLootCastle.Tests.game
{
    [Collection("game")]
    public class QuestsTutorialUnitsTests
    {
        readonly GameFixture game;

        public QuestsTutorialUnitsTests(GameFixture game)
        {
            this.game = game;
        }

        GuiQuestManager quests
        {
            // Each read fetches the ledger again through game.Get rather than keeping a reference.
            get { return game.Get(() => Manager.GuiManager.Quests); }
        }

        [Fact]
        public void TheQuestButtonOpensTheLedgerWSwitchesTheArrowsPageAndTabCloses()
        {
            game.NewSession(false);
            // Fixed screen coordinates; the test then waits up to 120 frames for the ledger to be
            // fully shown, with the story quests on it.
            game.Click(738, 738);
            Assert.True(game.FramesUntil(() => quests.IsFullyShown, 120));
            Assert.True(game.Get(() => quests.ShowsStoryQuests));

            // W switches the ledger away from the story quests; the two clicks after it move
            // StatPage to 1 and back to 0.
            game.Press("w");
            Assert.False(game.Get(() => quests.ShowsStoryQuests));
            game.Click(550, 417);
            Assert.Equal(1, game.Get(() => quests.StatPage));
            game.Click(220, 420);
            Assert.Equal(0, game.Get(() => quests.StatPage));

            game.Press("Tab");
            Assert.True(game.FramesUntil(() => !quests.IsVisible, 120));
        }

        [Fact]
        public void ACompletedQuestShowsItsMessageAndItsCheatPaysAfterConfirmation()
        {
            game.NewSession(false);
            var quest = game.Get(() => Manager.GameStateManager.Quests.NonStoryQuests[10]); // money spent, +1000 money at start
            try
            {
                // Progress and Best both sit one below the first stage's target, so a single
                // further step reaches it.
                game.Run(() => quest.CondsPerStage[0].Progress = quest.CondsPerStage[0].Best = quest.CondsPerStage[0].Target - 1);
                openBarracks();
                game.Press("e");
                Assert.Equal(0, game.Get(() => quest.CurrentStage));

                game.Click(600, 30);
                Assert.True(game.FramesUntil(() => quests.IsFullyShown, 120));
                Assert.False(game.Get(() => quests.ShowsStoryQuests));

                int money = game.Get(() => Manager.GameStateManager.CurrentGameState.Money);
                // This click raises the ActivateCheats dialog but does not turn the cheat on yet;
                // CheatsActive stays false until the dialog is confirmed.
                game.Click(420, 446);
                Assert.Equal((int)GuiManagerImpl.DialogLabels.ActivateCheats, game.Get(() => Manager.GuiManager.CurrentDialog.Identifier));
                Assert.False(game.Get(() => quests.CheatsActive));

                // 30 frames pass before the confirming click, and up to 60 frames are allowed for
                // the dialog to close.
                game.Frames(30);
                game.Click(323, 468);
                Assert.True(game.FramesUntil(() => !Manager.GuiManager.DialogVisible, 60));
                Assert.True(game.Get(() => quests.Activated[10] && quests.CheatsActive));
                // The gain is measured against the balance read before the cheat dialog was
                // opened.
                Assert.Equal(money + 1000, game.Get(() => Manager.GameStateManager.CurrentGameState.Money));

                // a cheat left on makes the next session a cheat session from its start; with all off it is clean again
                game.NewSession(false);
                Assert.Equal((int)GuiManagerImpl.DialogLabels.ExitSessionNoHighscore, game.ExitDialog());
                game.Run(() => quests.Activated[10] = false);
                game.NewSession(false);
                Assert.Equal((int)GuiManagerImpl.DialogLabels.ExitSession, game.ExitDialog());
            }
            finally
            {
                game.Run(() =>
                {
                    // Runs even when an assertion fails, clearing both cheat flags and every
                    // stage's progress and best, so later tests on the shared game start from an
                    // unfinished, inactive quest.
                    quests.Activated[10] = quests.WasActivated[10] = false;
                    foreach (var condition in quest.CondsPerStage)
                        condition.Progress = condition.Best = 0;
                });
            }
        }

        [Fact]
        public void ACheatWantsItsFirstStarAndCancelLeavesItOff()
        {
            game.NewSession(false);
            var quest = game.Get(() => Manager.GameStateManager.Quests.NonStoryQuests[7]); // damage healed, +100% skeleton health
            try
            {
                game.Press("Tab");
                Assert.True(game.FramesUntil(() => quests.IsFullyShown, 120));
                game.Press("w");

                // While Best is below the target this click opens no dialog, so the cheat cannot
                // be chosen yet.
                game.Click(490, 376);
                Assert.False(game.Get(() => Manager.GuiManager.DialogVisible));

                // With Best at the target the same click opens the dialog, and the click at
                // 444,468 closes it with neither this cheat nor any cheat active.
                game.Run(() => quest.CondsPerStage[0].Best = quest.CondsPerStage[0].Target);
                game.Click(490, 376);
                game.Frames(30);
                game.Click(444, 468);
                Assert.True(game.FramesUntil(() => !Manager.GuiManager.DialogVisible, 60));
                Assert.False(game.Get(() => quests.Activated[7] || quests.CheatsActive));

                Agent skeleton = game.Get(() => Manager.MapManager.Units.First(unit => unit != Manager.MapManager.SkeletonKing));
                // The skeleton's Health is read before activation so the confirmed cheat can be
                // checked as exactly double.
                float health = game.Get(() => ((LogicalUnit)skeleton.LogicalPart).getPropertyValue(Property.PropertyName.Health));
                game.Click(490, 376);
                game.Frames(30);
                game.Click(323, 468);
                Assert.Equal(2 * health, game.Get(() => ((LogicalUnit)skeleton.LogicalPart).getPropertyValue(Property.PropertyName.Health)));
            }
            finally
            {
                game.Run(() =>
                {
                    quests.Activated[7] = quests.WasActivated[7] = false;
                    foreach (var condition in quest.CondsPerStage)
                        condition.Progress = condition.Best = 0;
                });
            }
        }

        [Fact]
        public void ADialogShowsItsTextToTheLastCharacter()
        {
            game.Run(() =>
            {
                // Runs inside game.Run because it reads fonts from the game's DrawManager; a
                // single update at the current game time is expected to progress the whole text.
                var text = new TextSection("Continue?", Color.White, Manager.DrawManager.Fonts[DrawManagerImpl.FontName.Tutorial], 350, 8, 0, 5, true, true, true);
                var box = Dialog.generateDialogTextBox(new List<TextSection> { text }, Manager.DrawManager.Fonts[DrawManagerImpl.FontName.Tutorial], 350,
                    new VisualEffect[] { new VisualFadeEffect(0.09f, false) }, (int)DrawManagerImpl.Layer.Interface_Dialog);
                box.update(Game2D.CurrentGameTime);
                Assert.True(box.IsFullyProgressed);
                Assert.Equal("Continue?", text.CurrentProgressText);
            });
        }

        [Fact]
        public void OkayWalksTheTutorialAlongThePlayersSteps()
        {
            // Passing true starts the session with the tutorial active, as the next assertion
            // checks.
            game.NewSession(true);
            var tutorial = game.Get(() => Manager.GuiManager.Tutorial);
            Assert.True(game.Get(() => tutorial.Active));
            game.Click(334, 295);
            // the twelfth press lands on the slide that waits for the barracks to be opened
            for (int i = 0; i < 12; i++)
                game.Press("space");
            // At this slide the tutorial does not force the skill tree yet, and the game is paused
            // while it waits.
            Assert.False(game.Get(() => tutorial.forceSkillTree()));
            Assert.True(game.Get(() => Manager.GameStateManager.Paused));

            var room = game.Get(() => Manager.GameStateManager.CurrentGameState.Rooms[0]);
            openBarracks();
            // Opening the barracks moves the tutorial on, after which forceSkillTree returns true.
            Assert.True(game.Get(() => tutorial.forceSkillTree()));
            int money = game.Get(() => Manager.GameStateManager.CurrentGameState.Money);
            // This click must spend money. The drag then fills slot 0 of the first room's skill
            // tree, and five clicks on that slot take it to rank 5.
            game.Click(481, 516);
            Assert.True(game.Get(() => Manager.GameStateManager.CurrentGameState.Money < money));
            game.Drag(288, 518, 350, 128);
            Assert.True(game.Get(() => room.SkillTree.hasSlotContent(0)));
            for (int i = 0; i < 5; i++)
                game.Click(350, 128);
            Assert.Equal(5, game.Get(() => room.SkillTree.getSlotRank(0)));

            for (int i = 0; i < 7; i++)
                game.Press("space");
            Assert.True(game.Get(() => tutorial.IsLastSlide && Manager.GameStateManager.Paused));
            game.Press("space");
            // The last press ends the tutorial, unpauses the game and clears Opts.Tutorial
            // together.
            Assert.False(game.Get(() => tutorial.Active || Manager.GameStateManager.Paused || Manager.Opts.Tutorial));
        }

        [Fact]
        public void SkipClosesTheTutorialAndItStaysClosed()
        {
            game.NewSession(true);
            // Skipping also clears Opts.Tutorial and gives camera movement back to the player.
            game.Click(444, 295);
            Assert.False(game.Get(() => Manager.GuiManager.Tutorial.Active || Manager.Opts.Tutorial));
            Assert.True(game.Get(() => Manager.ScreenManager.PlayerCameraMovementEnabled));

            // With the option now off, the tutorial is not active again after returning to the
            // title screen and clicking there.
            game.ToTitleScreen();
            game.Click(384, 490);
            Assert.False(game.Get(() => Manager.GuiManager.Tutorial.Active));
        }

        [Fact]
        public void UnitsAreSelectedByClickAndQAltShowsAllHealthBarsF10HidesTheHud()
        {
            game.NewSession(false);
            // Reads the private guiEffectBar field by reflection; if that field is renamed,
            // GetField returns null and the call fails with a NullReferenceException.
            var effectBar = game.Get(() => (GuiEffectBar)typeof(GuiManagerImpl).GetField("guiEffectBar", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Manager.GuiManager));
            Agent king = game.Get(() => Manager.MapManager.SkeletonKing);
            Agent skeleton = game.Get(() => Manager.MapManager.Units.First(unit => unit != king));

            // Q toggles selection of the skeleton king, and the effect bar shows and hides with
            // it.
            game.Press("q");
            Assert.True(game.Get(() => selected(king) && effectBar.Visible));
            game.Press("q");
            Assert.False(game.Get(() => selected(king) || effectBar.Visible));

            // Holding left Alt selects every unit on the map, and releasing it leaves none
            // selected.
            game.Hold("Alt_L", true);
            Assert.True(game.Get(() => Manager.MapManager.Units.All(selected)));
            game.Hold("Alt_L", false);
            Assert.False(game.Get(() => Manager.MapManager.Units.Any(selected)));

            game.Press("F10");
            Assert.False(game.Get(() => Manager.GuiManager.InterfaceVisible));
            game.Press("F10");
            Assert.True(game.Get(() => Manager.GuiManager.InterfaceVisible));

            game.Press("space");
            game.Press("space");
            // Converts the skeleton's world centre to screen coordinates by subtracting the camera
            // offset.
            Point position = game.Get(() => (skeleton.BodilyPart.Center - Manager.ScreenManager.Camera).ToPoint());
            game.Click(position.X, position.Y);
            // Single demands exactly one selected unit. That unit need not be the same skeleton
            // where bodies overlap, so the check only requires its body to contain the clicked
            // world point, which is position plus camera.
            Agent clicked = game.Get(() => Manager.MapManager.Units.Single(selected));
            Assert.True(game.Get(() => clicked.BodilyPart.Body.Contains(position + Manager.ScreenManager.Camera.ToPoint()) && effectBar.Visible));
        }

        [Fact]
        public void TheCursorAtTheTopOrBottomEdgeMovesTheCamera()
        {
            game.NewSession(false);
            // The screen height drops to 600 while the width stays 768, and finally restores 768
            // by 768. At this height the camera is expected to stop at Y 168, which is 768 minus
            // 600.
            game.Run(() => Manager.ScreenManager.setScreen(new Point(768, 600), false));
            try
            {
                game.MoveMouse(384, 590);
                Assert.True(game.FramesUntil(() => Manager.ScreenManager.Camera.Y == 168, 300));
                game.MoveMouse(384, 300);
                // After five frames with the cursor mid-screen, CameraTarget stays at 168, so
                // leaving the edge stops the scrolling without moving the camera back.
                game.Frames(5);
                Assert.Equal(168, game.Get(() => Manager.ScreenManager.CameraTarget.Y));
                game.MoveMouse(384, 10);
                Assert.True(game.FramesUntil(() => Manager.ScreenManager.Camera.Y == 0, 300));
            }
            finally
            {
                game.Run(() => Manager.ScreenManager.setScreen(new Point(768, 768), false));
            }
        }

        [Fact]
        public void ContentPacksAddTheirSkillsAndMarkTheSessionAsCustomContent()
        {
            game.ToTitleScreen();
            string folder = Path.Combine("Content", "skills");
            // Counts the loaded skill templates before any pack exists; this count is the base for
            // the plus-one check after the restart.
            int originals = game.Get(() => Manager.GameStateManager.SkillGen.tempSkillTemplates.Count);
            try
            {
                game.Run(() =>
                {
                    var pack = new ContentPack(Path.Combine(folder, "test_pack.xml"), "Test", "Tests", 1);
                    var template = Manager.GameStateManager.SkillGen.tempSkillTemplates[0];
                    // The pack's single skill takes its icon, target rooms and effect templates
                    // from the first loaded template; it differs by its id 1000 and its name.
                    pack.Skills = new[] { new SkillTemplate(1000, "Pack Skill", template.IconId, "", "", 0, template.TargetRooms, 1000, Skill.Rarity.White, template.EffectTemplates) };
                    using (var writer = new StreamWriter(pack.Identifier))
                        ContentPackManager.Serializer.Serialize(writer, pack);
                    // A truncated XML file and a pack with no skills are written beside it. After
                    // the restart only the valid pack adds a template, and the broken file leaves
                    // the XmlSerializer error text in DebugText.
                    File.WriteAllText(Path.Combine(folder, "broken_pack.xml"), "<ContentPack><Skills>");
                    new ContentPack(Path.Combine(folder, "empty_pack.xml"), "Empty", "Tests", 1).serialize();
                });
                game.Restart();
                Assert.Equal(originals + 1, game.Get(() => Manager.GameStateManager.SkillGen.tempSkillTemplates.Count));
                Assert.Equal("Pack Skill", game.Get(() => Manager.GameStateManager.SkillGen.tempSkillTemplates.Last().Name));
                Assert.Contains("There is an error in XML document", game.Get(() => Manager.DebugManager.DebugText));

                game.NewSession(false);
                // With pack content loaded the session counts as custom content, so the exit
                // dialog is the no-highscore variant.
                Assert.Equal((int)GuiManagerImpl.DialogLabels.ExitSessionNoHighscore, game.ExitDialog());

                game.ToTitleScreen();
                // With LoadOriginalSkills off after the restart, the pack skill is the only
                // template, so each of the three lottery offerings must be it.
                game.Run(() => Manager.Opts.LoadOriginalSkills = false);
                game.Restart();
                game.NewSession(false);
                openBarracks();
                game.Press("e");
                var lottery = game.Get(() => Manager.GameStateManager.CurrentGameState.Rooms[0].Lottery);
                Assert.All(game.Get(() => new[] { 0, 1, 2 }.Select(i => lottery.getOffering(i).Name).ToList()), name => Assert.Equal("Pack Skill", name));
            }
            finally
            {
                // Returns to the title screen before deleting the files, then restores
                // LoadOriginalSkills and restarts, so later tests load the original skills without
                // the pack.
                game.ToTitleScreen();
                File.Delete(Path.Combine(folder, "test_pack.xml"));
                File.Delete(Path.Combine(folder, "broken_pack.xml"));
                File.Delete(Path.Combine(folder, "empty_pack.xml"));
                game.Run(() => Manager.Opts.LoadOriginalSkills = true);
                game.Restart();
            }
        }

        void openBarracks()
        {
            // Fetches the private skill menu manager by reflection, presses 1 and waits up to 180
            // frames until one of its menus accepts input.
            var menus = game.Get(() => (GuiSkillMenuManager)typeof(GuiManagerImpl).GetField("guiSkillMenuManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Manager.GuiManager));
            game.Press("1");
            Assert.True(game.FramesUntil(() => menus.IsOneMenuInteractive, 180));
        }

        static bool selected(Agent unit)
        {
            // Throws InvalidCastException for a unit whose visual part is not a VisualUnit.
            return ((VisualUnit)unit.VisualPart).IsSelected;
        }
    }
}
