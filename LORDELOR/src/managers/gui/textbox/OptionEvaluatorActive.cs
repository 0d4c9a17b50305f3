/*
 * Selects the option whose variant index equals the index given when the evaluator was built.
 */
namespace LORDELOR.managers.gui.textbox
{
    public class OptionEvaluatorActive : OptionEvaluator
    {
        private int activeIndex;

        public OptionEvaluatorActive(int activeIndex)
        {
            this.activeIndex = activeIndex;
        }

        public override void evaluate(int[] variantIndices, int[] variantOptionIds)
        {
            // Cleared first, so a miss leaves -1 and false rather than the result of an earlier
            // call.
            option = -1;
            active = false;

            // First match wins: with indices [0, 3, 5], ids [10, 11, 12] and activeIndex 3, Option
            // becomes 11 and Active true; variantOptionIds must be at least as long as the
            // matching position.
            for (int i = 0; i < variantIndices.Length; i++)
            {
                if (variantIndices[i] == activeIndex)
                {
                    option = variantOptionIds[i];
                    active = true;
                    break;
                }
            }
        }
    }
}
