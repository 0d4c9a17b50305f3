/*
 * Base for rules that pick one option from the variants given to evaluate. Subclasses write option
 * and active there; until then Option is -1 and Active false.
 */
namespace LORDELOR.managers.gui.textbox
{
    public abstract class OptionEvaluator
    {
        protected int option;
        public int Option
        {
            get
            {
                return option;
            }
        }

        protected bool active;
        public bool Active
        {
            get
            {
                return active;
            }
        }

        protected OptionEvaluator()
        {
            option = -1;
            active = false;
        }

        /// <summary>
        /// The two arrays pair up by position: variantOptionIds[i] is the option id that goes with
        /// variantIndices[i].
        /// </summary>
        public abstract void evaluate(int[] variantIndices, int[] variantOptionIds);
    }
}
