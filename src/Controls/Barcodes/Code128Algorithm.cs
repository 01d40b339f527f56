using System;
using System.Globalization;
using System.Text;

namespace Infragistics.Controls.Barcodes
{
    /// <summary>
    /// The kinds of Code 128 symbol.
    /// </summary>
    public enum Code128CodeType
    {
        /// <summary>Plain Code 128.</summary>
        Standard,

        /// <summary>GS1-128 (UCC/EAN-128): AIs written in parentheses, FNC1 after the start character.</summary>
        Ucc
    }

    /// <summary>
    /// The Code 128 symbol characters.
    /// </summary>
    internal class Code128Algorithm
    {
        // Bar, space, bar, space, bar, space widths of the symbol values 0 to 105, ten a row.
        private const string Patterns =
            "212222222122222221121223121322131222122213122312132212221213" +
            "221312231212112232122132122231113222123122123221223211221132" +
            "221231213212223112312131311222321122321221312212322112322211" +
            "212123212321232121111323131123131321112313132113132311211313" +
            "231113231311112133112331132131113123113321133121313121211331" +
            "231131213113213311213131311123311321331121312113312311332111" +
            "314111221411431111111224111422121124121421141122141221112214" +
            "112412122114122411142112142211241211221114413111241112134111" +
            "111242121142121241114212124112124211411212421112421211212141" +
            "214121412121111143111341131141114113114311411113411311113141" +
            "114131311141411131211412211214211232";

        /// <summary>
        /// The element widths of each symbol value, indexed by value; 103 to 105 are the start characters A, B and C.
        /// </summary>
        internal static readonly byte[][] Code128Chars = CreateChars();

        /// <summary>The stop character with its final bar.</summary>
        internal static readonly byte[] StopChar = { 2, 3, 3, 1, 1, 1, 2 };

        private static byte[][] CreateChars()
        {
            // Six widths per value, so the table gives 636 / 6 = 106 values, 0 to 105.
            var chars = new byte[Patterns.Length / 6][];
            for (int i = 0; i < chars.Length; i++)
            {
                chars[i] = new byte[6];
                for (int j = 0; j < 6; j++)
                {
                    chars[i][j] = (byte)(Patterns[i * 6 + j] - '0');
                }
            }

            return chars;
        }

        /// <summary>
        /// Returns the mod 103 check character of the symbol values (start character weighted 1, then each value by its position).
        /// </summary>
        internal static char GenerateCheckDigit(string encoded)
        {
            // The start character weighs 1 and the value at position i weighs i. Start 104, then
            // 33 and 34, gives 104 + 33 + 68 = 205, and 205 % 103 = 102. The result is a symbol
            // value, not a printable character.
            int sum = encoded[0];
            for (int i = 1; i < encoded.Length; i++)
            {
                sum += i * encoded[i];
            }

            return (char)(sum % 103);
        }
    }

    internal static class Code128Encoder
    {
        /// <summary>
        /// The character that stands for FNC1 in the data (as in ZXing's writer).
        /// </summary>
        internal const char Fnc1 = '\u00F1';

        /// <summary>
        /// Numbered so that the start value is 103 + set, and 1 - set swaps A and B.
        /// </summary>
        private const int SetA = 0, SetB = 1, SetC = 2;
        private const char Fnc1Value = (char)102, ShiftValue = (char)98, CodeCValue = (char)99;

