/*
 * Turns generation points into a per-rank reward of money, experience or skillpoints. Each reward
 * is a PlayerBonusEffect whose tooltip names the amount, the reward kind and TriggerDescription.
 * Rank values are rounded to whole numbers before anything uses them, so the tooltip and the
 * effect always agree.
 */
using System;
using LORDELOR.common;
using TheLootCastle.lib.managers.game.skillsystem.effects;

namespace TheLootCastle.lib.managers.game.skillsystem.effecttemplates
{
    public class PlayerBonusEffectTemplate : EffectTemplate
    {
        public TheLootCastle.lib.managers.game.skillsystem.effects.PlayerBonusEffect.PlayerBonusType BonusType;
        public string TriggerDescription;

        protected PlayerBonusEffectTemplate() : base()
        {
        }

        public PlayerBonusEffectTemplate(string name, string description, int iconId, EffectInstance.VisibleInEffectBar visibleInEffectBar, EffectTemplateBounds bounds, TheLootCastle.lib.managers.game.skillsystem.effects.PlayerBonusEffect.PlayerBonusType bonusType, string triggerDescription)
            : base(name, description, iconId, bounds, visibleInEffectBar)
        {
            this.BonusType = bonusType;
            TriggerDescription = triggerDescription;
        }

        protected override EffectInstance[] doGenerate(int generationPoints, int sharedId)
        {
            // One value per rank, overwritten in place by the rounding loop.
            float[] array = this.Bounds.interpolateRanks(generationPoints);
            int num = 0;
            while (num < array.Length)
            {
                // Math.Round uses banker's rounding by default: 2.5 becomes 2 and 3.5 becomes 4.
                array[num] = (float)Math.Round((double)array[num]);
                num++;
            }
            EffectInstance[] array2 = new EffectInstance[array.Length];
            for (int i = 1; i <= array.Length; i++)
            {
                string text = "";
                if (this.BonusType == TheLootCastle.lib.managers.game.skillsystem.effects.PlayerBonusEffect.PlayerBonusType.Money)
                {
                    text = "money";
                }
                else
                {
                    if (this.BonusType == TheLootCastle.lib.managers.game.skillsystem.effects.PlayerBonusEffect.PlayerBonusType.Experience)
                    {
                        text = "experience";
                    }
                    else
                    {
                        // Every bonus type other than Money and Experience is labeled skillpoints.
                        text = "skillpoints";
                    }
                }
                // Unlike the damage template, the composed reward line goes in the third
                // descriptor slot and Description in the fourth. The trigger wrapper reads this
                // instance's RankDescription. The amount is formatted with two decimals even
                // though it is already whole.
                array2[i - 1] = new TheLootCastle.lib.managers.game.skillsystem.effects.PlayerBonusEffect(new EffectInstance.InfoDescriptor(sharedId, this.Name, base.IconId, EffectTemplate.colorValue(Util.formatFloat(array[i - 1], 2)) + " " + text + " " + TriggerDescription, this.Description, this.VisibleInEffectBar), new EffectInstance.SpecialInfoDescriptor(EffectInstance.UniqueEffect.NotUnique), this.BonusType, array[i - 1]);
            }
            return array2;
        }
    }
}
