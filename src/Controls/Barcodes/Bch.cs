/*
 * Returns the remainder of data, shifted left by polynom's degree, divided by polynom over GF(2):
 * polynom is XORed in at data's top set bit until data is shorter than polynom.
 * GetMostSignificantBitSet returns the bit length, 0 for zero.
 */
namespace Infragistics.Controls.Barcodes
{
    internal class Bch
    {
        public static int GetBchCode(int data, int polynom)
        {
            int mssb_poly = GetMostSignificantBitSet(polynom);

            data <<= (mssb_poly - 1);

            while (GetMostSignificantBitSet(data) >= mssb_poly)
                data ^= (polynom << (GetMostSignificantBitSet(data) - mssb_poly));

            return data;
        }

        private static int GetMostSignificantBitSet(int data)
        {
            uint temp = (uint)data;
            int count = 0;

            while (temp != 0)
            {
                temp >>= 1;
                count++;
            }

            return count;
        }
    }
}
