namespace TheLootCastle.lib.managers.gui
{
    public class IntroManager
    {
    }
}
