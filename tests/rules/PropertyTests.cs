/*
 * Checks how a Property combines its basic value, flat bonuses and percentages, and how each
 * property name clamps the result to its own range.
 */
using TheLootCastle.lib.agent.map;
using Xunit;

namespace TheLootCastle.Tests.rules
{
    public class PropertyTests
    {
        [Fact]
        public void AddedBonusesAreSummedBeforePercentagesMultiply()
        {
            var damage = new Property(Property.PropertyName.Damage, 10f);
            damage.addBase(5f);
            damage.addPerc(0.2f);
            damage.addPerc(0.1f);
            // (10 + 5) × (1 + 0.2 + 0.1) = 19.5, so percentages add together rather than compound.
            Assert.Equal(19.5f, damage.Current, 3);

            damage.removePerc(0.2f);
            Assert.Equal(16.5f, damage.Current, 3);
            damage.removeBase(5f);
            Assert.Equal(11f, damage.Current, 3);

            // The 0.1 percentage survives the new basic value, giving 20 × 1.1 = 22; reset then
            // drops it but keeps 20.
            damage.updateBasic(20f);
            Assert.Equal(22f, damage.Current, 3);
            damage.reset();
            Assert.Equal(20f, damage.Current);
        }

        [Fact]
        public void ValuesStayWithinTheirNamesBounds()
        {
            var hit = new Property(Property.PropertyName.HitChance, 0.8f);
            hit.addPerc(0.5f);
            Assert.Equal(1f, hit.Current);
            // (0.8 − 2) × 1.5 is negative, so HitChance falls to its 0.05 floor.
            hit.addBase(-2f);
            Assert.Equal(0.05f, hit.Current);

            var blocking = new Property(Property.PropertyName.BlockingDamage, 0.5f);
            blocking.addBase(0.5f);
            Assert.Equal(0.9f, blocking.Current);

            var attackSpeed = new Property(Property.PropertyName.AttackSpeed, 100f);
            attackSpeed.addBase(-500f);
            Assert.Equal(20f, attackSpeed.Current);

            var health = new Property(Property.PropertyName.Health, 100f);
            // 100 × (1 − 2) = −100 clamps to 0, while Basic stays unmodified.
            health.addPerc(-2f);
            Assert.Equal(0f, health.Current);
            Assert.Equal(100f, health.Basic);
        }
    }
}