        /// <summary>
        /// Returns the symbol values of the data as characters, from the start character on (without check and stop
        /// characters), or an empty string when the data cannot be encoded. Runs of four or more digits go through
        /// code set C; characters 128 to 255 through FNC4; FNC1 follows the start character when isUcc is true.
        /// </summary>
        internal static string ConvertCode(string data, bool isUcc)
        {
            // Placed first so that FNC1 directly follows the start character.
            if (isUcc)
                data = Fnc1 + data;

            var values = new StringBuilder();
            int set = -1;
            for (int i = 0; i < data.Length;)
            {
                char c = data[i];
                int run = DigitRun(data, i);
                // A character above 255 has no Code 128 value, so the whole data fails.
                if (c > 255)
                    return string.Empty;

                if (set < 0)
                {
                    int j = i;
                    while (j < data.Length && data[j] == Fnc1)
                        j++;

                    int startRun = DigitRun(data, j);
                    // Looks past any leading FNC1s. Set C is chosen when four or more digits
                    // follow, or when the data ends with exactly two. i is not advanced, so the
                    // same character is read again in the chosen set.
                    set = startRun >= 4 || (startRun == 2 && j + 2 == data.Length) ? SetC : ChooseSetAOrB(data, j);
                    values.Append((char)(103 + set));
                }
                else if (c == Fnc1)
                {
                    // FNC1 is value 102 in every set.
                    values.Append(Fnc1Value);
                    i++;
                }
                else if (set == SetC)
                {
                    if (run >= 2)
                    {
                        values.Append((char)((c - '0') * 10 + data[i + 1] - '0'));
                        i += 2;
                    }
                    else
                    {
                        // With fewer than two digits left, this changes to A (101) or B (100)
                        // without advancing i, so the character is read again in the new set.
                        set = ChooseSetAOrB(data, i);
                        values.Append((char)(set == SetA ? 101 : 100));
                    }
                }
                else if (run >= 4 && run % 2 == 0)
                {
                    set = SetC;
                    values.Append(CodeCValue);
                }
                else
                {
                    // A control character needs set A, a lower case one set B: shift for this one character when
                    // the following data needs the current set again first, otherwise change set.
                    int k = c & 127, target = set;
                    // k folds 128 to 255 onto 0 to 127, so an extended character is judged like
                    // its plain one.
                    if (set == SetA ? k >= 96 : k < 32)
                    {
                        target = 1 - set;
                        // A character above 127 always changes set. Only a plain one may use shift
                        // (98).
                        if (c < 128 && ChooseSetAOrB(data, i + 1) == set)
                        {
                            values.Append(ShiftValue);
                        }
                        else
                        {
                            // In set A, 100 is code B. In set B, 101 is code A.
                            values.Append((char)(set == SetA ? 100 : 101));
                            set = target;
                        }
                    }

                    // FNC4 marks a character above 127: 101 in set A, 100 in set B.
                    if (c > 127)
                        values.Append((char)(set == SetA ? 101 : 100));

                    // In set A a control character k maps to k + 64, and everything else to k -
                    // 32. 'A' (65) gives 33, and NUL in set A gives 64.
                    values.Append((char)(target == SetA && k < 32 ? k + 64 : k - 32));
                    i++;
                }
            }

            return values.ToString();
        }

        private static int DigitRun(string data, int i)
        {
            int j = i;
            while (j < data.Length && data[j] >= '0' && data[j] <= '9')
                j++;

            return j - i;
        }

        // Set A when a control character comes before any lower case character, otherwise set B.
        private static int ChooseSetAOrB(string data, int i)
        {
            // FNC1, digits and characters 32 to 95 fit both sets and are passed over. Data with
            // neither kind gets set B.
            for (; i < data.Length; i++)
            {
                int k = data[i] & 127;
                if (data[i] != Fnc1 && (k < 32 || k >= 96))
                    return k < 32 ? SetA : SetB;
            }

            return SetB;
        }

        /// <summary>
        /// For Standard returns the data unchanged. For Ucc returns the element string of the data, written as
        /// "(AI)value(AI)value...", with FNC1 after each value whose length is not predefined (but the last), or an
        /// empty string when the data is malformed.
        /// </summary>
        internal static string VerifyUccValue(string data, Code128CodeType codeType)
        {
            if (codeType == Code128CodeType.Standard)
                return data;

            try
            {
                // Any character is accepted in a value.
                return Gs1Helper.GetElementString(data, Fnc1, c => true);
            }
            catch (ArgumentException)
            {
                // The fault name is dropped, so callers see only an empty string.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the text under a GS1-128 symbol: the AIs of the data that VerifyUccValue returned, in parentheses.
        /// </summary>
        internal static string GetHumanReadableUccEan(string data)
        {
            var text = new StringBuilder();
            for (int i = 0; i < data.Length;)
            {
                int aiLength = 2;
                string entry;
                // Grows the AI from two characters until the table knows it. This relies on data
                // shaped as VerifyUccValue returns it.
                while ((entry = Gs1Helper.FindAi(data.Substring(i, aiLength))) == null)
                    aiLength++;

                // A value of predefined length ends after it, any other one at FNC1 or at the end.
                int star = entry.IndexOf('*');
                // For "01*n14" the length is read two past '*', giving 14, so the value ends 14
                // characters after the AI.
                int end = star > 0 ? i + aiLength + int.Parse(entry.Substring(star + 2), CultureInfo.InvariantCulture) : data.IndexOf(Fnc1, i);
                end = end < 0 ? data.Length : end;
                text.Append('(').Append(data, i, aiLength).Append(')').Append(data, i + aiLength, end - i - aiLength);
                // A variable value also skips the FNC1 that ends it. "0112345678901234", "10ABC",
                // FNC1, "21X" gives "(01)12345678901234(10)ABC(21)X".
                i = star > 0 ? end : end + 1;
            }

            return text.ToString();
        }

        /// <summary>
        /// Returns the text under a Standard symbol: the data without its FNC1 characters.
        /// </summary>
        internal static string RemoveFnc1(string data)
        {
            return data.Replace(Fnc1.ToString(), string.Empty);
        }
    }
}
