namespace Infragistics.Controls.Barcodes
{
    /// <summary>
    /// The Interleaved 2 of 5 patterns.
    /// </summary>
    internal class Interleaved2Of5Algorithm
    {
        /// <summary>
        /// The five element widths (narrow 1, wide 2) of each digit.
        /// </summary>
        internal static readonly byte[][] I25Chars =
        {
            new byte[] { 1, 1, 2, 2, 1 }, new byte[] { 2, 1, 1, 1, 2 }, new byte[] { 1, 2, 1, 1, 2 }, new byte[] { 2, 2, 1, 1, 1 },
            new byte[] { 1, 1, 2, 1, 2 }, new byte[] { 2, 1, 2, 1, 1 }, new byte[] { 1, 2, 2, 1, 1 }, new byte[] { 1, 1, 1, 2, 2 },
            new byte[] { 2, 1, 1, 2, 1 }, new byte[] { 1, 2, 1, 2, 1 }
        };

        /// <summary>Bar, space, bar, space, all narrow.</summary>
        internal static readonly byte[] StartPattern = { 1, 1, 1, 1 };

        /// <summary>Wide bar, narrow space, narrow bar.</summary>
        internal static readonly byte[] StopPattern = { 2, 1, 1 };
    }

    internal static class Interleaved2Of5Encoder
    {
        /// <summary>
        /// Returns the mod 10 check digit (weights 3 and 1 from the right).
        /// </summary>
        internal static int GenerateCheckDigit(string data)
        {
            return Gs1Helper.GenerateCheckDigit(data);
        }

        /// <summary>
        /// Interleaved 2 of 5 encodes digits in pairs: an odd count gets a leading zero.
        /// </summary>
        internal static string VerifyI25Code(string data)
        {
            return data.Length % 2 == 0 ? data : "0" + data;
        }
    }
}
