namespace Infragistics.Controls.Barcodes
{
    /// <summary>
    /// GF(256) of the prime polynomial x^8 + x^4 + x^3 + x^2 + 1 (0x11D), in which QR Code computes its check words.
    /// </summary>
    internal class Gf256 : GfArithmetics
    {
        public Gf256()
            : base(256)
        {
            // The tables must be built here before Power, Multiply or GetCheckWords is used.
            this.CreateLogArrays(0x11D);
        }
    }
}
