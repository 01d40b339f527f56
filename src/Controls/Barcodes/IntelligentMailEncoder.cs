using System.Globalization;
using System.Numerics;
using System.Text;

namespace Infragistics.Controls.Barcodes
{
    /// <summary>
    /// Encodes the Intelligent Mail barcode of USPS-B-3200: a 20-digit tracking code and a routing code
    /// of 0, 5, 9 or 11 digits in 65 four-state bars.
    /// </summary>
    internal class IntelligentMailEncoder
    {
        // For each bar from the left: the character (A to J) and bit (hexadecimal, 0 to C) that give its
        // descender, then those that give its ascender.
        private const string BarMap =
            "H2E3BAA0JCC8F5GBI9D1A1FCC5B8E4JBG3IAD9H6FBB4I5CCJAA2" +
            "H1G7D6E9A3I6G4C7B1J9HAF2E0D8G2A4IBB0J8DCC6H7F1EABCG9" +
            "H3I0F8J7E6CAD4A5I4F7HBB9G0J6A6E8C1D2F9ICEBG1J5H4D3B2" +
            "A7C0B3E1GAD5I7J4CBF6A8HCE2I1FAD0J3A9G5C4H8B7F0E5C3AA" +
            "GCJ2DBB6I8H9F4ABB5C2J1ECI3G6H0D7E7H5ACBBC9J0G8F3DAI2";

        // The 13-bit characters of the codewords: the 1287 with five bits set, then the 78 with two.
        private static readonly int[] Characters = CreateCharacters();

        private static int[] CreateCharacters()
        {
            var characters = new int[1365];
            AddNOf13(characters, 5, 0, 1286);
            AddNOf13(characters, 2, 1287, 1364);
            return characters;
        }

        /// <summary>
        /// Fills the N-of-13 table of the standard: each value and its bit reversal side by side from the
        /// first index, the values that are their own reversal from the last index down.
        /// </summary>
        private static void AddNOf13(int[] table, int n, int lower, int upper)
        {
            for (int value = 0; value < 8192; value++)
            {
                int reverse = 0, count = 0;
                for (int bit = 0; bit < 13; bit++)
                {
                    reverse |= (value >> bit & 1) << (12 - bit);
                    count += value >> bit & 1;
                }

                if (count != n || reverse < value)
                    continue;

                if (reverse == value)
                {
                    table[upper--] = value;
                }
                else
                {
                    table[lower++] = value;
                    table[lower++] = reverse;
                }
            }
        }

        /// <summary>
        /// Returns the 65 bar letters (T tracker, A ascender, D descender, F full) of the tracking and routing codes.
        /// </summary>
        internal string GetBarcodeLetters(string routingCode, string trackingCode)
        {
            // Binary conversion: the routing code with its length folded in, then the tracking digits
            // (the second one is 0 to 4).
            BigInteger value = 0;
            if (routingCode.Length > 0)
            {
                value = BigInteger.Parse(routingCode, CultureInfo.InvariantCulture)
                    + (routingCode.Length == 11 ? 1000100001 : routingCode.Length == 9 ? 100001 : 1);
            }

            for (int i = 0; i < trackingCode.Length; i++)
            {
                value = value * (i == 1 ? 5 : 10) + (trackingCode[i] - '0');
            }

            // CRC-11 frame check sequence of the 102 bits, most significant first.
            int fcs = 0x7FF;
            for (int bit = 101; bit >= 0; bit--)
            {
                bool xor = ((fcs >> 10) ^ (int)(value >> bit & 1)) == 1;
                fcs = ((fcs << 1) ^ (xor ? 0xF35 : 0)) & 0x7FF;
            }

            // Codewords: J in base 636 (doubled for the orientation), B to I in base 1365, A the rest
            // (plus 659 when the top bit of the FCS is set).
            var codewords = new int[10];
            codewords[9] = (int)(value % 636) * 2;
            value /= 636;
            for (int i = 8; i > 0; i--)
            {
                codewords[i] = (int)(value % 1365);
                value /= 1365;
            }

            codewords[0] = (int)value + (fcs >> 10) * 659;

            // Characters, each inverted where its bit of the FCS is set.
            var characters = new int[10];
            for (int i = 0; i < 10; i++)
            {
                characters[i] = (fcs >> i & 1) == 1 ? ~Characters[codewords[i]] & 0x1FFF : Characters[codewords[i]];
            }

            var letters = new StringBuilder(65);
            for (int i = 0; i < BarMap.Length; i += 4)
            {
                int descender = GetBit(characters, i);
                int ascender = GetBit(characters, i + 2);
                letters.Append("TDAF"[ascender * 2 + descender]);
            }

            return letters.ToString();
        }

        private static int GetBit(int[] characters, int index)
        {
            return characters[BarMap[index] - 'A'] >> int.Parse(BarMap[index + 1].ToString(), NumberStyles.HexNumber) & 1;
        }
    }
}
