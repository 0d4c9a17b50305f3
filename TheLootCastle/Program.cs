/*
 * Creates the game, runs it until it exits, then disposes it.
 */
namespace TheLootCastle
{
    public static class Program
    {
        static void Main()
        {
            using (var game = new Game1())
                game.Run();
        }
    }
}
