using System.Collections.Generic;

namespace Survival.classes
{
    /// <summary>
    /// The words the enemies spell, in a 5x7 pixel font. Cell i of a map lies in the 16x16 tile
    /// i / 256 (one letter a tile, left to right), at column i % 16 and row i / 16 % 16; 1 marks a
    /// pixel. Each font pixel is two columns wide and two rows high.
    /// </summary>
    static class TextMap
    {
        static readonly Dictionary<char, string[]> Font = new Dictionary<char, string[]>
        {
            { 'A', new[] { "01110", "10001", "10001", "11111", "10001", "10001", "10001" } },
            { 'B', new[] { "11110", "10001", "10001", "11110", "10001", "10001", "11110" } },
            { 'C', new[] { "01110", "10001", "10000", "10000", "10000", "10001", "01110" } },
            { 'E', new[] { "11111", "10000", "10000", "11110", "10000", "10000", "11111" } },
            { 'G', new[] { "01110", "10001", "10000", "10111", "10001", "10001", "01111" } },
            { 'H', new[] { "10001", "10001", "10001", "11111", "10001", "10001", "10001" } },
            { 'I', new[] { "01110", "00100", "00100", "00100", "00100", "00100", "01110" } },
            { 'K', new[] { "10001", "10010", "10100", "11000", "10100", "10010", "10001" } },
            { 'L', new[] { "10000", "10000", "10000", "10000", "10000", "10000", "11111" } },
            { 'O', new[] { "01110", "10001", "10001", "10001", "10001", "10001", "01110" } },
            { 'P', new[] { "11110", "10001", "10001", "11110", "10000", "10000", "10000" } },
            { 'R', new[] { "11110", "10001", "10001", "11110", "10100", "10010", "10001" } },
            { 'S', new[] { "01111", "10000", "10000", "01110", "00001", "00001", "11110" } },
            { 'T', new[] { "11111", "00100", "00100", "00100", "00100", "00100", "00100" } },
            { 'U', new[] { "10001", "10001", "10001", "10001", "10001", "10001", "01110" } },
            { 'V', new[] { "10001", "10001", "10001", "10001", "10001", "01010", "00100" } },
            { 'Y', new[] { "10001", "10001", "01010", "00100", "00100", "00100", "00100" } },
        };

        public static byte[] SurvivalMap = Spell("SURVIVAL");
        public static byte[] StartMap = Spell("START");
        public static byte[] HighScoresMap = Spell("HIGH SCORES");
        public static byte[] HelpMap = Spell("HELP");
        public static byte[] RetryMap = Spell("RETRY");
        public static byte[] BackMap = Spell("BACK");

        static byte[] Spell(string word)
        {
            byte[] map = new byte[word.Length * 256];
            for (int tile = 0; tile < word.Length; tile++)
            {
                if (word[tile] == ' ')
                    continue;
                string[] glyph = Font[word[tile]];
                for (int i = 0; i < 256; i++)
                {
                    // Rows 1-14 and columns 6-15 of the tile hold the doubled 5x7 glyph.
                    int row = (i / 16 - 1) / 2, column = (i % 16 - 6) / 2;
                    if (i / 16 >= 1 && row < 7 && i % 16 >= 6 && column < 5 && glyph[row][column] == '1')
                        map[tile * 256 + i] = 1;
                }
            }
            return map;
        }
    }
}
