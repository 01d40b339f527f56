using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Infragistics.Controls.Barcodes
{
    /// <summary>
    /// Checks shared by the symbologies.
    /// </summary>
    internal class BarcodeAlgorithm
    {
        /// <summary>
        /// Returns true when every character of the data is one of the valid characters.
        /// </summary>
        internal static bool AreCharsValid(string data, string validChars)
        {
            foreach (char c in data)
            {
                // IndexOf gives -1 for a character missing from validChars. Empty data has no
                // character to refuse, so it returns true.
                if (validChars.IndexOf(c) < 0)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true when the data is made of exactly the given number of digits.
        /// </summary>
        internal static bool ValidateNumericCodeLength(string data, int length)
        {
            // Only the ASCII digits '0' to '9' count, so any other Unicode digit makes this false.
            return data.Length == length && AreCharsValid(data, "0123456789");
        }
    }

    internal static class CultureInfoHelper
    {
        internal static CultureInfo CultureToUse
        {
            // Always the invariant culture, whatever the current culture of the thread.
            get { return CultureInfo.InvariantCulture; }
        }
    }

    /// <summary>
    /// The GS1 check digit, shared by EAN/UPC, Interleaved 2 of 5 and GS1 DataBar, and the GS1 Application
    /// Identifiers, shared by GS1-128 and GS1 DataBar Expanded.
    /// </summary>
    internal static class Gs1Helper
    {
        // The GS1 AIs: the AI or a range of AIs (each digit between those of both ends), '*' when its length is
        // predefined (no FNC1 after it), then its parts: n numeric, x alphanumeric, '.' up to, and the length.
        private static readonly string[] Ais =
        {
            "00*n18", "01*n14", "02*n14", "10x.20", "11-13*n6", "15-17*n6", "20*n2", "21-22x.20", "235x.28", "240-241x.30",
            "242n.6", "243x.20", "250-251x.30", "253n13x.17", "254x.20", "255n13n.12", "30n.8", "37n.8",
            "3100-3165*n6", "3200-3295*n6", "3300-3375*n6", "3400-3495*n6", "3500-3575*n6", "3600-3695*n6",
            "3900-3909n.15", "3910-3919n3n.15", "3920-3929n.15", "3930-3939n3n.15", "3940-3943n4", "3950-3955n6",
            "400-401x.30", "402n17", "403x.30", "410-417*n13", "420x.20", "421n3x.9", "422n3", "423n.15", "424n3", "425n.15",
            "426n3", "427x.3", "4300-4301x.35", "4302-4306x.70", "4307x2", "4308x.30", "4309n20", "4310-4311x.35",
            "4312-4316x.70", "4317x2", "4318x.20", "4319x.30", "4320x.35", "4321-4323n1", "4324-4325n10", "4326n6", "4330-4333n6x.1",
            "7001n13", "7002x.30", "7003n10", "7004n.4", "7005x.12", "7006n6", "7007n6n.6", "7008x.3", "7009x.10", "7010x.2",
            "7011n6n.4", "7020-7022x.20", "7023x.30", "7030-7039n3x.27", "7040n1x3", "710-715x.20", "7230-7239x2x.28",
            "7240x.20", "7241n2", "7242x.25",
            "8001n14", "8002x.20", "8003n14x.16", "8004x.30", "8005n6", "8006n18", "8007x.34", "8008n8n.4", "8009x.50",
            "8010x.30", "8011n.12", "8012x.20", "8013x.25", "8017-8018n18", "8019n.10", "8020x.25", "8026n18", "8030x.90",
            "8110x.70", "8111n4", "8112x.70", "8200x.70", "90x.30", "91-99x.90"
        };

        /// <summary>
        /// Returns the mod-10 check digit of the digits: weight 3 on the rightmost digit, then 1, 3, ...
        /// </summary>
        internal static int GenerateCheckDigit(string digits)
        {
            int sum = 0;
            // The weight goes 3, 1, 3, ... from the right, because 4 - 3 = 1 and 4 - 1 = 3. The
            // length of the digits does not matter.
            for (int i = digits.Length - 1, weight = 3; i >= 0; i--, weight = 4 - weight)
            {
                // Expects only '0' to '9'. Any other character adds its distance from '0' times
                // the weight.
                sum += (digits[i] - '0') * weight;
            }

            // The outer % 10 turns a sum that is a multiple of 10 into check digit 0, not 10. For
            // "12345": 5*3 + 4 + 3*3 + 2 + 1*3 = 33, and (10 - 3) % 10 = 7.
            return (10 - sum % 10) % 10;
        }

        /// <summary>
        /// Returns the element string of AI data written as "(AI)value(AI)value...": the AIs and values without their
        /// parentheses, fnc1 after each value whose length is not predefined when more follows. Throws an
        /// ArgumentException named by the Strings resource of the first fault: InvalidAI, GS1ExMaxNumericNumber,
        /// GS1ExMaxAlphanumNumber (a character that isCharValid refuses), GS1Length (fixed length) or AILength.
        /// </summary>
        internal static string GetElementString(string data, char fnc1, Func<char, bool> isCharValid)
        {
            var result = new StringBuilder();
            for (int i = 0; i < data.Length;)
            {
                int close = data.IndexOf(')', i);
                // An AI must open with '(' at position i and close at a later ')'. Otherwise ai is
                // empty, FindAi never matches it, and the data fails with InvalidAI.
                string ai = close < 0 || data[i] != '(' ? string.Empty : data.Substring(i + 1, close - i - 1);
                string entry = FindAi(ai);
                if (entry == null)
                    throw new ArgumentException("InvalidAI");

                // The value runs up to the next '(' or to the end, so a value cannot hold '('.
                int next = data.IndexOf('(', close);
                next = next < 0 ? data.Length : next;
                string value = data.Substring(close + 1, next - close - 1);
                int min = 0, max = 0;
                // Picks out each part of the entry, such as "n13" and "x.17" from "253n13x.17".
                // The AI digits and '*' are not matched.
                foreach (Match part in Regex.Matches(entry, @"[nx]\.?(\d+)"))
                {
                    int length = int.Parse(part.Groups[1].Value, CultureInfo.InvariantCulture);
                    // max counts the characters taken by the earlier parts. A numeric part checks
                    // its own length of them, and the last part checks all that remain.
                    if (part.Value[0] == 'n' && value.Skip(max).Take(part.NextMatch().Success ? length : value.Length).Any(c => c < '0' || c > '9'))
                        throw new ArgumentException("GS1ExMaxNumericNumber");

                    // A part with an "up to" length adds nothing to the least length.
                    min += part.Value[1] == '.' ? 0 : length;
                    max += length;
                }

                if (!value.All(isCharValid))
                    throw new ArgumentException("GS1ExMaxAlphanumNumber");
                // A value too short for the fixed parts, or too long when every part is fixed, is
                // GS1Length. Other overlong values and empty ones fall to AILength.
                if (value.Length < min || min == max && value.Length > max)
                    throw new ArgumentException("GS1Length");
                if (value.Length == 0 || value.Length > max)
                    throw new ArgumentException("AILength");

                result.Append(ai).Append(value);
                // No FNC1 follows the last value or an AI of predefined length.
                // "(01)12345678901234(10)ABC(21)X" gives "0112345678901234", "10ABC", fnc1, "21X".
                if (next < data.Length && entry.IndexOf('*') < 0)
                    result.Append(fnc1);
                i = next;
            }

            return result.ToString();
        }

        /// <summary>
        /// Returns the entry of the table for the AI (each of its digits between those of both ends of a range), or null.
        /// </summary>
        internal static string FindAi(string ai)
        {
            int n = ai.Length;
            // The entry's AI has exactly n digits when e[n - 1] is a digit and e[n] is not. In a
            // range e[n] is '-', and the upper end starts at n + 1. Digits are compared one by
            // one, so "3100-3165" takes "3105" but not "3158" (8 > 5). Only AIs of 2 to 4
            // characters can match, and the first matching entry wins.
            return Ais.FirstOrDefault(e => n > 1 && n < 5 && char.IsDigit(e[n - 1]) && !char.IsDigit(e[n])
                && Enumerable.Range(0, n).All(k => ai[k] >= e[k] && ai[k] <= e[e[n] == '-' ? n + 1 + k : k]));
        }
    }

    /// <summary>
    /// How the bars share the space of the control.
    /// </summary>
    public enum BarsFillMode
    {
        /// <summary>The bars fill all the space, their widths rounded one by one.</summary>
        FillSpace,

        /// <summary>Every module has the same width in pixels.</summary>
        EnsureEqualSize
    }
}
