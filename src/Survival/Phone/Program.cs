/*
 * Creates the game, runs it and disposes of it when Run returns.
 */
namespace Survival
{
    static class Program
    {
        static void Main()
        {
            using (GameMain game = new GameMain())
            {
                game.Run();
            }
        }
    }
}
