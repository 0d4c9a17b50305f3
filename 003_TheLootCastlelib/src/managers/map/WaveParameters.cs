namespace TheLootCastle.lib.managers.map
{
    public class WaveParameters
    {
    }
}
