namespace Bias
{
    /// <summary>
    /// The main class.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            // Run returns when the game exits; using then disposes it.
            using (Bias game = new Bias())
            {
                game.Run();
            }
        }
    }
}
