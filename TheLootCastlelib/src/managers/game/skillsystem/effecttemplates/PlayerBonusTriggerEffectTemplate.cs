/*
 * Grants a player reward when a trigger fires: for each rank, a TriggerEffect on Trigger carries a
 * PlayerBonusEffect built by a temporary PlayerBonusEffectTemplate from ValueBounds. The reward
 * always applies to Self, and its rank text becomes the wrapper's first description argument.
 */
using TheLootCastle.lib.managers.game.skillsystem.effects;

namespace TheLootCastle.lib.managers.game.skillsystem.effecttemplates
{
    public class PlayerBonusTriggerEffectTemplate : EffectTemplate
    {
        public TheLootCastle.lib.managers.game.skillsystem.effects.PlayerBonusEffect.PlayerBonusType BonusType;
        public EffectTemplateBounds ValueBounds;
        public TheLootCastle.lib.managers.game.skillsystem.effects.TriggerEffect.Trigger Trigger;
        public string TriggerDescription;

        protected PlayerBonusTriggerEffectTemplate() : base()
        {
        }

        public PlayerBonusTriggerEffectTemplate(string name, string description, int iconId, EffectInstance.VisibleInEffectBar visibleInEffectBar, TheLootCastle.lib.managers.game.skillsystem.effects.PlayerBonusEffect.PlayerBonusType bonusType, EffectTemplateBounds valueBounds, TheLootCastle.lib.managers.game.skillsystem.effects.TriggerEffect.Trigger trigger, string triggerDescription)
            : base(name, description, iconId, visibleInEffectBar)
        {
            BonusType = bonusType;
            ValueBounds = valueBounds;
            Trigger = trigger;
            TriggerDescription = triggerDescription;
        }

        protected override EffectInstance[] doGenerate(int generationPoints, int sharedId)
        {
            EffectInstance[] array = new EffectInstance[Skill.RankCount];
            // Hidden from the effect bar, so only the wrapper is shown.
            PlayerBonusEffectTemplate playerBonusEffectTemplate = new PlayerBonusEffectTemplate("PlayerBonus", this.Description, base.IconId, EffectInstance.VisibleInEffectBar.NotVisible, this.ValueBounds, BonusType, TriggerDescription);
            EffectInstance[] array2 = playerBonusEffectTemplate.generate(generationPoints);
            // Loops Skill.RankCount times, pairing each wrapper with the reward of the same rank;
            // the target is fixed to Self whatever the configuration.
            for (int i = 1; i <= array.Length; i++)
            {
                array[i - 1] = new TheLootCastle.lib.managers.game.skillsystem.effects.TriggerEffect(new EffectInstance.InfoDescriptor(sharedId, this.Name, base.IconId, array2[i - 1].RankDescription, this.Description, this.VisibleInEffectBar), new EffectInstance.SpecialInfoDescriptor(EffectInstance.UniqueEffect.NotUnique), this.Trigger, array2[i - 1], EffectInstance.ApplyOnSelf.Self);
            }
            return array;
        }
    }
}
