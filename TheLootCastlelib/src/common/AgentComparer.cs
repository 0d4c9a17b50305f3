/*
 * Orders agents by vertical position with smaller Y first, then by Id, so distinct agents at the
 * same height never compare as equal.
 */
using System.Collections.Generic;
using LORDELOR.agent;

namespace TheLootCastle.lib.common
{
    public class AgentComparer : IComparer<Agent>
    {
        public int Compare(Agent a, Agent b)
        {
            if (a == b) return 0;

            if (a.BodilyPart.Position.Y > b.BodilyPart.Position.Y) return 1;
            if (a.BodilyPart.Position.Y < b.BodilyPart.Position.Y) return -1;

            if (a.Id > b.Id) return 1;
            if (a.Id < b.Id) return -1;

            return 0;
        }
    }
}
