namespace TheLootCastle.lib.managers.gui
{
    public class TitleScreenManager
    {
    }
}
