/*
 * Holds an effect value at four corners, levels 1 and 100 by ranks 1 and 5, and interpolateRanks
 * turns them into one value per skill rank for a given level. The one-value constructor marks the
 * bounds static, and the two-value constructor copies each level's rank-1 value into rank 5, so
 * all ranks come out equal.
 */
namespace TheLootCastle.lib.managers.game.skillsystem {
    public class EffectTemplateBounds {
        public float Value_Level_1_Rank_1;
        public float Value_Level_1_Rank_5;
        public float Value_Level_100_Rank_1;
        public float Value_Level_100_Rank_5;
        public bool IsStatic;

        protected EffectTemplateBounds() {
        }

        public EffectTemplateBounds(float staticValue) {
            Value_Level_1_Rank_1 = staticValue;
            Value_Level_1_Rank_5 = staticValue;
            Value_Level_100_Rank_1 = staticValue;
            Value_Level_100_Rank_5 = staticValue;
            IsStatic = true;
        }

        public EffectTemplateBounds(float level_1_rank_1, float level_100_rank_1) {
            Value_Level_1_Rank_1 = level_1_rank_1;
            Value_Level_1_Rank_5 = level_1_rank_1;
            Value_Level_100_Rank_1 = level_100_rank_1;
            Value_Level_100_Rank_5 = level_100_rank_1;
            IsStatic = false;
        }

        public EffectTemplateBounds(float level_1_rank_1, float level_1_rank_5, float level_100_rank_1, float level_100_rank_5) {
            Value_Level_1_Rank_1 = level_1_rank_1;
            Value_Level_1_Rank_5 = level_1_rank_5;
            Value_Level_100_Rank_1 = level_100_rank_1;
            Value_Level_100_Rank_5 = level_100_rank_5;
            IsStatic = false;
        }

        public float[] interpolateRanks(int level) {
            float[] ret = new float[Skill.RankCount];
            // Static bounds give every rank the same value.
            if (IsStatic) {
                for (int rank = 0; rank < ret.Length; rank++) {
                    ret[rank] = Value_Level_1_Rank_1;
                }
                return ret;
            }

            
            // The level is scaled by level/100 without clamping, so level 0 gives the level-1
            // corners exactly and levels above 100 extrapolate past the level-100 corners.
            float slope = Value_Level_100_Rank_1 - Value_Level_1_Rank_1;
            float rank1 = Value_Level_1_Rank_1 + (level / 100.0f) * slope;

            float slope2 = Value_Level_100_Rank_5 - Value_Level_1_Rank_5;
            float rank5 = Value_Level_1_Rank_5 + (level / 100.0f) * slope2;

            // Ranks are spread linearly from rank1 to rank5 in quarter steps; with corners 10, 20,
            // 110, 220 at level 50, rank1 is 60, rank5 is 120, and ranks 1 to 5 get 60, 75, 90,
            // 105, 120.
            for (int rank = 1; rank <= ret.Length; rank++) {
                ret[rank - 1] = rank1 + ((rank - 1) / 4.0f) * (rank5 - rank1);
            }

            return ret;
        }
    }
}
