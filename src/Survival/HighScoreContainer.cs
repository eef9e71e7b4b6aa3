/*
 * Keeps the high-score table and stores it in a file named "highscore". Each entry is one line
 * with '|' between its fields, and '&' separates the entries. Load reads exactly three entries,
 * and Save writes the first three, so the table must hold at least three scores when it is saved.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Survival
{
    static class HighScoreContainer
    {
        public static List<Score> HighScores;

        public static void Load()
        {
            Logger.LogLine("LOADING HIGHSCORES...");
            
            HighScores = new List<Score>();
            using StreamReader stream = new StreamReader("highscore");

            string hsString = stream.ReadToEnd();

            string[] hsStringRdyArr = hsString.Split(new char[] { '&' });
            // A file with fewer than three entries, or an entry with fewer than six fields, makes
            // this indexing throw.
            for (int i = 0; i < 3; i++)
            {
                string[] tmpStr = hsStringRdyArr[i].Split(new char[]{'|'});
                
                // Reads fields in the same order that Score.GetScoreLineForFile writes them.
                Score tmpScore = new Score(tmpStr[0], Convert.ToSingle(tmpStr[1]), 
                    Convert.ToInt32(tmpStr[2]), Convert.ToInt32(tmpStr[3]), Convert.ToInt32(tmpStr[4]), Convert.ToInt32(tmpStr[5]));

                HighScores.Add(tmpScore);
            }

            Logger.LogLine("LOADING HIGHSCORES DONE.");
        }
        public static void Save()
        {
            StreamWriter stream = new StreamWriter("highscore");
            
            string hsLine = GetHighScoreLineForFile();

            stream.Write(hsLine);
            stream.Dispose();
        }

        // Helpers
        public static string GetHighScoresAsString()
        {
            string str = string.Empty;

            for (int i = 0; i < HighScores.Count; i++)
            {
                // Labels the entries counting down, so the first item gets Count - 1 and the last
                // gets 0.
                str += (HighScores.Count - i - 1).ToString() + "\n" + HighScores[i].GetScoreString() + "\n\n\n";
            }
            
            return str;
        }

        // File format :
        // name|diff|time|level|zskilled|finalscore
        // scores separated by &
        static string GetHighScoreLineForFile()
        {
            return HighScores[0].GetScoreLineForFile() + "&" +
                HighScores[1].GetScoreLineForFile() + "&" +
                HighScores[2].GetScoreLineForFile();
        }
    }
}
