namespace TheLootCastle.lib.managers.map
{
    public class WaveSpawner
    {
    }
}
