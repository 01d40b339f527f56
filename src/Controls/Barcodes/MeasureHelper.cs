/*
 * Converts lengths between millimetres, inches and 96-per-inch pixels by scaling with fixed
 * constants; the Y conversion reuses the X one, so both axes share one scale.
 */
namespace Infragistics.Controls.Barcodes
{
    /// <summary>
    /// Converts between millimetres and device-independent pixels (96 per inch).
    /// </summary>
    internal static class MeasureHelper
    {
        private const double PixelsPerInch = 96;
        private const double MilimetersPerInch = 25.4;

        internal static double GetXPixels(double milimeters)
        {
            // Example: 25.4 mm gives 25.4 × 96 / 25.4 = 96 pixels, one inch.
            return milimeters * PixelsPerInch / MilimetersPerInch;
        }

        internal static double GetYPixels(double milimeters)
        {
            // Any change to the X scale also changes Y.
            return GetXPixels(milimeters);
        }

        internal static double GetXMilimeters(double pixels)
        {
            // Inverse of GetXPixels: 96 pixels give 25.4 mm.
            return pixels * MilimetersPerInch / PixelsPerInch;
        }

        /// <summary>
        /// Converts inches to millimetres.
        /// </summary>
        internal static double ConvertToMilimeters(double inches)
        {
            return inches * MilimetersPerInch;
        }
    }
}
