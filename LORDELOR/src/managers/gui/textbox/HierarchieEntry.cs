/*
 * One link in a text-box sequence: box prev leads to box next, and for the option form only when
 * the chosen option equals activeOptionId. Every lookup answers -1 on a miss.
 */
namespace LORDELOR.managers.gui.textbox
{
    public class HierarchieEntry
    {
        private int prev;
        private int next;
        private int activeOptionId;


        public HierarchieEntry(int prev, int next)
        {
            // Without an option id, activeOptionId is -1, so the option lookup only matches this
            // entry when it is asked with option -1.
            init(prev, next, -1);
        }

        public HierarchieEntry(int prev, int next, int activeOptionId)
        {
            init(prev, next, activeOptionId);
        }

        private void init(int prev, int next, int activeOptionId)
        {
            this.prev = prev;
            this.next = next;
            this.activeOptionId = activeOptionId;
        }

        /// <summary>
        /// -1 if n/a
        /// </summary>
        public int getFollower(int boxId)
        {
            int follower = -1;
            // Ignores activeOptionId, so an entry built for one option still matches here for any
            // option.
            if (boxId == prev)
                follower = next;
            return follower;
        }

        public int getFollower(int boxId, int optionId)
        {
            int follower = -1;

            // For an entry (2, 5, 1), getFollower(2, 1) returns 5 while getFollower(2, 0) and
            // getFollower(3, 1) return -1.
            if (boxId == prev && optionId == activeOptionId)
                follower = next;

            return follower;
        }
    }
}
