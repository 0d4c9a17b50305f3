namespace TheLootCastle.lib.managers
{
    public class OptionsImpl : LORDELOR.managers.Options
    {
    }
}
