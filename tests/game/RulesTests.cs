/*
 * Calls the game-state rules directly inside game.Run and checks their numbers. The rules covered
 * are lottery rerolls and purchases, selling, ranking and unlocking in a room's skill tree, room
 * price bonuses, skill generation, content pack round trips, combat hits, blocks, critical hits, a
 * triggered skill effect, and money, skill points and experience. All tests but the content pack
 * round trip start a new session first, so they work on a fresh GameState reached through the
 * static state property. setMoney, fighters and elapsed set up exact preconditions, such as a
 * balance equal to a price, an attack that always hits or a given elapsed time, so each assertion
 * can name an exact expected value.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using LORDELOR;
using LORDELOR.agent;
using TheLootCastle.lib.agent.map;
using TheLootCastle.lib.managers;
using TheLootCastle.lib.managers.game;
using TheLootCastle.lib.managers.game.skillsystem;
using Xunit;

namespace TheLootCastle.Tests.game
{
    // The game-state rules under the skill menu and the map, called as the GUI and the units call them
    [Collection("game")]
    public class RulesTests
    {
        readonly GameFixture game;

        public RulesTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>
        /// Resolves the current game state on every read; in these tests it is only read inside
        /// game.Run.
        /// </summary>
        static GameState state
        {
            get { return Manager.GameStateManager.CurrentGameState; }
        }

        static void setMoney(int money)
        {
            // Passes the difference to modifyMoney, so any balance ends at the target; with Money
            // at 150 and a target of 40 it calls modifyMoney(-110).
            state.modifyMoney(money - state.Money);
        }

        [Fact]
        public void LotteryRerollChargesItsCostAndRefusesWithoutMoney()
        {
            game.NewSession(false);
            game.Run(() =>
            {
                var lottery = state.Rooms[0].Lottery;
                int cost = lottery.SkillRotationCost;
                // With exactly the reroll cost the reroll succeeds and leaves 0. With one less it
                // is refused and the money stays; Assert.Equal then compares the offerings element
                // by element to show none changed.
                setMoney(cost);
                lottery.rotateSkills();
                Assert.Equal(0, state.Money);
                var offered = new[] { lottery.getOffering(0), lottery.getOffering(1), lottery.getOffering(2) };
                Assert.All(offered, Assert.NotNull);

                setMoney(cost - 1);
                lottery.rotateSkills();
                Assert.Equal(cost - 1, state.Money);
                Assert.Equal(offered, new[] { lottery.getOffering(0), lottery.getOffering(1), lottery.getOffering(2) });
            });
        }

        [Fact]
        public void BuyingALotterySkillPutsItInTheInventoryAndChargesItsPrice()
        {
            game.NewSession(false);
            game.Run(() =>
            {
                var room = state.Rooms[0];
                // Rotating first fills the offerings; whether this reroll was paid does not
                // matter, because the balance is set afterwards.
                room.Lottery.rotateSkills();
                var offered = room.Lottery.getOffering(1);

                setMoney(offered.BuyPrice - 1);
                Assert.False(room.Lottery.canBuyOffering(1));
                // One below the price, canBuyOffering is false, buy returns null and the offering
                // stays in place.
                Assert.Null(room.Lottery.buy(1));
                Assert.Same(offered, room.Lottery.getOffering(1));
                Assert.Equal(offered.BuyPrice - 1, state.Money);

                setMoney(offered.BuyPrice);
                Assert.True(room.Lottery.canBuyOffering(1));
                // At the exact price, buy hands back the same skill instance, which lands in the
                // first inventory slot while the lottery slot empties.
                room.Inventory.addSlotContent(room.Lottery.buy(1));
                Assert.Equal(0, state.Money);
                Assert.False(room.Lottery.hasOffering(1));
                Assert.Same(offered, room.Inventory.getSlotContent(0));
            });
        }

        [Fact]
        public void SellingCreditsAFifthOfTheBuyPrice()
        {
            game.NewSession(false);
            game.Run(() =>
            {
                var room = state.Rooms[1];
                room.Lottery.rotateSkills();
                var skill = room.Lottery.getOffering(0);
                setMoney(skill.BuyPrice);
                room.Inventory.addSlotContent(room.Lottery.buy(0));

                // The slot is cleared before selling. Selling credits BuyPrice / 5 with integer
                // division, so a price of 123 gives 24, and the inventory ends empty.
                room.Inventory.clearSlotContent(0);
                room.Inventory.sell(skill);
                Assert.Equal(skill.BuyPrice / 5, state.Money);
                Assert.True(room.Inventory.IsEmpty);
            });
        }

        [Fact]
        public void SkillTreeSlotsRanksUpAndUnlocksTheNextStage()
        {
            game.NewSession(false);
            game.Run(() =>
            {
                var room = state.Rooms[0];
                var tree = room.SkillTree;
                var time = Game2D.CurrentGameTime;
                var skills = new Skill[5];
                for (int i = 0; i < skills.Length; i++)
                {
                    // The final true makes the generated level equal to MaxAvailableLineLevel, as
                    // the generator test shows with level 3, so each skill is allowed in its slot
                    // i.
                    skills[i] = Manager.GameStateManager.SkillGen.generateSkill(0, tree.RangeMin, tree.RangeMax, tree.MaxAvailableLineLevel, true);
                    Assert.True(tree.skillLevelAllowedInSlot(skills[i].Level, i));
                    tree.addSlotContent(i, skills[i]);
                }
                // Level 2 is refused in slot 2 but allowed in slot 3; the unlock below treats
                // slots 0 to 2 as the first line and slots 3 and 4 as the second.
                Assert.False(tree.skillLevelAllowedInSlot(2, 2));
                Assert.True(tree.skillLevelAllowedInSlot(2, 3));

                // a rank costs a skill point; a slot stops at rank 5; the second line opens after 5 ranks
                state.modifySkillPoints(-state.SkillPoints);
                // With zero skill points, ranking slot 0 is refused; with 25 points, slot 3 still
                // stays at 0 because the second line is not open yet.
                tree.rankUp(0, time);
                Assert.Equal(0, tree.getSlotRank(0));
                state.modifySkillPoints(25);
                tree.rankUp(3, time);
                Assert.Equal(0, tree.getSlotRank(3));
                // Six attempts on slot 0 stop at rank 5 and spend 5 points, leaving 20. Ranking
                // the other four slots to 5 spends the rest, giving RankSum 25 and 0 points.
                for (int i = 0; i < 6; i++)
                    tree.rankUp(0, time);
                Assert.Equal(5, tree.getSlotRank(0));
                Assert.Equal(5, skills[0].Rank);
                Assert.Equal(20, state.SkillPoints);
                for (int slot = 1; slot < skills.Length; slot++)
                    for (int i = 0; i < 5; i++)
                        tree.rankUp(slot, time);
                Assert.Equal(25, tree.RankSum);
                Assert.Equal(0, state.SkillPoints);

                // unlocking also asks for a player level above the stage's highest level
                int money = state.Money;
                // Refused here because the player level is not above RangeMax: RangeMin stays 1
                // and nothing is charged.
                tree.unlockNextLevel(time);
                Assert.Equal(1, tree.RangeMin);
                Assert.Equal(money, state.Money);
                // Adds exactly the experience the next level needs until the level passes
                // RangeMax.
                while (state.PlayerLevel <= tree.RangeMax)
                    state.modifyExperience(state.ExperienceForNextLevel);

                int price = tree.UnlockBuyPrice;
                int lotteryCost = room.Lottery.SkillRotationCost;
                // The first three skills form the first line and are expected to be sold on
                // unlock, so their SellPrice sum is credited while UnlockBuyPrice is charged.
                int firstLineSold = skills.Take(3).Sum(skill => skill.SellPrice);
                var activations = Manager.GameStateManager.Quests.NonStoryQuests.First(quest => quest.Name == "Skilled Player");
                long activated = activations.Progress;
                tree.unlockNextLevel(time);
                Assert.Equal(activated + 1, activations.Progress);
                Assert.Equal(2, tree.RangeMin);
                Assert.Equal(6, tree.RangeMax);
                Assert.Equal(money - price + firstLineSold, state.Money);
                // After the unlock, the second-line skills move to slots 0 and 1 with their ranks
                // and slot 3 is empty. RankSum drops to 2 * 5 = 10, and both the unlock price and
                // the reroll cost double.
                Assert.Same(skills[3], tree.getSlotContent(0));
                Assert.Same(skills[4], tree.getSlotContent(1));
                Assert.Equal(5, tree.getSlotRank(1));
                Assert.False(tree.hasSlotContent(3));
                Assert.Equal(10, tree.RankSum);
                Assert.Equal(2 * price, tree.UnlockBuyPrice);
                Assert.Equal(2 * lotteryCost, room.Lottery.SkillRotationCost);
            });
        }

        [Fact]
        public void LotteryAndUnlockBonusesLowerThePricesAtOnce()
        {
            game.NewSession(false);
            game.Run(() =>
            {
                var room = state.Rooms[2];
                int cost = room.Lottery.SkillRotationCost;
                int price = room.SkillTree.UnlockBuyPrice;
                // Bonuses lower prices as soon as they are registered. A 0.5 lottery bonus halves
                // the reroll cost; a 0.25 unlock bonus leaves three quarters, so 200 becomes 150
                // with integer arithmetic.
                room.registerBonus(RoomState.BonusType.Lottery, 0.5f);
                room.registerBonus(RoomState.BonusType.Unlock, 0.25f);
                Assert.Equal(cost / 2, room.Lottery.SkillRotationCost);
                Assert.Equal(price * 3 / 4, room.SkillTree.UnlockBuyPrice);

                room.registerBonus(RoomState.BonusType.Lottery, 0.6f);
                // Adding 0.6 to 0.5 would give 1.1, but getBonus reports 0.99. Unregistering both
                // lottery amounts and the unlock bonus restores the original prices.
                Assert.Equal(0.99f, room.getBonus(RoomState.BonusType.Lottery));
                room.unregisterBonus(RoomState.BonusType.Lottery, 0.6f);
                room.unregisterBonus(RoomState.BonusType.Lottery, 0.5f);
                room.unregisterBonus(RoomState.BonusType.Unlock, 0.25f);
                Assert.Equal(cost, room.Lottery.SkillRotationCost);
                Assert.Equal(price, room.SkillTree.UnlockBuyPrice);
            });
        }

        [Fact]
        public void SkillGeneratorMakesASkillForEveryRoom()
        {
            game.NewSession(false);
            game.Run(() =>
            {
                var generator = Manager.GameStateManager.SkillGen;
                for (int room = 0; room < 5; room++)
                {
                    Assert.True(generator.canGenerateSkill(room));
                    for (int i = 0; i < 20; i++)
                    {
                        // Called with the range 2 to 4 and the values 3 and false, the level must
                        // lie between 2 and 6. Each of the 20 skills per room must also have a
                        // positive price and a description at every rank of every effect.
                        var skill = generator.generateSkill(room, 2, 4, 3, false);
                        Assert.Equal(room, skill.SlotRoomId);
                        Assert.InRange(skill.Level, 2, 6);
                        Assert.True(skill.BuyPrice > 0);
                        // one target room for White, one more per rarity, every room from Orange on
                        Assert.Equal(Math.Min(5, (int)skill.SkillRarity + 1), skill.TargetRooms.Count(target => target));
                        foreach (var effect in skill.Effects)
                            for (int rank = 1; rank <= Skill.RankCount; rank++)
                                Assert.False(string.IsNullOrEmpty(effect.getRankDescription(rank)));
                    }
                    // With true the level equals the fourth argument, 3.
                    Assert.Equal(3, generator.generateSkill(room, 2, 4, 3, true).Level);
                }
            });
        }

        [Fact]
        public void AContentPackWrittenAndReadBackKeepsItsSkills()
        {
            string path = Path.Combine(Path.GetTempPath(), "rules-tests-pack.xml");
            game.Run(() =>
            {
                var written = new ContentPack(path, "Rules", "Tests", 3);
                // Every loaded template goes into the pack, so the round trip covers each template
                // the game loaded.
                written.Skills = Manager.GameStateManager.SkillGen.tempSkillTemplates.ToArray();
                written.serialize();

                var packs = new ContentPackManager();
                packs.loadContentPack(path);
                // The file is deleted right after loading, so the checks below use the pack as
                // loaded into memory.
                File.Delete(path);
                var read = packs.CurrentContentPacks.Last();
                Assert.Equal(written.Skills.Length, read.Skills.Length);
                // Comparing the serialized XML of both packs checks every serialized field at
                // once. The rank-5 descriptions of effects built with the same argument 30 then
                // show that the read templates also produce identical text.
                Assert.Equal(xml(written), xml(read));
                for (int i = 0; i < read.Skills.Length; i++)
                    for (int e = 0; e < read.Skills[i].EffectTemplateCount; e++)
                        Assert.Equal(new SkillEffect(written.Skills[i].EffectTemplates[e], 30).getRankDescription(5),
                            new SkillEffect(read.Skills[i].EffectTemplates[e], 30).getRankDescription(5));
            });
        }

        static string xml(ContentPack pack)
        {
            // Serializes with the same XmlSerializer the pack manager uses, but into a string
            // instead of a file.
            var writer = new StringWriter();
            ContentPackManager.Serializer.Serialize(writer, pack);
            return writer.ToString();
        }

        // A skeleton of the map with a sure hit attacks a knight built as the wave spawner builds one
        static void fighters(out LogicalUnit skeleton, out LogicalUnit knight)
        {
            // Takes the first unit named as a skeleton. The knight is placed at the first path
            // node with the adapted knight properties and becomes the skeleton's fight target.
            skeleton = (LogicalUnit)Manager.MapManager.Units.First(unit => unit.Name == MapManagerImpl.AgentNames.Skeleton.ToString()).LogicalPart;
            Vector2 position = Manager.MapManager.PathManager.Nodes[0];
            var agent = new Agent(MapManagerImpl.AgentNames.Knight.ToString(), null, new Bodily(position.X, position.Y, 35, 62),
                new CollisionableBoxed(), new MovableKnight(position), new VisualKnight(false),
                new LogicalKnight(false, Manager.MapManager.AdaptedKnightProperties));
            knight = (LogicalUnit)agent.LogicalPart;
            skeleton.FightComponent.Target = agent;
            // A HitChance bonus of 1 is what makes every attack hit; the damage, block and
            // critical tests rely on it.
            skeleton.addPropertyBonus(Property.PropertyName.HitChance, 1f, true);
        }

        static GameTime elapsed(float milliseconds)
        {
            // Total time is zero, and only the elapsed part carries the milliseconds given to the
            // update and postProcess calls.
            return new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(milliseconds));
        }

        [Fact]
        public void AHitTakesTheAttackersDamageOffTheTargetsHealth()
        {
            game.NewSession(false);
            game.Run(() =>
            {
                fighters(out var skeleton, out var knight);
                // A CriticalHitChance bonus of -1 removes critical hits, so one attack takes off
                // exactly the Damage value.
                skeleton.addPropertyBonus(Property.PropertyName.CriticalHitChance, -1f, true);
                float health = knight.Health;
                skeleton.FightComponent.attack();
                Assert.Equal(health - skeleton.getPropertyValue(Property.PropertyName.Damage), knight.Health);
            });
        }

        [Fact]
        public void ABlockTakesOffItsShareAndIsReadyAgainAfterTheBlockCooldown()
        {
            game.NewSession(false);
            game.Run(() =>
            {
                fighters(out var skeleton, out var knight);
                skeleton.addPropertyBonus(Property.PropertyName.CriticalHitChance, -1f, true);
                knight.addPropertyBonus(Property.PropertyName.BlockingChance, 1f, true);
                float damage = skeleton.getPropertyValue(Property.PropertyName.Damage);
                // A blocked hit keeps 1 - BlockingDamage of the damage; with 20 damage and a
                // BlockingDamage of 0.25 the knight would lose 15.
                float blocked = damage * (1 - knight.getPropertyValue(Property.PropertyName.BlockingDamage));
                float cooldown = knight.getPropertyValue(Property.PropertyName.BlockingCooldown);

                // Advancing the knight's fight component by the full cooldown readies the block.
                // The hit right after the first block is not blocked, and a second full cooldown
                // makes the third hit blocked again. Health is compared to three decimals.
                knight.FightComponent.update(elapsed(cooldown));
                float health = knight.Health;
                skeleton.FightComponent.attack();
                Assert.Equal(health - blocked, knight.Health, 3);

                health = knight.Health;
                skeleton.FightComponent.attack();
                Assert.Equal(health - damage, knight.Health, 3);

                knight.FightComponent.update(elapsed(cooldown));
                health = knight.Health;
                skeleton.FightComponent.attack();
                Assert.Equal(health - blocked, knight.Health, 3);
            });
        }

        [Fact]
        public void FearOfDeathSpeedsUpASkeletonHurtBelowATenthOfItsHealth()
        {
            game.NewSession(false);
            game.Run(() =>
            {
                fighters(out var skeleton, out var knight);
                var fearOfDeath = Manager.GameStateManager.SkillGen.tempSkillTemplates.First(skill => skill.Name == "Fear of Death");
                // Applies the first effect of the Fear of Death template, generated with the
                // argument 30.
                skeleton.applyEffect(fearOfDeath.EffectTemplates[0].generate(30)[0], Game2D.CurrentGameTime);
                float attackSpeed = skeleton.getPropertyValue(Property.PropertyName.AttackSpeed);
                float maxHealth = skeleton.getPropertyValue(Property.PropertyName.Health);

                // the trigger sees the health from before each hit
                skeleton.hurt(skeleton.Health - maxHealth / 2);
                // The first hurt brings health to half the maximum. The 1-point hit then sees half
                // the maximum, above a tenth, so AttackSpeed is unchanged after postProcess.
                skeleton.hurt(1);
                skeleton.postProcess(elapsed(10));
                Assert.Equal(attackSpeed, skeleton.getPropertyValue(Property.PropertyName.AttackSpeed));

                // This time the 1-point hit sees a twentieth of the maximum health, below a tenth,
                // so after postProcess the AttackSpeed value is lower.
                skeleton.hurt(skeleton.Health - maxHealth / 20);
                skeleton.hurt(1);
                skeleton.postProcess(elapsed(10));
                Assert.True(skeleton.getPropertyValue(Property.PropertyName.AttackSpeed) < attackSpeed);
            });
        }

        [Fact]
        public void ACriticalHitMultipliesTheDamageRoundedUp()
        {
            game.NewSession(false);
            game.Run(() =>
            {
                fighters(out var skeleton, out var knight);
                skeleton.addPropertyBonus(Property.PropertyName.CriticalHitChance, 1f, true);
                // The 0.3 damage bonus makes damage times multiplier fractional, which the
                // NotEqual check confirms, so the rounding up shows; a product of 12.6 would take
                // 13 off.
                skeleton.addPropertyBonus(Property.PropertyName.Damage, 0.3f, true);
                float damage = skeleton.getPropertyValue(Property.PropertyName.Damage)
                    * skeleton.getPropertyValue(Property.PropertyName.CriticalMultiplier);
                Assert.NotEqual(Math.Ceiling(damage), damage);
                float health = knight.Health;
                skeleton.FightComponent.attack();
                Assert.Equal(health - (float)Math.Ceiling(damage), knight.Health);
            });
        }

        [Fact]
        public void MoneySkillPointsAndExperienceFollowTheirRules()
        {
            game.NewSession(false);
            game.Run(() =>
            {
                // Subtracting 50 more than the balance leaves 0, so money does not go below zero.
                state.modifyMoney(-(state.Money + 50));
                Assert.Equal(0, state.Money);
                state.modifyMoney(30);
                Assert.Equal(30, state.Money);

                int points = state.SkillPoints;
                state.modifySkillPoints(3);
                Assert.Equal(points + 3, state.SkillPoints);

                // 1000 experience for level 2, then 9 % more for each further level
                Assert.Equal(1, state.PlayerLevel);
                Assert.Equal(1000, state.ExperienceForNextLevel);
                // Worked through: 1000 of the 2500 reach level 2, and 1090 more reach level 3.
                // That leaves 410, and the next level needs 1000 * 1.09 * 1.09, about 1188.
                state.modifyExperience(2500);
                Assert.Equal(3, state.PlayerLevel);
                Assert.Equal(410, state.Experience);
                Assert.Equal(1188, state.ExperienceForNextLevel);
                // Each of the two level-ups added SkillPointsPerLevel on top of the 3 points added
                // before.
                Assert.Equal(points + 3 + 2 * Manager.GameStateManager.GameParams.SkillPointsPerLevel, state.SkillPoints);
                // Removing 1000 experience stops at 0 within level 3 rather than lowering the
                // level.
                state.modifyExperience(-1000);
                Assert.Equal(0, state.Experience);
                Assert.Equal(3, state.PlayerLevel);
            });
        }
    }
}
