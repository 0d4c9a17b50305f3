namespace TheLootCastle.lib.managers
{
    public class PlayerManagerImpl : LORDELOR.managers.PlayerManager
    {
    }
}
