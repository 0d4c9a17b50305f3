/*
 * Pairs a numeric id with an agent and offers an id comparison that can be used as a
 * Comparison<Player> for sorting.
 */
using LORDELOR.agent;

namespace LORDELOR.managers.player
{
    public class Player
    {
        public int Id;

        public Agent PlayerAgent;

        public Player(int id, Agent agent)
        {
            this.Id = id;
            this.PlayerAgent = agent;
        }

        /// <summary>
        /// Null players sort first. For example, ids 3 and 5 give -1, and equal ids give 0.
        /// </summary>
        public static int compareByPlayerId(Player p1, Player p2)
        {
            if (p1==null) {
                return (p2 == null) ? 0 : -1;
            } else if (p2==null) {
                return 1;
            } else if (p1.Id < p2.Id) {
                return -1;
            } else {
                return (p1.Id > p2.Id) ? 1 : 0;
            }
        }
    }
}
