/*
 * Produces room bonuses for the skill tree. For each rank it makes a SkillTreeBonusEffect with a
 * signed bonus value and a tooltip giving a percentage, the word increased or decreased, and a
 * label for a price or a rarity generation. Marking the template room-related makes SkillEffect
 * route activation through the target room's room-skill calls as well as through the map manager.
 */
using LORDELOR.common;
using TheLootCastle.lib.managers.game.skillsystem.effects;

namespace TheLootCastle.lib.managers.game.skillsystem.effecttemplates
{
    public class SkillTreeBonusEffectTemplate : EffectTemplate
    {
        public RoomState.BonusType BonusType;

        protected SkillTreeBonusEffectTemplate()
            : base()
        {
        }

        public SkillTreeBonusEffectTemplate(string name, string description, int iconId, EffectInstance.VisibleInEffectBar visibleInEffectBar, EffectTemplateBounds bounds, RoomState.BonusType bonusType) : base(name, description, iconId, bounds, visibleInEffectBar)
        {
            BonusType = bonusType;
            // Read through SkillEffect.IsRoomRelated to decide whether rooms get activateRoomSkill
            // and deactivateRoomSkill calls.
            IsRoomRelated = true;
        }
        protected override EffectInstance[] doGenerate(int generationPoints, int sharedId)
        {
            float[] interpolatedRanks = Bounds.interpolateRanks(generationPoints);
            EffectInstance[] effects = new EffectInstance[interpolatedRanks.Length];

            for (int i = 1; i <= interpolatedRanks.Length; i++)
            {
                float factor = 1f;
                // Price bonuses read inverted: a positive value for Buy, Lottery or Unlock is
                // worded as a decrease.
                if (BonusType == RoomState.BonusType.Lottery || BonusType == RoomState.BonusType.Unlock || BonusType == RoomState.BonusType.Buy)
                {
                    factor *= -1f;
                }
                string incOrDec = "increased";
                // Flipping factor when the product is negative keeps the shown percentage
                // non-negative. Example: Buy with 0.1 gives factor -1 and a product of -0.1, so
                // factor becomes 1 and 0.1 reads as decreased. RarityBlue with -0.05 gives factor
                // 1 and a product of -0.05, so factor becomes -1 and 0.05 reads as decreased.
                if (interpolatedRanks[i - 1] * factor < 0f)
                {
                    factor *= -1f;
                    incOrDec = "decreased";
                }
                string bonusName = bonusToLabel(BonusType);
                // The effect receives the raw signed value, not the display magnitude.
                effects[i - 1] = new SkillTreeBonusEffect(new EffectInstance.InfoDescriptor(sharedId, Name, IconId, EffectTemplate.colorValue(Util.formatPercentage(false, interpolatedRanks[i - 1] * factor, 2))
                    + " " + incOrDec + " " + bonusName, Description, VisibleInEffectBar), new EffectInstance.SpecialInfoDescriptor(EffectInstance.UniqueEffect.NotUnique), BonusType, interpolatedRanks[i - 1]);
            }
            return effects;
        }

        private static string bonusToLabel(RoomState.BonusType bonus)
        {
            // Bonus types not listed get an empty label.
            switch (bonus)
            {
                case RoomState.BonusType.Buy:
                    return "skill buy price";
                case RoomState.BonusType.Lottery:
                    return "lottery price";
                case RoomState.BonusType.Unlock:
                    return "tree level unlock price";
                case RoomState.BonusType.RarityWhite:
                    return "white skill generation";
                case RoomState.BonusType.RarityGreen:
                    return "green skill generation";
                case RoomState.BonusType.RarityBlue:
                    return "blue skill generation";
                case RoomState.BonusType.RarityPurple:
                    return "purple skill generation";
                case RoomState.BonusType.RarityOrange:
                    return "orange skill generation";
                case RoomState.BonusType.RarityRed:
                    return "red skill generation";
                default:
                    return "";
            }
        }
    }
}
