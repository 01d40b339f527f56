using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Infragistics.Controls.Barcodes
{
    /// <summary>
    /// The symbol types of GS1 DataBar (ISO/IEC 24724).
    /// </summary>
    public enum GS1CodeType
    {
        /// <summary>GS1 DataBar Omnidirectional: a GTIN in one row, 33 modules high.</summary>
        Omnidirectional,

        /// <summary>GS1 DataBar Truncated: the Omnidirectional symbol, 13 modules high.</summary>
        Truncated,

        /// <summary>GS1 DataBar Stacked: the two halves of the symbol in two low rows.</summary>
        Stacked,

        /// <summary>GS1 DataBar Stacked Omnidirectional: the two halves of the symbol in two full rows.</summary>
        StackedOmnidirectional,

        /// <summary>GS1 DataBar Limited: a GTIN with indicator digit 0 or 1 in a short row.</summary>
        Limited,

        /// <summary>GS1 DataBar Expanded: application identifiers and their data.</summary>
        Expanded
    }

    /// <summary>
    /// The patterns and the width algorithm shared by the GS1 DataBar symbols.
    /// </summary>
    internal static class Gs1DataBarAlgorithm
    {
        /// <summary>
        /// The guard at both ends of a row: a space and a bar of one module.
        /// </summary>
        internal static readonly byte[] FinderPattern = { 1, 1 };

        internal static bool AreAllAscii(string data)
        {
            return data.All(c => c < 128);
        }

        /// <summary>
        /// The number of ways to choose r of n.
        /// </summary>
        private static int Combinations(int n, int r)
        {
            // Multiplying before dividing keeps each step exact. For example, C(5,2) goes 1*4/1 =
            // 4, then 4*5/2 = 10. r <= 0 gives 1.
            long result = 1;
            for (int i = 1; i <= r; i++)
            {
                result = result * (n - r + i) / i;
            }

            return (int)result;
        }

        /// <summary>
        /// The widths of the elements of one parity of a character: the value-th of the ways to write the modules
        /// as that many elements no wider than maxWidth, less (noNarrow) the ways without an element of one module
        /// (ISO/IEC 24724 Annex B).
        /// </summary>
        internal static int[] GetWidths(int value, int modules, int elements, int maxWidth, bool noNarrow)
        {
            int[] widths = new int[elements];
            bool narrow = false;
            // Only the first elements - 1 widths are chosen; the last one takes the modules that
            // are left.
            for (int e = 0; e < elements - 1; e++)
            {
                int rest = elements - e - 1;
                // Widths are tried from 1 up. count is the number of ways to finish with this
                // width, and value skips past them until it falls inside.
                int width = 1;
                while (true)
                {
                    int left = modules - width;
                    int count = Combinations(left - 1, rest - 1);
                    // Once an earlier element, or this one, is one module wide, every completion
                    // has a narrow element, so nothing is subtracted.
                    if (noNarrow && !narrow && width > 1 && left - rest >= rest)
                    {
                        count -= Combinations(left - rest - 1, rest - 1);
                    }

                    if (rest > 1)
                    {
                        int tooWide = 0;
                        for (int widest = left - rest + 1; widest > maxWidth; widest--)
                        {
                            tooWide += Combinations(left - widest - 1, rest - 2);
                        }

                        // Each completion with a too-wide element counts once for each of the rest
                        // positions that the element could take.
                        count -= tooWide * rest;
                    }
                    else if (left > maxWidth)
                    {
                        // With one element left, its width is fixed, and it is not allowed to
                        // exceed maxWidth.
                        count--;
                    }

                    if (value < count)
                        break;
                    value -= count;
                    width++;
                }

                widths[e] = width;
                modules -= width;
                narrow |= width == 1;
            }

            widths[elements - 1] = modules;
            return widths;
        }

        /// <summary>
        /// The element widths of a character: its group is the last row of groups (first value, total of the
        /// subsets, odd modules, widest odd element) that its value reaches.
        /// </summary>
        internal static int[] EncodeCharacter(long value, int[][] groups, int modules, bool oddFirst, bool oddNoNarrow)
        {
            // Rows must be in ascending order of first value, and the first row starts at 0. A
            // negative value throws.
            int[] group = groups.Last(g => g[0] <= value);
            int subset = (int)(value - group[0]);
            int elements = modules == 26 ? 7 : 4; // 14 elements a character of Limited, 8 the others
            // With oddFirst set, the odd widths take the quotient and the even widths the
            // remainder, so group[1] counts the subsets of the side that takes the remainder.
            int[] odd = GetWidths(oddFirst ? subset / group[1] : subset % group[1], group[2], elements, group[3], oddNoNarrow);
            // The widest even element is 9 minus the widest odd one, and the narrow rule is
            // reversed for the even side.
            int[] even = GetWidths(oddFirst ? subset % group[1] : subset / group[1], modules - group[2], elements, 9 - group[3], !oddNoNarrow);
            int[] widths = new int[2 * elements];
            for (int i = 0; i < elements; i++)
            {
                // The odd widths go at even indexes, so the character starts with an odd element.
                widths[2 * i] = odd[i];
                widths[2 * i + 1] = even[i];
            }

            return widths;
        }

        /// <summary>
        /// The sum of the widths weighted by 3 to the power of their position (from the first), modulo the given number.
        /// </summary>
        internal static int WeightedSum(int[] widths, int first, int modulo)
        {
            // The weight starts at 3^first mod modulo. For example, first 8 with modulo 79 gives
            // 6561 % 79 = 4.
            int weight = 1, sum = 0;
            for (int i = 0; i < first; i++)
            {
                weight = weight * 3 % modulo;
            }

            foreach (int width in widths)
            {
                // Reducing at every step keeps sum and weight below modulo, so the result cannot
                // overflow.
                sum = (sum + width * weight) % modulo;
                weight = weight * 3 % modulo;
            }

            return sum;
        }

        /// <summary>
        /// The widths of a finder written as its three first widths (the last two are 1), reversed or not.
        /// </summary>
        internal static int[] Finder(string finders, int index, bool reversed)
        {
            // Each finder takes four characters in the string: three digits and a space.
            int[] widths = { finders[index * 4] - '0', finders[index * 4 + 1] - '0', finders[index * 4 + 2] - '0', 1, 1 };
            return reversed ? widths.Reverse().ToArray() : widths;
        }
    }

    /// <summary>
    /// Encodes data as the element widths of the GS1 DataBar symbols (ISO/IEC 24724).
    /// </summary>
    internal class Gs1DataBarEncoder
    {
        // FNC1, which ends a field of variable length in the element string of Expanded.
        private const char Fnc1 = '\u001d';

        // Groups of characters, a row each: first value, total of the subsets (of the even elements for the outside
        // characters of Omnidirectional and for Limited and Expanded, of the odd ones for the inside characters),
        // modules of the odd elements, widest odd element.
        private static readonly int[][] Outside =
        {
            new[] { 0, 1, 12, 8 }, new[] { 161, 10, 10, 6 }, new[] { 961, 34, 8, 4 }, new[] { 2015, 70, 6, 3 }, new[] { 2715, 126, 4, 1 },
        };

        /// <summary>
        /// The last row ends at 1516 + 81 = 1597, the number of inside values and the divisor in
        /// EncodeRss14.
        /// </summary>
        private static readonly int[][] Inside =
        {
            new[] { 0, 4, 5, 2 }, new[] { 336, 20, 7, 4 }, new[] { 1036, 48, 9, 6 }, new[] { 1516, 81, 11, 8 },
        };

        /// <summary>
        /// The last row ends at 1996939 + 16632 = 2013571, the number of values of a character and
        /// the divisor in EncodeRssLimited.
        /// </summary>
        private static readonly int[][] Limited =
        {
            new[] { 0, 28, 17, 6 }, new[] { 183064, 728, 13, 5 }, new[] { 820064, 6454, 9, 3 }, new[] { 1000776, 203, 15, 5 },
            new[] { 1491021, 2408, 11, 4 }, new[] { 1979845, 1, 19, 8 }, new[] { 1996939, 16632, 7, 1 },
        };

        /// <summary>
        /// The values reach 3988 + 204 = 4192, which covers any 12-bit value, and covers 211 * 18 +
        /// 210 for the check character.
        /// </summary>
        private static readonly int[][] Expanded =
        {
            new[] { 0, 4, 12, 7 }, new[] { 348, 20, 10, 5 }, new[] { 1388, 52, 8, 4 }, new[] { 2948, 104, 6, 3 }, new[] { 3988, 204, 4, 1 },
        };

        // The finders, by their three first widths: the nine of Omnidirectional, A to F of Expanded.
        private const string Rss14Finders = "382 355 337 319 274 256 238 157 139 ";
        private const string ExpandedFinders = "184 364 346 328 265 229 ";

        // The finders of Expanded by the number of pairs of characters (2 to 11).
        private static readonly string[] FinderSequences =
        {
            "AA", "ABB", "ACBD", "AEBDC", "AEBDDF", "AEBDEFF", "AABBCCDD", "AABBCCDEE", "AABBCCDEFF", "AABBCDDEEFF",
        };

        // The 89 check characters of Limited: their 12 first widths (the last two are 1).
        private const string LimitedChecks =
            "111111111133 111111111232 111111111331 111111121132 111111121231 111111131131 111112111132 111112111231 " +
            "111112121131 111113111131 111211111132 111211111231 111211121131 111212111131 111311111131 121111111132 " +
            "121111111231 121111121131 121112111131 121211111131 131111111131 111111112123 111111112222 111111112321 " +
            "111111122122 111111122221 111111132121 111112112122 111112112221 111112122121 111113112121 111211112122 " +
            "111211112221 111211122121 111212112121 111311112121 121111112122 121111112221 121111122121 121112112121 " +
            "121211112121 131111112121 111111113113 111111113212 111111123112 111211113112 121111113112 111111211123 " +
            "111111211222 111111211321 111111221122 111211211122 111211211221 111211221121 111212211121 111311211121 " +
            "121111211122 121111211221 121211211121 111121111123 111121111222 111121111321 111121121122 111121121221 " +
            "111122111122 121121111122 121121111221 121121121121 121122111121 121221111121 131121111121 112111111123 " +
            "112111111222 112111111321 112111121122 112111121221 112111131121 112112111122 112112111221 112211111122 " +
            "211111111222 211111111321 211111121122 211111121221 211111131121 211112111221 211112121121 211211111221 " +
            "211111112212 ";

        /// <summary>
        /// The order sets the codes: the index of a character is added to 58.
        /// </summary>
        private const string AlphanumericPunctuation = "*,-./";
        /// <summary>
        /// The order sets the codes: the index of a character is added to 232.
        /// </summary>
        private const string IsoPunctuation = "!\"%&'()*+,-./:;<=>?_ ";

        private readonly SR sr;

        internal Gs1DataBarEncoder(SR sr)
        {
            this.sr = sr;
        }

        /// <summary>
        /// The number of symbol characters of the last Expanded symbol, the check character included.
        /// </summary>
        internal int Segments { get; private set; }

        /// <summary>
        /// The number of rows of the last Expanded symbol in its stacked form, two pairs of characters a row.
        /// </summary>
        internal int ExpandedStackedRows { get; private set; }

        /// <summary>
        /// The 42 element widths between the guards of GS1 DataBar Omnidirectional for a GTIN of 11 to 13 digits
        /// without its check digit: left outside character, left finder, left inside character, right inside character,
        /// right finder, right outside character.
        /// </summary>
        internal byte[] EncodeRss14(string data)
        {
            // 4537077 is 2841 outside values times 1597 inside values, so each half is one outside
            // and one inside character.
            long value = long.Parse(data, CultureInfo.InvariantCulture);
            long left = value / 4537077, right = value % 4537077;
            int[][] chars =
            {
                Gs1DataBarAlgorithm.EncodeCharacter(left / 1597, Outside, 16, true, false),
                Gs1DataBarAlgorithm.EncodeCharacter(left % 1597, Inside, 15, false, true),
                Gs1DataBarAlgorithm.EncodeCharacter(right / 1597, Outside, 16, true, false),
                Gs1DataBarAlgorithm.EncodeCharacter(right % 1597, Inside, 15, false, true),
            };
            int checksum = 0;
            for (int i = 0; i < 4; i++)
            {
                // The weights run on through the four characters of 8 elements each, starting at
                // position 8 * i.
                checksum += Gs1DataBarAlgorithm.WeightedSum(chars[i], 8 * i, 79);
            }

            // The 79 pairs of finders leave out the pairs 0-8 and 8-0.
            checksum %= 79;
            // Values from 8 are shifted past pair 0-8 first, and then values from 72 are shifted
            // past pair 8-0. For example, 8 becomes 9, which gives finders 1 and 0; 71 becomes 73.
            checksum += checksum >= 8 ? 1 : 0;
            checksum += checksum >= 72 ? 1 : 0;
            // The left inside and the right outside characters are drawn in reverse, and so is the
            // right finder.
            return Join(chars[0], Gs1DataBarAlgorithm.Finder(Rss14Finders, checksum / 9, false), chars[1].Reverse(),
                chars[3], Gs1DataBarAlgorithm.Finder(Rss14Finders, checksum % 9, true), chars[2].Reverse());
        }

        /// <summary>
        /// The 42 element widths between the guards of GS1 DataBar Limited for a GTIN of 11 to 13 digits without its
        /// check digit (indicator digit 0 or 1): left character, check character, right character.
        /// </summary>
        internal byte[] EncodeRssLimited(string data)
        {
            long value = long.Parse(data, CultureInfo.InvariantCulture);
            int[] left = Gs1DataBarAlgorithm.EncodeCharacter(value / 2013571, Limited, 26, true, false);
            int[] right = Gs1DataBarAlgorithm.EncodeCharacter(value % 2013571, Limited, 26, true, false);
            // The right character is weighted from position 14, after the 14 widths of the left
            // one.
            int checksum = (Gs1DataBarAlgorithm.WeightedSum(left, 0, 89) + Gs1DataBarAlgorithm.WeightedSum(right, 14, 89)) % 89;
            // The 12 listed widths and two 1s make 14, the width count of a Limited character.
            return Join(left, LimitedChecks.Substring(13 * checksum, 12).Select(c => c - '0').Concat(new[] { 1, 1 }), right);
        }

        /// <summary>
        /// The pairs of characters of GS1 DataBar Expanded for AI data written in parentheses (or an element string of
        /// digits): each 21 widths, a character, its finder and the next character (reversed), the last one maybe only 13.
        /// </summary>
        internal byte[][] EncodeRssExtended(string data)
        {
            string s = this.GetElementString(data);
            // The first bit, 0, marks a symbol without a composite component.
            var bits = new StringBuilder("0");
            // read stays at the full length when a method takes the whole string. lengthField
            // stays -1 when a method has no length bits.
            int read = s.Length, lengthField = -1;
            // The AI after a GTIN of indicator 9, its weight, and the month of a date AI after both.
            string ai = s.Length >= 20 && s.StartsWith("019", StringComparison.Ordinal) ? s.Substring(16, 4) : string.Empty;
            int weight = ai.Length > 0 && s.Length >= 26 && IsNumeric(s.Substring(20, 6)) ? ToInt(s, 20, 6) : -1;
            // A length of 34 means a date AI and six digits follow the weight: year at 28, month
            // at 30, day at 32.
            int month = s.Length == 34 && IsNumeric(s.Substring(26)) && "11 13 15 17".Contains(s.Substring(26, 2)) ? ToInt(s, 30, 2) : 0;
            bool weighed = ai.StartsWith("310", StringComparison.Ordinal) || ai.StartsWith("320", StringComparison.Ordinal);

            // The encodation methods that compress such a GTIN with a weight, a weight and a date, or a price.
            if (s.Length == 26 && (ai == "3103" && weight <= 32767 || ai == "3202" && weight <= 9999 || ai == "3203" && weight <= 22767))
            {
                Append(bits, ai == "3103" ? 4 : 5, 4);
                AppendGtin(bits, s);
                Append(bits, ai == "3203" ? weight + 10000 : weight, 15);
            }
            else if (weighed && weight >= 0 && weight < 100000 && month >= 1 && month <= 12 && ToInt(s, 32, 2) < 32)
            {
                // The 7-bit method is 56, plus twice the index of the date AI digit, plus 1 for a
                // 320x AI. For example, 3103 with date AI 17 gives 62.
                Append(bits, 56 + 2 * "1357".IndexOf(s[27]) + (ai[1] == '2' ? 1 : 0), 7);
                AppendGtin(bits, s);
                // The decimal digit and the weight need at most 999999, which is below 2^20.
                Append(bits, (ai[3] - '0') * 100000 + weight, 20);
                // The largest value, 99*384 + 11*32 + 31 = 38399, fits 16 bits.
                Append(bits, ToInt(s, 28, 2) * 384 + (month - 1) * 32 + ToInt(s, 32, 2), 16);
            }
            else if (ai.StartsWith("39", StringComparison.Ordinal) && (ai[2] == '2' || ai[2] == '3' && s.Length >= 23 && IsNumeric(s.Substring(20, 3))) && ai[3] <= '3')
            {
                Append(bits, ai[2] == '2' ? 12 : 13, 5);
                // These are two placeholder bits for the length field, and lengthField is the
                // index of the first.
                lengthField = bits.Append("00").Length - 2;
                AppendGtin(bits, s);
                Append(bits, ai[3] - '0', 2);
                read = 20;
                if (ai[2] == '3')
                {
                    Append(bits, ToInt(s, 20, 3), 10);
                    read = 23;
                }
            }
            else if (s.Length >= 16 && s.StartsWith("01", StringComparison.Ordinal))
            {
                // The placeholders follow the method bit "1".
                lengthField = bits.Append("100").Length - 2;
                Append(bits, s[2] - '0', 4);
                AppendGtin(bits, s);
                read = 16;
            }
            else
            {
                lengthField = bits.Append("0000").Length - 2;
                read = 0;
            }

            int lastDigit;
            bool numeric = EncodeGeneralField(s.Substring(read), bits, out lastDigit);
            // count is taken before the odd digit so that the free room can be measured.
            int count = CountSymbolCharacters(bits.Length);
            if (lastDigit >= 0)
            {
                // An odd digit at the end: alone in 4 bits if they fill the last character, else with FNC1.
                int free = 12 * (count - 1) - bits.Length;
                bool alone = free >= 4 && free <= 6;
                // The pair value 11 * digit + 10 + 8 treats FNC1 as 10, as in EncodeGeneralField.
                Append(bits, alone ? lastDigit + 1 : 11 * lastDigit + 18, alone ? 4 : 7);
                count = CountSymbolCharacters(bits.Length);
            }

            // 252 bits are 21 data characters, which with the check character make 11 pairs.
            if (bits.Length > 252)
                throw this.Error("AILength");

            // "0000" first leaves numeric mode. The pad is longer than any gap, and Append would
            // throw if it were too short.
            string pad = (numeric ? "0000" : string.Empty) + string.Concat(Enumerable.Repeat("00100", 50));
            bits.Append(pad, 0, 12 * (count - 1) - bits.Length);
            // The first bit holds whether count is odd; the second holds whether count exceeds 14.
            if (lengthField > 0)
            {
                bits[lengthField] = count % 2 == 1 ? '1' : '0';
                bits[lengthField + 1] = count > 14 ? '1' : '0';
            }

            // The sequences start at 2 pairs, so count 4 takes "AA".
            string finders = FinderSequences[(count + 1) / 2 - 2];
            int[][] chars = new int[count][];
            int checksum = 0;
            for (int i = 1; i < count; i++)
            {
                // Data characters start at index 1. Character i takes bits 12 * (i - 1) to 12 * i
                // - 1.
                chars[i] = Gs1DataBarAlgorithm.EncodeCharacter(Convert.ToInt32(bits.ToString(12 * (i - 1), 12), 2), Expanded, 17, true, true);
                // row picks the weight set of a character from its finder and its side of it, and
                // each set starts 8 weights after the one before.
                int row = 4 * (finders[i / 2] - 'A') + 2 * (i / 2 % 2) + i % 2 - 1;
                checksum += Gs1DataBarAlgorithm.WeightedSum(chars[i], 8 * row, 211);
            }

            // The check character also carries count - 4, the number of data characters beyond
            // three.
            chars[0] = Gs1DataBarAlgorithm.EncodeCharacter(211 * (count - 4) + checksum % 211, Expanded, 17, true, true);
            this.Segments = count;
            // The rows hold four characters each; for example, count 5 gives 2 rows.
            this.ExpandedStackedRows = (count + 3) / 4;
            // Entries after the last pair stay null.
            var pairs = new byte[2 * this.ExpandedStackedRows][];
            for (int i = 0; 2 * i < count; i++)
            {
                pairs[i] = new byte[21];
                // Odd pairs reverse the finder. A last pair without a right character leaves its
                // final 8 widths at 0.
                Join(chars[2 * i], Gs1DataBarAlgorithm.Finder(ExpandedFinders, finders[i] - 'A', i % 2 == 1),
                    2 * i + 1 < count ? chars[2 * i + 1].Reverse() : new int[0]).CopyTo(pairs[i], 0);
            }

            return pairs;
        }

        private static byte[] Join(params IEnumerable<int>[] parts)
        {
            return parts.SelectMany(p => p).Select(w => (byte)w).ToArray();
        }

        private static void Append(StringBuilder bits, int value, int count)
        {
            // PadLeft does not cut, so a value wider than count writes more bits.
            bits.Append(Convert.ToString(value, 2).PadLeft(count, '0'));
        }

        // The 12 digits of a GTIN-14 after its indicator digit and before its check digit, three in 10 bits.
        private static void AppendGtin(StringBuilder bits, string s)
        {
            // i takes 3, 6, 9 and 12, which skips "01" and the indicator digit s[2].
            for (int i = 3; i < 15; i += 3)
            {
                Append(bits, ToInt(s, i, 3), 10);
            }
        }

        private static int ToInt(string s, int start, int length)
        {
            return int.Parse(s.Substring(start, length), CultureInfo.InvariantCulture);
        }

        // The number of symbol characters for the bits: the check character and at least three data characters.
        private static int CountSymbolCharacters(int bits)
        {
            // For example, 37 bits give 48 / 12 + 1 = 5.
            return Math.Max(4, (bits + 11) / 12 + 1);
        }

        private static bool IsNumeric(string text)
        {
            return text.All(c => c >= '0' && c <= '9');
        }

        // 0: a digit or FNC1, 1: else in the alphanumeric set, 2: else in the ISO/IEC 646 set, 3: none.
        private static int Kind(char c)
        {
            // FNC1 counts as a digit, because numeric mode writes it as 10.
            if (c >= '0' && c <= '9' || c == Fnc1)
                return 0;
            if (c >= 'A' && c <= 'Z' || AlphanumericPunctuation.IndexOf(c) >= 0)
                return 1;
            return c >= 'a' && c <= 'z' || IsoPunctuation.IndexOf(c) >= 0 ? 2 : 3;
        }

        private static bool AreOfKind(string s, int start, int count, int maxKind)
        {
            // This returns false when fewer than count characters remain.
            return start + count <= s.Length && s.Skip(start).Take(count).All(c => Kind(c) <= maxKind);
        }

        /// <summary>
        /// Writes the general-purpose data field by the rules of the numeric, alphanumeric and ISO/IEC 646 modes, but an
        /// odd digit at its end; returns whether it ends in numeric mode.
        /// </summary>
        private static bool EncodeGeneralField(string s, StringBuilder bits, out int lastDigit)
        {
            int mode = 0;
            lastDigit = -1;
            // i moves only when a character is written. A latch leaves i where it is, so the same
            // character is looked at again in the new mode.
            for (int i = 0; i < s.Length;)
            {
                char c = s[i];
                if (mode == 0)
                {
                    if (AreOfKind(s, i, 2, 0))
                    {
                        // For example, "12" gives 11 + 2 + 8 = 21.
                        Append(bits, 11 * (c == Fnc1 ? 10 : c - '0') + (s[i + 1] == Fnc1 ? 10 : s[i + 1] - '0') + 8, 7);
                        i += 2;
                    }
                    else if (i == s.Length - 1 && Kind(c) == 0)
                    {
                        lastDigit = c - '0';
                        i++;
                    }
                    else
                    {
                        // "0000" latches from numeric mode to alphanumeric mode.
                        Append(bits, 0, 4);
                        mode = 1;
                    }
                }
                else if (c == Fnc1)
                {
                    // FNC1 is written as 01111 and returns to numeric mode.
                    Append(bits, 15, 5);
                    mode = 0;
                    i++;
                }
                else if (mode == 1 && Kind(c) == 2)
                {
                    Append(bits, 4, 5);
                    mode = 2;
                }
                else if (mode == 1 && (AreOfKind(s, i, 6, 0) || s.Length - i >= 4 && s.Length - i <= 5 && AreOfKind(s, i, s.Length - i, 0))
                    || mode == 2 && AreOfKind(s, i, 4, 0) && !s.Skip(i).Take(10).Any(x => Kind(x) == 2))
                {
                    Append(bits, 0, 3);
                    mode = 0;
                }
                else if (mode == 2 && AreOfKind(s, i, 5, 1) && !s.Skip(i).Take(10).Any(x => Kind(x) == 2))
                {
                    Append(bits, 4, 5);
                    mode = 1;
                }
                else
                {
                    if (Kind(c) == 0)
                        Append(bits, c - 43, 5);
                    else if (c >= 'A' && c <= 'Z')
                        Append(bits, mode == 1 ? c - 33 : c - 1, mode == 1 ? 6 : 7);
                    else if (mode == 1)
                        Append(bits, 58 + AlphanumericPunctuation.IndexOf(c), 6);
                    else if (c >= 'a' && c <= 'z')
                        Append(bits, c - 7, 7);
                    else
                        Append(bits, 232 + IsoPunctuation.IndexOf(c), 8);
                    i++;
                }
            }

            // The caller uses this to decide whether the pad starts with "0000".
            return mode == 0;
        }

        /// <summary>
        /// The element string of AI data written in parentheses: each AI and its data, FNC1 after the data of variable
        /// length when more follows. Data of digits only is taken as an element string already.
        /// </summary>
        private string GetElementString(string data)
        {
            // An empty string throws IndexOutOfRangeException here, not ArgumentException.
            if (data[0] != '(')
            {
                if (IsNumeric(data))
                    return data;
                throw this.Error("GS1LimitedFirstChar");
            }

            try
            {
                // The predicate accepts only characters that EncodeGeneralField can write, with
                // FNC1 itself excepted.
                return Gs1Helper.GetElementString(data, Fnc1, c => c != Fnc1 && Kind(c) < 3);
            }
            catch (ArgumentException e)
            {
                // The message of the caught exception is used as a resource name through sr.
                throw this.Error(e.Message);
            }
        }

        private ArgumentException Error(string name)
        {
            return new ArgumentException(this.sr.GetString(name));
        }
    }
}
