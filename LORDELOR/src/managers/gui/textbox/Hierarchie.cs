/*
 * Finds the box that follows a given text box by asking each HierarchieEntry in list order and
 * returning the first answer that is not negative. Both lookups return -1 when no entry matches,
 * and also when the list is empty.
 */
using System.Collections.Generic;

namespace LORDELOR.managers.gui.textbox
{
    public class Hierarchie
    {
        private List<HierarchieEntry> entries;

        public Hierarchie(List<HierarchieEntry> entries)
        {
            // Keeps the given list itself, so entries later added to or removed from that list
            // change the lookups.
            this.entries = entries;
        }

        public int getFollower(int boxId)
        {
            int follower = -1;

            foreach (HierarchieEntry entry in entries)
            {
                // follower still holds -1 if every entry misses, which is the value returned.
                follower = entry.getFollower(boxId);
                if (follower >= 0)
                    break;
            }

            return follower;
        }

        public int getFollower(int boxId, int optionId)
        {
            int follower = -1;

            foreach (HierarchieEntry entry in entries)
            {
                // Same search, but an entry only matches when both the box id and the option id
                // agree; with duplicate matches the earliest entry wins.
                follower = entry.getFollower(boxId, optionId);
                if (follower >= 0)
                    break;
            }

            return follower;
        }
    }
}
