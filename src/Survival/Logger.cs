/*
 * Writes lines to output.log, flushing each so it reaches the file immediately.
 */
using System.IO;

namespace Survival
{
    static class Logger
    {
        private static StreamWriter sw = new StreamWriter("output.log");

        public static void LogLine(string info)
        {
            sw.WriteLine(info);
            sw.Flush();
        }
    }
}
