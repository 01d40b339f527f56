using System.Collections.Generic;

namespace Infragistics.Controls.Barcodes
{
    /// <summary>
    /// The EAN/UPC symbol types.
    /// </summary>
    public enum EanUpcCodeType
    {
        /// <summary>EAN-13: 12 digits and a check digit.</summary>
        Ean13,

        /// <summary>EAN-8: 7 digits and a check digit.</summary>
        Ean8,

        /// <summary>UPC-A: 11 digits and a check digit.</summary>
        UpcA,

        /// <summary>UPC-E: the zero-suppressed form of a UPC-A of number system 0 or 1.</summary>
        UpcE
    }

    /// <summary>
    /// The EAN/UPC guard patterns and parity tables.
    /// </summary>
    internal class EanUpcAlgorithm
    {
        /// <summary>The normal guard: bar, space, bar.</summary>
        internal static readonly byte[] FinderPattern = { 1, 1, 1 };

        /// <summary>The centre guard: space, bar, space, bar, space.</summary>
        internal static readonly byte[] MiddlePattern = { 1, 1, 1, 1, 1 };

        /// <summary>The special guard that ends UPC-E: space, bar, space, bar, space, bar.</summary>
        internal static readonly byte[] UpcEStopPattern = { 1, 1, 1, 1, 1, 1 };

        // The code sets of EAN-13's six left digits (L or G) for each leading digit 0 to 9.
        private static readonly string[] Ean13Sets =
        {
            "LLLLLL", "LLGLGG", "LLGGLG", "LLGGGL", "LGLLGG",
            "LGGLLG", "LGGGLL", "LGLGLG", "LGLGGL", "LGGLGL"
        };

        /// <summary>
        /// The parities of EAN-13's six left digits by the leading digit: 0 where the L code is drawn, 1 where the G code is.
        /// </summary>
        internal static readonly Dictionary<char, byte[]> Parity13 = CreateParities(false);

        /// <summary>
        /// The parities of UPC-E's six digits by the check digit, for number system 0: 0 where the L (odd) code is drawn,
        /// 1 where the G (even) code is; number system 1 draws the other code.
        /// </summary>
        internal static readonly Dictionary<char, byte[]> ParityE = CreateParities(true);

        // UPC-E of number system 0 uses the complement of the EAN-13 sets, but of "LLLGGG" for check digit 0.
        private static Dictionary<char, byte[]> CreateParities(bool complement)
        {
            var parities = new Dictionary<char, byte[]>();
            for (int digit = 0; digit < 10; digit++)
            {
                // The complement of "LLLLLL" would give all G codes, so check digit 0 takes
                // "LLLGGG" instead; complemented, this draws the G code first three times.
                string set = complement && digit == 0 ? "LLLGGG" : Ean13Sets[digit];
                byte[] parity = new byte[6];
                for (int i = 0; i < 6; i++)
                {
                    // Comparing with complement flips the test, so that L maps to 1 when
                    // complement is set.
                    parity[i] = (byte)((set[i] == 'G') != complement ? 1 : 0);
                }

                parities[(char)('0' + digit)] = parity;
            }

            return parities;
        }

        /// <summary>
        /// Returns the 11 UPC-A digits (without check digit) that a 7-digit UPC-E (number system and six digits) stands for.
        /// </summary>
        internal static string ConvertUpcEToUpcA(string upcE)
        {
            // upcE needs at least 7 characters, and any character after the seventh is ignored.
            // For example, "0123453" gives "0" + "123" + "00000" + "45" = "01230000045".
            string ns = upcE.Substring(0, 1);
            string x = upcE.Substring(1, 6);
            // The last of the six digits decides where the zeros go, which is the inverse of the
            // rules in EncodeGtin12ToUpcECode.
            switch (x[5])
            {
                case '0':
                case '1':
                case '2':
                    return ns + x.Substring(0, 2) + x[5] + "0000" + x.Substring(2, 3);
                case '3':
                    return ns + x.Substring(0, 3) + "00000" + x.Substring(3, 2);
                case '4':
                    return ns + x.Substring(0, 4) + "00000" + x[4];
                default:
                    return ns + x.Substring(0, 5) + "0000" + x[5];
            }
        }
    }

    internal static class EanUpcEncoder
    {
        // The L code of each digit as its four widths: space, bar, space, bar.
        private static readonly byte[][] LCodes =
        {
            new byte[] { 3, 2, 1, 1 }, new byte[] { 2, 2, 2, 1 }, new byte[] { 2, 1, 2, 2 }, new byte[] { 1, 4, 1, 1 },
            new byte[] { 1, 1, 3, 2 }, new byte[] { 1, 2, 3, 1 }, new byte[] { 1, 1, 1, 4 }, new byte[] { 1, 3, 1, 2 },
            new byte[] { 1, 2, 1, 3 }, new byte[] { 3, 1, 1, 2 }
        };

        /// <summary>
        /// Returns the four widths of the digit's L code; drawn from a bar they give its R code, reversed its G code.
        /// </summary>
        internal static byte[] GetUpcBars(char digit)
        {
            // Only '0' to '9' are accepted; any other character indexes outside LCodes.
            return LCodes[digit - '0'];
        }

        /// <summary>
        /// Returns the 8-digit UPC-E of a 12-digit UPC-A (check digit included) by zero suppression,
        /// or an empty string when the UPC-A cannot be suppressed.
        /// </summary>
        internal static string EncodeGtin12ToUpcECode(string upcA)
        {
            // upcA needs at least 12 digits: ns, five manufacturer digits, five product digits and
            // the check digit.
            string ns = upcA.Substring(0, 1);
            string m = upcA.Substring(1, 5);
            string p = upcA.Substring(6, 5);
            string check = upcA.Substring(11, 1);
            string body;
            if (ns != "0" && ns != "1")
                return string.Empty;
            // The order matters, because a later rule must not take a number that an earlier one
            // suppresses. For example, "012000003455" gives body "123450" and so "01234505".
            if (m[2] <= '2' && m.EndsWith("00") && p.StartsWith("00"))
                body = m.Substring(0, 2) + p.Substring(2, 3) + m[2];
            else if (m.EndsWith("00") && p.StartsWith("000"))
                body = m.Substring(0, 3) + p.Substring(3, 2) + "3";
            else if (m.EndsWith("0") && p.StartsWith("0000"))
                body = m.Substring(0, 4) + p[4] + "4";
            else if (p.StartsWith("0000") && p[4] >= '5')
                body = m + p[4];
            else
                return string.Empty;

            return ns + body + check;
        }
    }
}
