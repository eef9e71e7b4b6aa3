/*
 * Creates the game, runs its loop, and disposes it when the loop exits.
 */
namespace Survival
{
    static class Program
    {
        static void Main(string[] args)
        {
            using (GameSurvival game = new GameSurvival())
            {
                game.Run();
            }
        }
    }
}
