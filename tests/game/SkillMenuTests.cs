/*
 * Drives the skill menus of the running game with real mouse and keyboard input, then checks the
 * resulting game state. The tests cover opening menus by room buttons and number keys, rerolling
 * and buying lottery offerings, and moving skills between inventory, skill tree and the sell spot.
 * They also cover tooltips and choosing a wave modifier. Every read or write of game objects goes
 * through the shared fixture's Get or Run, and private fields are reached by reflection in
 * privateField and setPrivate. Each test starts with NewSession(false), and the buying tests set
 * money to 100000 first. Lottery and inventory clicks only make sense after openRoom has made that
 * room's menu interactive.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using LORDELOR.managers.gui;
using TheLootCastle.lib.agent.gui;
using TheLootCastle.lib.agent.gui.skillmenu;
using TheLootCastle.lib.agent.map;
using TheLootCastle.lib.managers;
using TheLootCastle.lib.managers.game;
using TheLootCastle.lib.managers.game.skillsystem;
using TheLootCastle.lib.managers.game.skillsystem.effecttemplates;
using TheLootCastle.lib.managers.map;
using Xunit;

namespace TheLootCastle.Tests.game
{
    /// <summary>
    /// Sharing the "game" collection puts these tests on the one GameFixture instance and keeps
    /// xUnit from running them in parallel with the other classes of that collection.
    /// </summary>
    [Collection("game")]
    public class SkillMenuTests
    {
        readonly GameFixture game;

        /// <summary>
        /// xUnit hands in the collection's single fixture, so the game lives on from test to test;
        /// each test begins its own session rather than relying on the last one's state.
        /// </summary>
        public SkillMenuTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>
        /// Looks the field up on the runtime type of owner, so it must be declared there: GetField
        /// does not return private fields of base classes. A wrong name yields null, and GetValue
        /// then throws a NullReferenceException.
        /// </summary>
        static T privateField<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        GuiSkillMenuManager menus
        {
            // Read anew through the GuiManager's private field on every access rather than cached
            // in the test.
            get { return game.Get(() => privateField<GuiSkillMenuManager>(Manager.GuiManager, "guiSkillMenuManager")); }
        }

        RoomState room(int id)
        {
            // Rooms are indexed from 0, while the keys openRoom presses count from 1.
            return game.Get(() => Manager.GameStateManager.CurrentGameState.Rooms[id]);
        }

        int money
        {
            get { return game.Get(() => Manager.GameStateManager.CurrentGameState.Money); }
            // The setter writes the game state's private money field directly by reflection, so a
            // test can set any balance without buying or selling.
            set { setPrivate(game.Get(() => Manager.GameStateManager.CurrentGameState), "money", value); }
        }

        void setPrivate(object owner, string name, object value)
        {
            // The reflection write runs inside game.Run; owner and value are captured by the
            // lambda.
            game.Run(() => owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(owner, value));
        }

        // The second press must follow the first release within InputMouse.ClickLockTime of game time:
        // one xdotool takes the presses from its input (its answer to getmouselocation telling each
        // is done), and the frames between them go undrawn, as a drawn frame under Xvfb takes ~40 ms
        void doubleClick(int x, int y)
        {
            game.MoveMouse(x, y);
            // Given "-", xdotool reads its commands from standard input; both streams are
            // redirected so each command can be awaited before the next frame is run.
            var xdotool = Process.Start(new ProcessStartInfo("xdotool", "-") { RedirectStandardInput = true, RedirectStandardOutput = true });
            foreach (var button in new[] { "mousedown", "mouseup", "mousedown", "mouseup" })
            {
                xdotool.StandardInput.WriteLine(button + " 1");
                xdotool.StandardInput.WriteLine("getmouselocation");
                xdotool.StandardInput.Flush();
                // Blocks until xdotool prints the location line, which marks the press or release
                // before it as handled.
                xdotool.StandardOutput.ReadLine();
                game.Run(() => game.Game.SuppressDraw());
                // One frame per button edge, four in all, so the game sees each press and release
                // in its own frame.
                game.Frames(1);
            }
            // Closing the input ends xdotool's command stream, which lets WaitForExit return.
            xdotool.StandardInput.Close();
            xdotool.WaitForExit();
            // until the click lock runs out: a press into any lottery slot before would count as a second click
            game.Frames(7);
        }

        void openRoom(int id)
        {
            // openRoom(3), for example, presses "4"; the test fails unless that menu is shown and
            // interactive within 120 frames.
            game.Press((id + 1).ToString());
            Assert.True(game.FramesUntil(() => menus.IsOneMenuInteractive && menus.LastShownMenuIndex == id, 120));
        }

        [Fact]
        public void RoomButtonsAndKeysOpenAndCloseSkillMenus()
        {
            game.NewSession(false);
            var buttons = game.Get(() => privateField<GuiRoomButtons>(Manager.GuiManager, "guiRoomButtons"));
            // Hovering near the right edge slides the room buttons in; the wait checks that their
            // x has dropped below 690.
            game.MoveMouse(755, 300);
            Assert.True(game.FramesUntil(() => buttons.BodilyPart.Position.X < 690, 120));

            // Once the buttons are in, a click here opens the menu of index 2, and a second click
            // at the same point closes it.
            game.Click(727, 358);
            Assert.True(game.FramesUntil(() => menus.IsOneMenuInteractive, 120));
            Assert.Equal(2, menus.LastShownMenuIndex);
            game.Click(727, 358);
            Assert.True(game.FramesUntil(() => !menus.IsOneMenuVisible, 120));

            game.MoveMouse(100, 300);
            // Moving away slides the buttons back out to x 738 exactly.
            Assert.True(game.FramesUntil(() => buttons.BodilyPart.Position.X == 738, 120));

            openRoom(3);
            // Pressing the number key of the menu already open closes it again.
            game.Press("4");
            Assert.True(game.FramesUntil(() => !menus.IsOneMenuVisible, 120));
        }

        [Fact]
        public void LotteryRerollsAndSellsSkillsForMoney()
        {
            game.NewSession(false);
            money = 100000;
            openRoom(0);
            var lottery = room(0).Lottery;
            var inventory = room(0).Inventory;
            int cost = game.Get(() => lottery.SkillRotationCost);
            int before = money;
            // Each reroll, by key or by click, costs SkillRotationCost once.
            game.Press("e");
            Assert.Equal(before - cost, money);
            var rolled = game.Get(() => Enumerable.Range(0, 3).Select(lottery.getOffering).ToArray());
            Assert.All(rolled, Assert.NotNull);
            // A click on the reroll spot charges a second time, and none of the three new
            // offerings may be any of the three before.
            game.Click(481, 516);
            Assert.Equal(before - 2 * cost, money);
            Assert.All(Enumerable.Range(0, 3), i => Assert.DoesNotContain(game.Get(() => lottery.getOffering(i)), rolled));

            var skill = game.Get(() => lottery.getOffering(0));
            before = money;
            // Lottery offerings sit 63 px apart from x 287 (287, 350, 413). A double click buys
            // offering 0 into inventory slot 0 for its BuyPrice.
            doubleClick(287, 517);
            Assert.Same(skill, game.Get(() => inventory.getSlotContent(0)));
            Assert.Equal(before - skill.BuyPrice, money);
            skill = game.Get(() => lottery.getOffering(1));
            before = money;
            // Inventory slots lie 45 px apart from x 291, so x 426 is slot 3. Dragging offering 1
            // there also buys it.
            game.Drag(350, 517, 426, 578);
            Assert.Same(skill, game.Get(() => inventory.getSlotContent(3)));
            Assert.Equal(before - skill.BuyPrice, money);

            // With no money, a double click only brings up the slide text, and a drag to slots 1
            // (x 336) or 4 (x 471) buys nothing either.
            money = 0;
            skill = game.Get(() => lottery.getOffering(2));
            doubleClick(413, 517);
            Assert.True(game.Get(() => privateField<List<SlideText>>(Manager.GuiManager, "currentSlideTextes")
                .Any(text => text.Text == "Not enough money!")));
            game.Drag(413, 517, 471, 578);
            Assert.Same(skill, game.Get(() => lottery.getOffering(2)));
            Assert.False(game.Get(() => inventory.hasSlotContent(1) || inventory.hasSlotContent(4)));
        }

        [Fact]
        public void RerollKeepsASkillDraggedFromTheInventory()
        {
            game.NewSession(false);
            money = 100000;
            openRoom(0);
            game.Press("e");
            var skill = game.Get(() => room(0).Lottery.getOffering(0));
            // First puts offering 0 into inventory slot 0, then picks it up again with raw xdotool
            // so the button stays down across frames.
            game.Drag(287, 517, 291, 578);
            game.MoveMouse(291, 578);
            GameFixture.Xdo("mousedown 1");
            game.Frames(3);
            // Moving 100 px up while held makes the skill the GuiManager's DraggedSkill.
            GameFixture.Xdo("mousemove_relative -- 0 -100");
            game.Frames(2);
            Assert.Same(skill, game.Get(() => Manager.GuiManager.DraggedSkill));
            // Rerolling mid-drag must leave the held skill alone: after release it is back in
            // inventory slot 0.
            game.Press("e");
            GameFixture.Xdo("mouseup 1");
            game.Frames(3);
            Assert.Same(skill, game.Get(() => room(0).Inventory.getSlotContent(0)));
        }

        [Fact]
        public void SkillsMoveBetweenInventoryTreeAndSellButton()
        {
            game.NewSession(false);
            money = 100000;
            openRoom(3);
            var lottery = room(3).Lottery;
            var inventory = room(3).Inventory;
            var tree = room(3).SkillTree;
            game.Press("e");
            var skill = game.Get(() => lottery.getOffering(0));
            game.Drag(287, 517, 291, 578);
            // From slot 0 (x 291) to slot 2 (x 381) is two steps of 45 px; the skill moves, and
            // slot 0 is left empty.
            game.Drag(291, 578, 381, 578);
            Assert.Same(skill, game.Get(() => inventory.getSlotContent(2)));
            Assert.False(game.Get(() => inventory.hasSlotContent(0)));
            // Tree slot 0 is at (350, 128).
            game.Drag(381, 578, 350, 128);
            Assert.Same(skill, game.Get(() => tree.getSlotContent(0)));

            int points = game.Get(() => Manager.GameStateManager.CurrentGameState.SkillPoints);
            // Clicking a filled tree slot raises its rank by one for one skill point.
            game.Click(350, 128);
            Assert.Equal(1, game.Get(() => tree.getSlotRank(0)));
            Assert.Equal(points - 1, game.Get(() => Manager.GameStateManager.CurrentGameState.SkillPoints));
            // Collects the skeletons of every room flagged in the skill's TargetRooms; each must
            // carry an instance generated by every one of the skill's effects.
            var skeletons = game.Get(() => Enumerable.Range(0, 5).Where(id => skill.TargetRooms[id])
                .SelectMany(privateField<SkeletonManager>(Manager.MapManager, "skeletonManager").getSkeletonsOfRoom).ToList());
            Assert.NotEmpty(skeletons);
            Assert.All(skeletons, skeleton => Assert.All(skill.Effects, effect =>
                Assert.True(game.Get(() => ((LogicalUnit)skeleton.LogicalPart).Effects.Intersect(effect.GeneratedInstances).Any()))));

            Skill high = null;
            // Rerolls up to 30 times until an offering of level 2 to 5 comes up.
            for (int i = 0; i < 30 && high == null; i++)
            {
                game.Press("e");
                high = game.Get(() => Enumerable.Range(0, 3).Select(lottery.getOffering).FirstOrDefault(offer => offer.Level >= 2 && offer.Level <= 5));
            }
            int from = game.Get(() => Enumerable.Range(0, 3).First(i => lottery.getOffering(i) == high));
            game.Drag(287 + 63 * from, 517, 336, 578);
            // Tree lines are 75 px apart from y 128, three slots per line, and column x 415 is
            // index 1 of a line. For a level 3 skill, line is 2: a drop at y 203 is refused, so
            // the skill stays in inventory slot 1 and tree slot 4 stays empty; a drop at y 278
            // lands it in slot 7.
            int line = high.Level - 1;
            game.Drag(336, 578, 415, 128 + 75 * (line - 1));
            Assert.Same(high, game.Get(() => inventory.getSlotContent(1)));
            Assert.False(game.Get(() => tree.hasSlotContent(3 * line - 2)));
            game.Drag(336, 578, 415, 128 + 75 * line);
            Assert.Same(high, game.Get(() => tree.getSlotContent(3 * line + 1)));

            // rankSum and playerLevel are written directly to meet the unlock conditions. The
            // click at (271, 435) then raises RangeMin to 2, and the money check expects the
            // unlock price to be taken and the SellPrice of the skill put in tree slot 0 to be
            // paid out.
            setPrivate(tree, "rankSum", 25);
            setPrivate(game.Get(() => Manager.GameStateManager.CurrentGameState), "playerLevel", 6);
            int before = money;
            int price = game.Get(() => tree.UnlockBuyPrice);
            game.Click(271, 435);
            Assert.Equal(2, game.Get(() => tree.RangeMin));
            Assert.Equal(before - price + skill.SellPrice, money);

            game.Press("e");
            skill = game.Get(() => lottery.getOffering(0));
            game.Drag(287, 517, 291, 578);
            before = money;
            // Dropping an inventory skill on the point (566, 601) sells it: the slot empties and
            // money rises by its SellPrice.
            game.Drag(291, 578, 566, 601);
            Assert.False(game.Get(() => inventory.hasSlotContent(0)));
            Assert.Equal(before + skill.SellPrice, money);
        }

        [Fact]
        public void TooltipsShowWhatIsHovered()
        {
            game.NewSession(false);
            // Yields the Name of the GuiManager's private current tooltip, or null when none is
            // shown.
            string tooltip() => game.Get(() => privateField<Tooltip>(Manager.GuiManager.Tooltips, "currentTooltip")?.Name);
            game.MoveMouse(609, 726);
            Assert.Equal("info_tooltip", tooltip());
            var modifier = game.Get(() => Manager.GameStateManager.CurrentGameState.WaveModifiers.IncomingModifiers[1]);
            game.MoveMouse(177, 38);
            // An incoming wave modifier's tooltip is named by its Id.
            Assert.Equal(modifier.Id.ToString(), tooltip());

            // Builds a Damage modifier with bounds 0.1 to 0.2, takes the first instance of
            // generate(10) and applies it to the skeleton king at the current game time.
            var effect = game.Get(() => new PropertyModifierEffectTemplate("Test", "+Damage", 1, EffectInstance.VisibleInEffectBar.Visible,
                Property.PropertyName.Damage, new EffectTemplateBounds(0.1f, 0.2f), EffectInstance.Percentage.Percentage).generate(10)[0]);
            game.Run(() => ((LogicalUnit)Manager.MapManager.SkeletonKing.LogicalPart).applyEffect(effect, LORDELOR.Game2D.CurrentGameTime));
            game.Press("q");
            var bar = game.Get(() => privateField<GuiEffectBar>(Manager.GuiManager, "guiEffectBar"));
            // getIconPosition gets one more than the index of the bar wrapper holding the effect,
            // and half of IconBounds is added to aim at the icon's centre; the tooltip is then
            // named effect_<Name>_<Id>.
            var icon = game.Get(() => ((VisualEffectBar)bar.VisualPart).getIconPosition(1 + bar.VisibleEffects.FindIndex(wrapper => wrapper.Instances.Contains(effect)))
                + DrawManagerImpl.IconBounds.ToVector2() / 2);
            game.MoveMouse((int)icon.X, (int)icon.Y);
            Assert.Equal(game.Get(() => "effect_" + effect.Name + "_" + effect.Id), tooltip());

            openRoom(0);
            game.Press("e");
            var skill = game.Get(() => room(0).Lottery.getOffering(0));
            game.MoveMouse(287, 517);
            Assert.Equal(skill.Id.ToString(), tooltip());
            // the hover sound plays when the tooltip appears, not again on each frame that keeps it up
            Assert.True(game.FramesUntil(() => !Manager.SoundManager.isPlaying(SoundManagerImpl.SoundNames.MouseHover), 120));
            game.Frames(5);
            Assert.False(game.Get(() => Manager.SoundManager.isPlaying(SoundManagerImpl.SoundNames.MouseHover)));
            // A tree slot's tooltip is named skilltree_ and the slot index.
            game.MoveMouse(279, 341);
            Assert.Equal("skilltree_0", tooltip());
        }

        [Fact]
        public void ChosenWaveModifierComesWithTheNextWave()
        {
            game.NewSession(false);
            var modifiers = game.Get(() => Manager.GameStateManager.CurrentGameState.WaveModifiers);
            var chosen = game.Get(() => modifiers.IncomingModifiers[2]);
            // This click selects incoming modifier 2, which the assertion reads back.
            game.Click(240, 38);
            Assert.Equal(2, game.Get(() => modifiers.IncomingModifierSelection));

            // The wave spawner is two private fields deep, under the map manager's knight manager.
            var spawner = game.Get(() => privateField<WaveSpawner>(privateField<KnightManager>(Manager.MapManager, "knightManager"), "waveSpawner"));
            // With 100 left on the countdown, the wave comes soon after space unpauses the
            // session.
            game.Run(() => spawner.NextWaveTimeLeft = 100);
            game.Press("space");
            // The chosen modifier becomes the single active one, and knights spawned afterwards
            // must carry an instance of its first effect.
            Assert.True(game.FramesUntil(() => modifiers.ActiveModifierCount == 1, 60));
            Assert.Same(chosen, game.Get(() => modifiers.ActiveModifiers[0]));
            Assert.True(game.FramesUntil(() => Manager.MapManager.Units.Any(unit => unit.LogicalPart is LogicalKnight
                && ((LogicalUnit)unit.LogicalPart).Effects.Intersect(chosen.Effects[0].GeneratedInstances).Any()), 300));
        }
    }
}
