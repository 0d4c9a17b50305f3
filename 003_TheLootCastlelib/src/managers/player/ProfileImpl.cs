namespace TheLootCastle.lib.managers.player
{
    public class ProfileImpl : LORDELOR.managers.player.Profile
    {
    }
}
