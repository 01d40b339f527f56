using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Infragistics.Controls.Barcodes
{
    /// <summary>
    /// The error correction level of a QR Code: the share of the codewords that can be restored.
    /// </summary>
    public enum QRCodeErrorCorrectionLevel
    {
        /// <summary>About 7% of the codewords can be restored.</summary>
        Low,

        /// <summary>About 15% of the codewords can be restored.</summary>
        Medium,

        /// <summary>About 25% of the codewords can be restored.</summary>
        Quartil,

        /// <summary>About 30% of the codewords can be restored.</summary>
        High
    }

    /// <summary>
    /// The version of a QR Code, whose symbol has 17 + 4 x version modules a side; Undefined takes the smallest that holds the data.
    /// </summary>
    public enum SizeVersion
    {
        /// <summary>
        /// Each member's value is its version number, as the encoder casts it to int, so the order
        /// must stay.
        /// </summary>
        Undefined,
        Version1, Version2, Version3, Version4, Version5, Version6, Version7, Version8, Version9, Version10,
        Version11, Version12, Version13, Version14, Version15, Version16, Version17, Version18, Version19, Version20,
        Version21, Version22, Version23, Version24, Version25, Version26, Version27, Version28, Version29, Version30,
        Version31, Version32, Version33, Version34, Version35, Version36, Version37, Version38, Version39, Version40
    }

    /// <summary>
    /// The mode in which a QR Code encodes its data; Undefined takes the one that gives the smallest symbol.
    /// </summary>
    public enum EncodingMode
    {
        /// <summary>
        /// The encoder uses the values 1 to 3 as its mode numbers and compares them: a mode below
        /// what the data needs throws, one above is accepted.
        /// </summary>
        Undefined,

        /// <summary>The digits 0-9, three in 10 bits.</summary>
        Numeric,

        /// <summary>0-9, A-Z, space and $%*+-./:, two in 11 bits.</summary>
        Alphanumeric,

        /// <summary>The bytes of the data in the character set that the ECI number names.</summary>
        Byte
    }

    /// <summary>
    /// Whether a header is written into the symbol.
    /// </summary>
    public enum HeaderDisplayMode
    {
        Hide,
        Show
    }

    /// <summary>
    /// The FNC1 mode of a QR Code.
    /// </summary>
    public enum Fnc1Mode
    {
        None,

        /// <summary>FNC1 in first position: the data follows the GS1 Application Identifiers.</summary>
        Gs1,

        /// <summary>FNC1 in second position: the data follows the industry application that the ApplicationIndicator names.</summary>
        Industry
    }

    /// <summary>
    /// The capacities and block structure of the QR Code versions (ISO/IEC 18004).
    /// </summary>
    internal static class QRCodeAlgorithm
    {
        /// <summary>
        /// The largest Data length of each EncodingMode (Undefined: that of any mode) at each error correction level, in version 40.
        /// </summary>
        internal static readonly int[][] MaxDataLength =
        {
            new[] { 7089, 5596, 3993, 3057 },
            new[] { 7089, 5596, 3993, 3057 },
            new[] { 4296, 3391, 2420, 1852 },
            new[] { 2953, 2331, 1663, 1273 }
        };

        /// <summary>
        /// The check words of each block, a row a level (L, M, Q, H), versions 1 to 40.
        /// </summary>
        internal static readonly byte[][] CheckWordsPerBlock =
        {
            new byte[] { 7, 10, 15, 20, 26, 18, 20, 24, 30, 18, 20, 24, 26, 30, 22, 24, 28, 30, 28, 28, 28, 28, 30, 30, 26, 28, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30 },
            new byte[] { 10, 16, 26, 18, 24, 16, 18, 22, 22, 26, 30, 22, 22, 24, 24, 28, 28, 26, 26, 26, 26, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28 },
            new byte[] { 13, 22, 18, 26, 18, 24, 18, 22, 20, 24, 28, 26, 24, 20, 30, 24, 28, 28, 26, 30, 28, 30, 30, 30, 30, 28, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30 },
            new byte[] { 17, 28, 22, 16, 22, 28, 26, 26, 24, 28, 24, 28, 22, 24, 24, 30, 28, 28, 26, 28, 30, 24, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30 }
        };

        /// <summary>
        /// The number of blocks, a row a level (L, M, Q, H), versions 1 to 40; the last (data words mod blocks) blocks hold one data word more.
        /// </summary>
        internal static readonly byte[][] Blocks =
        {
            new byte[] { 1, 1, 1, 1, 1, 2, 2, 2, 2, 4, 4, 4, 4, 4, 6, 6, 6, 6, 7, 8, 8, 9, 9, 10, 12, 12, 12, 13, 14, 15, 16, 17, 18, 19, 19, 20, 21, 22, 24, 25 },
            new byte[] { 1, 1, 1, 2, 2, 4, 4, 4, 5, 5, 5, 8, 9, 9, 10, 10, 11, 13, 14, 16, 17, 17, 18, 20, 21, 23, 25, 26, 28, 29, 31, 33, 35, 37, 38, 40, 43, 45, 47, 49 },
            new byte[] { 1, 1, 2, 2, 4, 4, 6, 6, 8, 8, 8, 10, 12, 16, 12, 17, 16, 18, 21, 20, 23, 23, 25, 27, 29, 34, 34, 35, 38, 40, 43, 45, 48, 51, 53, 56, 59, 62, 65, 68 },
            new byte[] { 1, 1, 2, 4, 4, 4, 5, 6, 8, 8, 11, 11, 16, 16, 18, 16, 19, 21, 25, 25, 25, 34, 30, 32, 35, 37, 40, 42, 45, 48, 51, 54, 57, 60, 63, 66, 70, 74, 77, 81 }
        };

        /// <summary>
        /// The distance between the alignment pattern centres, versions 2 to 40: they stand at 6 and at version / 7 + 1 steps down from size - 7.
        /// </summary>
        internal static readonly byte[] AlignmentSteps =
        {
            12, 16, 20, 24, 28,
            16, 18, 20, 22, 24, 26, 28,
            20, 22, 24, 24, 26, 28, 28,
            22, 24, 24, 26, 26, 28, 28,
            24, 24, 26, 26, 26, 28, 28,
            24, 26, 26, 26, 28, 28
        };

        /// <summary>
        /// The bits of the character count indicator: a row a mode (Numeric, Alphanumeric, Byte), versions 1-9, 10-26, 27-40.
        /// </summary>
        internal static readonly int[] CountBits = { 10, 12, 14, 9, 11, 13, 8, 16, 16 };

        /// <summary>
        /// The number of data words that a version holds at an error correction level.
        /// </summary>
        internal static int GetDataWords(int version, int level)
        {
            // E.g. version 7: size 45, 2025 - 223 - 58 = 1744 modules, less 140 for three
            // alignment rows and 36 for version information, leaves 1568 modules, which is 196
            // words.
            int size = 17 + 4 * version, align = version / 7 + 2;

            // All modules less the finder patterns with their separators, the format information and the dark module,
            // the timing patterns, the alignment patterns (less where they cross the timing patterns) and the version information.
            int modules = size * size - 223 - 2 * (size - 16);
            // Version 1 has none. Otherwise there are align x align positions less the three on
            // the finder patterns; 10 is added back for the 2 x (align - 2) crossings of 5 modules
            // with the timing patterns.
            if (version > 1)
                modules -= 25 * (align * align - 3) - 10 * (align - 2);
            if (version > 6)
                modules -= 36;

            // Whole words only: remainder bits (e.g. 7 in version 2) carry no data.
            return modules / 8 - CheckWordsPerBlock[level][version - 1] * Blocks[level][version - 1];
        }
    }

    /// <summary>
    /// Lays out the data of a QR Code barcode as a module matrix (ISO/IEC 18004).
    /// </summary>
    internal class QRCodeEncoder
    {
        private const string AlphanumericChars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ $%*+-./:";

        // The character sets of the ECI numbers 0 to 30 ("-": not assigned).
        private static readonly string[] Charsets =
            ("IBM437 ISO-8859-1 IBM437 ISO-8859-1 ISO-8859-2 ISO-8859-3 ISO-8859-4 ISO-8859-5 ISO-8859-6 ISO-8859-7 ISO-8859-8 " +
            "ISO-8859-9 ISO-8859-10 ISO-8859-11 - ISO-8859-13 ISO-8859-14 ISO-8859-15 ISO-8859-16 - Shift_JIS windows-1250 " +
            "windows-1251 windows-1252 windows-1256 UTF-16BE UTF-8 US-ASCII Big5 GB18030 EUC-KR").Split(' ');

        private static readonly Gf256 Field = new Gf256();

        private readonly XamQRCodeBarcode barcode;
        private readonly SR sr;
        private readonly List<bool> bits = new List<bool>();
        private int size;
        private int[][] modules;
        private bool[][] isFunction;

        internal QRCodeEncoder(XamQRCodeBarcode barcode, SR sr)
        {
            this.barcode = barcode;
            this.sr = sr;
        }

        /// <summary>
        /// Returns true for one letter or two digits (00-99).
        /// </summary>
        internal static bool IsApplicationIndicatorValid(string indicator)
        {
            // Or-ing with 0x20 folds A-Z onto a-z, so only ASCII letters of either case pass.
            return indicator != null && (BarcodeAlgorithm.ValidateNumericCodeLength(indicator, 2)
                || indicator.Length == 1 && (indicator[0] | 0x20) >= 'a' && (indicator[0] | 0x20) <= 'z');
        }

        internal static bool IsEciInRange(int eci)
        {
            // Six decimal digits; every such number fits in the 21 bits that the three-byte
            // designator leaves.
            return eci >= 0 && eci <= 999999;
        }

        /// <summary>
        /// Returns the modules of the symbol, [x][y], 1 where dark.
        /// </summary>
        internal int[][] EncodeData()
        {
            XamQRCodeBarcode qr = this.barcode;
            int level = (int)qr.ErrorCorrectionLevel, eci = qr.EciNumber;
            string data = qr.Data;
            this.bits.Clear();

            // The headers: the ECI designator, the FNC1 mode and its application indicator.
            if (qr.EciHeaderDisplayMode == HeaderDisplayMode.Show)
            {
                // Mode indicator 0111 for ECI; 0101 and 1001 below mark FNC1 in first and second
                // position.
                this.Append(7, 4);
                // The designator takes 1, 2 or 3 bytes, marked by the leading bits 0, 10 and 110;
                // e.g. ECI 1000 is written as 0x83E8.
                if (eci < 128)
                    this.Append(eci, 8);
                else if (eci < 16384)
                    this.Append(0x8000 | eci, 16);
                else
                    this.Append(0xC00000 | eci, 24);
            }

            if (qr.Fnc1Mode == Fnc1Mode.Gs1)
            {
                this.Append(5, 4);
            }
            else if (qr.Fnc1Mode == Fnc1Mode.Industry)
            {
                string indicator = qr.ApplicationIndicator;
                this.Append(9, 4);
                // Two digits give their value 0-99; a letter gives its character code plus 100,
                // e.g. 'a' gives 197.
                this.Append(indicator.Length == 2 ? int.Parse(indicator, CultureInfo.InvariantCulture) : indicator[0] + 100, 8);
            }

            // Under FNC1 the alphanumeric mode writes a GS separator as '%' and a '%' as "%%".
            string text = qr.Fnc1Mode != Fnc1Mode.None ? data.Replace("%", "%%").Replace('\u001D', '%') : data;
            int[] values = new int[text.Length];
            int fit = 1;
            for (int i = 0; i < text.Length; i++)
            {
                // For digits the index equals the digit value, for other characters it is the
                // alphanumeric value; -1 means only byte mode holds the character. Empty data
                // stays numeric with no characters.
                values[i] = AlphanumericChars.IndexOf(text[i]);
                fit = Math.Max(fit, values[i] < 0 ? 3 : values[i] < 10 ? 1 : 2);
            }

            int mode = (int)qr.EncodingMode;
            if (mode == 0)
                mode = fit;
            else if (mode < fit)
                throw new ArgumentException(this.sr.GetString("InvalidCharacter"));

            // Byte mode encodes the data as given, not the FNC1-escaped text, and its values are
            // bytes, so the count written later is a byte count.
            if (mode == 3)
                values = this.GetBytes(data, eci);

            // The data: digits three in 10 bits, alphanumeric characters two in 11 bits, bytes one in 8.
            int header = this.bits.Count, chunk = 4 - mode, radix = mode == 1 ? 10 : mode == 2 ? 45 : 256;
            for (int i = 0; i < values.Length; i += chunk)
            {
                int length = Math.Min(chunk, values.Length - i), value = 0;
                for (int j = i; j < i + length; j++)
                {
                    value = value * radix + values[j];
                }

                // Bits per chunk: numeric 3n + 1 (10, 7 or 4), alphanumeric 5n + 1 (11 or 6), byte
                // 8. E.g. "AC" is 10 x 45 + 12 = 462 in 11 bits.
                this.Append(value, length * (9 - 2 * chunk) + 1);
            }

            // The smallest version whose data words hold the bits with the mode indicator and the character count.
            int version = 1;
            // The count's width depends on the version, so the data bits are written first, and
            // the mode indicator and count are inserted before them once the version is known.
            while (version <= 40 && this.bits.Count + 4 + this.GetCountBits(mode, version) > QRCodeAlgorithm.GetDataWords(version, level) * 8)
            {
                version++;
            }

            if (version > 40)
                throw new ArgumentException(this.sr.GetString("MaxLength"));
            if (qr.SizeVersion != SizeVersion.Undefined)
            {
                // A chosen version below the smallest that fits throws; a larger one is used and
                // padded.
                if ((int)qr.SizeVersion < version)
                    throw new ArgumentException(this.sr.GetString("InvalidVersion").Replace("{0}", version.ToString(CultureInfo.InvariantCulture)));
                version = (int)qr.SizeVersion;
            }

            // The data bits are taken out, the mode indicator and count appended after the
            // headers, and the data put back behind them.
            List<bool> dataBits = this.bits.GetRange(header, this.bits.Count - header);
            this.bits.RemoveRange(header, dataBits.Count);
            this.Append(1 << (mode - 1), 4);
            this.Append(values.Length, this.GetCountBits(mode, version));
            this.bits.AddRange(dataBits);

            // Terminator, zeros up to a byte, then the pad codewords.
            int dataWords = QRCodeAlgorithm.GetDataWords(version, level);
            // Up to four terminator bits, fewer when less room remains.
            this.Append(0, Math.Min(4, dataWords * 8 - this.bits.Count));
            // Zero bits up to a byte boundary; the capacity is whole bytes, so this cannot pass
            // it.
            this.Append(0, (8 - this.bits.Count % 8) % 8);
            // XOR with 0xEC ^ 0x11 toggles the pad between 0xEC and 0x11.
            for (int pad = 0xEC; this.bits.Count < dataWords * 8; pad ^= 0xEC ^ 0x11)
            {
                this.Append(pad, 8);
            }

            int[] codewords = new int[dataWords];
            for (int i = 0; i < this.bits.Count; i++)
            {
                codewords[i / 8] |= (this.bits[i] ? 1 : 0) << (7 - i % 8);
            }

            this.Place(this.Interleave(codewords, version, level), version, level);
            return this.modules;
        }

        private int GetCountBits(int mode, int version)
        {
            return QRCodeAlgorithm.CountBits[(mode - 1) * 3 + (version < 10 ? 0 : version < 27 ? 1 : 2)];
        }

        private void Append(int value, int length)
        {
            for (int i = length - 1; i >= 0; i--)
            {
                this.bits.Add((value >> i & 1) == 1);
            }
        }

        /// <summary>
        /// Returns the bytes of the data in the character set of the ECI number.
        /// </summary>
        private int[] GetBytes(string data, int eci)
        {
            Encoding encoding;
            try
            {
                // ECI numbers past the table and unassigned ones both map to "-", which
                // GetEncoding rejects with an ArgumentException.
                encoding = Encoding.GetEncoding(eci < Charsets.Length ? Charsets[eci] : "-", EncoderFallback.ExceptionFallback, DecoderFallback.ReplacementFallback);
            }
            catch (ArgumentException)
            {
                throw new ArgumentException(this.sr.GetString("NotSupportedEncoding"));
            }

            try
            {
                return Array.ConvertAll(encoding.GetBytes(data), b => (int)b);
            }
            catch (EncoderFallbackException)
            {
                throw new ArgumentException(this.sr.GetString("UnencodableCharacter"));
            }
        }

        /// <summary>
        /// Splits the data words into blocks, adds the Reed-Solomon check words of each block, and interleaves them.
        /// </summary>
        private List<int> Interleave(int[] codewords, int version, int level)
        {
            int blocks = QRCodeAlgorithm.Blocks[level][version - 1], checkCount = QRCodeAlgorithm.CheckWordsPerBlock[level][version - 1];
            // E.g. version 5 at level Q: 62 data words in 4 blocks give blocks of 15, 15, 16 and
            // 16.
            int shortLength = codewords.Length / blocks, longBlocks = codewords.Length % blocks;
            int[][] data = new int[blocks][], checks = new int[blocks][];
            for (int i = 0, offset = 0; i < blocks; offset += data[i].Length, i++)
            {
                data[i] = new int[shortLength + (i >= blocks - longBlocks ? 1 : 0)];
                Array.Copy(codewords, offset, data[i], 0, data[i].Length);
                checks[i] = Field.GetCheckWords(data[i], checkCount, 0);
            }

            var result = new List<int>();
            // Word j of each block in turn; the pass j = shortLength takes only the last word of
            // each long block.
            for (int j = 0; j <= shortLength; j++)
            {
                for (int i = 0; i < blocks; i++)
                {
                    if (j < data[i].Length)
                        result.Add(data[i][j]);
                }
            }

            for (int j = 0; j < checkCount; j++)
            {
                for (int i = 0; i < blocks; i++)
                {
                    result.Add(checks[i][j]);
                }
            }

            return result;
        }

        /// <summary>
        /// Draws the function patterns, places the codewords, and applies the mask of the lowest penalty.
        /// </summary>
        private void Place(List<int> codewords, int version, int level)
        {
            int size = this.size = 17 + 4 * version;
            this.modules = new int[size][];
            this.isFunction = new bool[size][];
            for (int x = 0; x < size; x++)
            {
                this.modules[x] = new int[size];
                this.isFunction[x] = new bool[size];
            }

            // Finder patterns with their separators, alignment patterns, timing patterns, the dark module.
            foreach (int[] corner in new[] { new[] { 3, 3 }, new[] { size - 4, 3 }, new[] { 3, size - 4 } })
            {
                // Distances 0-1 and 3 dark, 2 light, 4 the light separator; DrawSquare clips the
                // modules past the edge.
                this.DrawSquare(corner[0], corner[1], 4, d => d != 2 && d != 4);
            }

            if (version > 1)
            {
                // E.g. version 7 (size 45, step 16) gives the centres 6, 38 and 22.
                var centres = new List<int> { 6 };
                for (int i = 1, c = size - 7; i < version / 7 + 2; i++, c -= QRCodeAlgorithm.AlignmentSteps[version - 2])
                {
                    centres.Add(c);
                }

                foreach (int x in centres)
                {
                    foreach (int y in centres)
                    {
                        // Centres inside a finder pattern are skipped, which needs the finders
                        // drawn first.
                        if (!this.isFunction[x][y])
                            this.DrawSquare(x, y, 2, d => d != 1);
                    }
                }
            }

            // Where these cross alignment patterns they overwrite them, but every centre is even,
            // so the colours agree.
            for (int i = 8; i < size - 8; i++)
            {
                this.SetFunction(i, 6, i % 2 == 0);
                this.SetFunction(6, i, i % 2 == 0);
            }

            // The dark module beside the bottom left finder pattern.
            this.SetFunction(8, size - 8, true);

            // Version information: 6 bits and their BCH (18, 6) code, beside the top right and bottom left finder patterns.
            if (version > 6)
            {
                int info = version << 12 | Bch.GetBchCode(version, 0x1F25);
                for (int i = 0; i < 18; i++)
                {
                    this.SetFunction(size - 11 + i % 3, i / 3, (info >> i & 1) == 1);
                    this.SetFunction(i / 3, size - 11 + i % 3, (info >> i & 1) == 1);
                }
            }

            // Drawn with mask 0 only to reserve the format modules, so the data placement skips
            // them; the chosen mask is written at the end.
            this.DrawFormat(level, 0);

            // The codewords, most significant bit first, in two-module columns from the bottom right, up and down in turn.
            int bit = 0;
            bool upward = true;
            for (int right = size - 1; right > 0; right -= 2, upward = !upward)
            {
                // Column 6 holds the vertical timing pattern, so the pairs shift one left from
                // here; the last pair is columns 1 and 0.
                if (right == 6)
                    right = 5;
                for (int i = 0; i < size; i++)
                {
                    int y = upward ? size - 1 - i : i;
                    for (int x = right; x > right - 2; x--)
                    {
                        if (this.isFunction[x][y])
                            continue;
                        // Modules past the last codeword stay light as remainder bits.
                        if (bit < codewords.Count * 8)
                            this.modules[x][y] = codewords[bit / 8] >> (7 - bit % 8) & 1;
                        bit++;
                    }
                }
            }

            int best = 0, lowest = int.MaxValue;
            for (int mask = 0; mask < 8; mask++)
            {
                // Each mask is scored with its own format information, since the penalty counts
                // those modules too, then undone by applying it again; ties keep the lower mask.
                this.ApplyMask(mask);
                this.DrawFormat(level, mask);
                int penalty = this.GetPenalty();
                if (penalty < lowest)
                {
                    best = mask;
                    lowest = penalty;
                }

                this.ApplyMask(mask);
            }

            this.ApplyMask(best);
            this.DrawFormat(level, best);
        }

        /// <summary>
        /// Draws the modules around a centre up to the given distance, dark where the distance (the larger of dx, dy) passes the test.
        /// </summary>
        private void DrawSquare(int cx, int cy, int radius, Func<int, bool> isDark)
        {
            for (int dx = -radius; dx <= radius; dx++)
            {
                for (int dy = -radius; dy <= radius; dy++)
                {
                    int x = cx + dx, y = cy + dy;
                    if (x >= 0 && x < this.size && y >= 0 && y < this.size)
                        this.SetFunction(x, y, isDark(Math.Max(Math.Abs(dx), Math.Abs(dy))));
                }
            }
        }

        private void SetFunction(int x, int y, bool dark)
        {
            this.modules[x][y] = dark ? 1 : 0;
            this.isFunction[x][y] = true;
        }

        /// <summary>
        /// Draws both copies of the format information: the level (L 01, M 00, Q 11, H 10) and the mask, their BCH (15, 5) code, masked by 0x5412.
        /// </summary>
        private void DrawFormat(int level, int mask)
        {
            // E.g. level M with mask 0 gives data 0, a zero BCH code, and so 0x5412.
            int data = (level ^ 1) << 3 | mask, info = (data << 10 | Bch.GetBchCode(data, 0x537)) ^ 0x5412;
            for (int i = 0; i < 15; i++)
            {
                bool dark = (info >> i & 1) == 1;
                this.SetFunction(i < 8 ? 8 : i == 8 ? 7 : 14 - i, i < 6 ? i : i < 8 ? i + 1 : 8, dark);
                this.SetFunction(i < 8 ? this.size - 1 - i : 8, i < 8 ? 8 : this.size - 15 + i, dark);
            }
        }

        /// <summary>
        /// Inverts the data modules where the mask pattern's condition (of row i = y, column j = x) holds; applying it twice undoes it.
        /// </summary>
        private void ApplyMask(int mask)
        {
            for (int x = 0; x < this.size; x++)
            {
                for (int y = 0; y < this.size; y++)
                {
                    int product = x * y;
                    bool invert;
                    switch (mask)
                    {
                        case 0: invert = (x + y) % 2 == 0; break;
                        case 1: invert = y % 2 == 0; break;
                        case 2: invert = x % 3 == 0; break;
                        case 3: invert = (x + y) % 3 == 0; break;
                        case 4: invert = (y / 2 + x / 3) % 2 == 0; break;
                        case 5: invert = product % 2 + product % 3 == 0; break;
                        case 6: invert = (product % 2 + product % 3) % 2 == 0; break;
                        default: invert = ((x + y) % 2 + product % 3) % 2 == 0; break;
                    }

                    if (invert && !this.isFunction[x][y])
                        this.modules[x][y] ^= 1;
                }
            }
        }

        /// <summary>
        /// The penalty of the masked symbol: runs of five or more of a colour, 2 x 2 blocks of a colour,
        /// 1:1:3:1:1 finder-like patterns with four light modules on a side, and the deviation of the dark share from 50%.
        /// </summary>
        private int GetPenalty()
        {
            int penalty = 0, dark = 0;
            for (int a = 0; a < this.size; a++)
            {
                // Row a (modules[i][a]) and column a (modules[a][i]) each add their run and
                // finder-like penalties.
                penalty += this.GetLinePenalty(i => this.modules[i][a]) + this.GetLinePenalty(i => this.modules[a][i]);
                for (int b = 0; b < this.size; b++)
                {
                    int m = this.modules[a][b];
                    dark += m;
                    // Every 2 x 2 block of one colour adds 3; overlapping blocks count separately.
                    if (a > 0 && b > 0 && m == this.modules[a - 1][b] && m == this.modules[a][b - 1] && m == this.modules[a - 1][b - 1])
                        penalty += 3;
                }
            }

            int total = this.size * this.size;
            // 10 points for each full 5% the dark share strays from 50%: e.g. 60% dark gives 20,
            // 54% gives 0 by integer division.
            return penalty + Math.Abs(dark * 2 - total) * 10 / total * 10;
        }

        private int GetLinePenalty(Func<int, int> module)
        {
            int penalty = 0, run = 0;
            for (int i = 0; i < this.size; i++)
            {
                run = i > 0 && module(i) == module(i - 1) ? run + 1 : 1;
                // A run of five scores 3, and each module past five 1 more.
                penalty += run == 5 ? 3 : run > 5 ? 1 : 0;

                // Fifteen modules from i - 4, light outside the symbol: 0000 1011101 0000 on either side.
                if (i + 6 < this.size)
                {
                    int window = 0;
                    for (int k = i - 4; k <= i + 10; k++)
                    {
                        window = window << 1 | (k >= 0 && k < this.size ? module(k) : 0);
                    }

                    // 0x7F0 picks modules i to i + 6, which must read 1011101; 0x7800 picks the
                    // four before and 0xF the four after, and one of these must be all light.
                    if ((window & 0x7F0) == 0x5D0 && ((window & 0x7800) == 0 || (window & 0xF) == 0))
                        penalty += 40;
                }
            }

            return penalty;
        }
    }
}
