/*
 * Declares an empty public class with only a parameterless constructor.
 */
using LORDELOR.agent;
using Microsoft.Xna.Framework;
using TheLootCastle.lib.agent.map;

namespace TheLootCastle.lib.managers.map
{
public class SkeletonTargetManager
{
public SkeletonTargetManager() {}
}
}
