using System.Collections.Generic;
using System.Text;

namespace Infragistics.Controls.Barcodes
{
    /// <summary>
    /// The Code 39 symbol characters.
    /// </summary>
    internal class Code39Algorithm
    {
        /// <summary>
        /// The order sets the values of the mod 43 check: '0' is 0, 'A' is 10, '-' is 36; '*' is
        /// last, at 43, so that GenerateCheckDigit can leave it out.
        /// </summary>
        internal const string Characters = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%*";

        // Nine elements (bar, space, ..., bar) a character, a set bit where the element is wide; in the order of Characters.
        private static readonly int[] Patterns =
        {
            0x034, 0x121, 0x061, 0x160, 0x031, 0x130, 0x070, 0x025, 0x124, 0x064,
            0x109, 0x049, 0x148, 0x019, 0x118, 0x058, 0x00D, 0x10C, 0x04C, 0x01C,
            0x103, 0x043, 0x142, 0x013, 0x112, 0x052, 0x007, 0x106, 0x046, 0x016,
            0x181, 0x0C1, 0x1C0, 0x091, 0x190, 0x0D0, 0x085, 0x184, 0x0C4, 0x0A8,
            0x0A2, 0x08A, 0x02A, 0x094
        };

        /// <summary>
        /// The element widths (narrow 1, wide 3) of each character, '*' the start and stop character included.
        /// </summary>
        internal static readonly Dictionary<char, byte[]> Code39Chars = CreateChars();

        private static Dictionary<char, byte[]> CreateChars()
        {
            var chars = new Dictionary<char, byte[]>();
            // Patterns must hold one entry for each of the 44 characters, in the same order.
            for (int i = 0; i < Characters.Length; i++)
            {
                byte[] widths = new byte[9];
                for (int j = 0; j < 9; j++)
                {
                    // Bit 8 gives the first bar and bit 0 the last bar. For example, 0x034 gives
                    // the widths 1,1,1,3,3,1,3,1,1.
                    widths[j] = (byte)((Patterns[i] >> (8 - j) & 1) == 1 ? 3 : 1);
                }

                chars[Characters[i]] = widths;
            }

            return chars;
        }
    }

    internal static class Code39Encoder
    {
        /// <summary>
        /// Writes full ASCII data (Code 39 Extended) with the 43 characters of Code 39.
        /// </summary>
        internal static string ConvertCode39ExCode(string data)
        {
            var result = new StringBuilder();
            foreach (char c in data)
            {
                // Each test relies on the ranges before it. For example, c <= ',' is reached only
                // by '!' to ',', which become /A to /L, and '{' to DEL become %P to %T.
                if (c == 0)
                    result.Append("%U");
                else if (c <= 26)
                    result.Append('$').Append((char)('A' + c - 1));
                else if (c <= 31)
                    result.Append('%').Append((char)('A' + c - 27));
                else if (c == ' ' || c == '-' || c == '.' || (c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z'))
                    result.Append(c);
                else if (c <= ',')
                    result.Append('/').Append((char)('A' + c - '!'));
                else if (c == '/')
                    result.Append("/O");
                else if (c == ':')
                    result.Append("/Z");
                else if (c <= '?')
                    result.Append('%').Append((char)('F' + c - ';'));
                else if (c == '@')
                    result.Append("%V");
                else if (c <= '_')
                    result.Append('%').Append((char)('K' + c - '['));
                else if (c == '`')
                    result.Append("%W");
                else if (c <= 'z')
                    result.Append('+').Append((char)(c - 32));
                else
                    result.Append('%').Append((char)('P' + c - '{'));
            }

            return result.ToString();
        }

        /// <summary>
        /// Returns the mod 43 check character of the data, or an empty string when the data has a character that Code 39 lacks.
        /// </summary>
        internal static string GenerateCheckDigit(string data)
        {
            // Empty data gives the sum 0 and so the check character "0".
            int sum = 0;
            foreach (char c in data)
            {
                // IndexOf is ordinal and case-sensitive, so a lower-case letter gives an empty
                // string.
                int value = Code39Algorithm.Characters.IndexOf(c);
                // Index 43 is '*', the start and stop character, which is never data.
                if (value < 0 || value > 42)
                    return string.Empty;
                sum += value;
            }

            // For example, "AB" gives 10 + 11 = 21, which is 'L'.
            return Code39Algorithm.Characters[sum % 43].ToString();
        }
    }
}
