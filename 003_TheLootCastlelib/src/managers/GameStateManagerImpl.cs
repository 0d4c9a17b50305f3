namespace TheLootCastle.lib.managers
{
    public class GameStateManagerImpl : LORDELOR.managers.GameStateManager
    {
    }
}
