using System.Collections.Generic;

namespace Infragistics.Controls.Barcodes
{
    /// <summary>
    /// The characters and the checksum of the Royal Mail 4-state customer code (RM4SCC).
    /// </summary>
    internal class RoyalMailAlgorithm
    {
        private const string Characters = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        // The six ways to extend two of the four bars (leftmost bar the highest bit): a character's row
        // in the 6 x 6 table gives its ascenders, its column its descenders.
        private static readonly int[] TwoOfFour = { 3, 5, 6, 9, 10, 12 };

        /// <summary>
        /// The heights of the bars of each character (1 tracker, 2 ascender, 3 descender, 4 full),
        /// '(' the start and ')' the stop character.
        /// </summary>
        internal static readonly Dictionary<char, byte[]> RoyalMailChars = CreateChars();

        private static Dictionary<char, byte[]> CreateChars()
        {
            var chars = new Dictionary<char, byte[]> { { '(', new byte[] { 2 } }, { ')', new byte[] { 4 } } };
            for (int i = 0; i < Characters.Length; i++)
            {
                var bars = new byte[4];
                for (int j = 0; j < 4; j++)
                {
                    int bit = 8 >> j;
                    // Example: 'B' is index 11, at row 1 and column 5. Ascenders come from 5 (bars
                    // 2 and 4) and descenders from 12 (bars 1 and 2), giving heights 3, 4, 1, 2.
                    bars[j] = (byte)(1 + ((TwoOfFour[i / 6] & bit) != 0 ? 1 : 0) + ((TwoOfFour[i % 6] & bit) != 0 ? 2 : 0));
                }

                chars[Characters[i]] = bars;
            }

            return chars;
        }

        /// <summary>
        /// Returns the checksum character: the row values (1 to 6) and the column values of the characters
        /// are summed apart, modulo 6 (0 standing for 6), and name the row and column of the checksum.
        /// </summary>
        internal static char GenerateCheckSum(string data)
        {
            int rows = 0, columns = 0;
            foreach (char c in data)
            {
                // data must hold only characters of Characters; lower-case letters are not found.
                int index = Characters.IndexOf(c);
                rows += index / 6 + 1;
                columns += index % 6 + 1;
            }

            // Adding 5 before the modulo maps a sum divisible by 6 to the sixth row or column: a
            // row sum of 12 gives index 5.
            return Characters[(rows + 5) % 6 * 6 + (columns + 5) % 6];
        }
    }
}
