/*
 * Stores one finished run with every value already turned into text. The formats for display and
 * for the file both read from these strings.
 */
namespace Survival
{
    class Score
    {
        public string PlayerName;
        public string DiffucultyPlayed;
        public string DurationMin;
        public string FinalLevel;
        public string ZombiesKilled;
        public string FinalScore;

        public Score(string playerName, float diffucultyPlayed, int durationMin, int finalLevel, int zombiesKilled, int finalScore)
        {
            PlayerName = playerName;
            DiffucultyPlayed = diffucultyPlayed.ToString();
            DurationMin = durationMin.ToString();
            FinalLevel = finalLevel.ToString();
            ZombiesKilled = zombiesKilled.ToString();
            FinalScore = finalScore.ToString();
        }

        public string GetScoreString()
        {
            return "Name: " + PlayerName + "\n" +
                   "Diffuculty: " + DiffucultyPlayed + "\n" +
                   "Play Time (minute): " + DurationMin + "\n" +
                   "Final Level: " + FinalLevel + "\n" +
                   "Zombies Killed: " + ZombiesKilled + "\n" +
                   "Score:\t" + FinalScore;
        }
        public string GetScoreLineForFile()
        {
            // Fields are separated by '|' in the order that HighScoreContainer.Load reads them. A
            // name that contains '|' or '&' would not split back the same way.
            return PlayerName + "|" + DiffucultyPlayed + "|" + DurationMin + "|" + FinalLevel + "|" + ZombiesKilled + "|" + FinalScore;
        }
    }
}
