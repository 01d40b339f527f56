namespace Infragistics.Controls.Barcodes
{
    /// <summary>
    /// Arithmetic in the Galois field GF(2^m) of a prime polynomial, and the Reed-Solomon check words
    /// that MaxiCode (GF(64)) and QR Code (GF(256)) compute in it.
    /// </summary>
    public class GfArithmetics
    {
        private readonly int gfNumber;
        private int[] exp;
        private int[] log;

        /// <summary>
        /// gfNumber must be a power of two. CreateLogArrays must run before any arithmetic.
        /// </summary>
        public GfArithmetics(int gfNumber)
        {
            this.gfNumber = gfNumber;
        }

        /// <summary>
        /// Builds the power and logarithm tables of the field that the prime polynomial generates.
        /// </summary>
        protected void CreateLogArrays(int primePolynomial)
        {
            this.exp = new int[this.gfNumber];
            this.log = new int[this.gfNumber];
            int value = 1;
            // The loop fills gfNumber - 1 powers, which are distinct only for a primitive
            // polynomial. log[0] and exp[gfNumber - 1] are never read.
            for (int i = 0; i < this.gfNumber - 1; i++)
            {
                this.exp[i] = value;
                this.log[value] = i;
                value <<= 1;
                // After the shift, value is below 2 * gfNumber, and the XOR clears the top bit.
                if (value >= this.gfNumber)
                    value ^= primePolynomial;
            }
        }

        /// <summary>
        /// Returns alpha to the given power.
        /// </summary>
        public int Power(int exponent)
        {
            // The exponent must be non-negative. Powers wrap, so in GF(256) Power(255) is
            // Power(0), which is 1.
            return this.exp[exponent % (this.gfNumber - 1)];
        }

        public int Multiply(int a, int b)
        {
            return a == 0 || b == 0 ? 0 : this.Power(this.log[a] + this.log[b]);
        }

        /// <summary>
        /// Returns the Reed-Solomon check words of the data words: the remainder of data(x)·x^count divided by
        /// the generator polynomial whose roots are alpha^firstRoot ... alpha^(firstRoot + count - 1).
        /// </summary>
        public int[] GetCheckWords(int[] data, int count, int firstRoot)
        {
            int[] generator = new int[count + 1];
            generator[0] = 1;
            for (int i = 0; i < count; i++)
            {
                int root = this.Power(firstRoot + i);
                // This multiplies by (x + root) from the top coefficient down, so that each step
                // reads generator[j - 1] before overwriting it. Addition is XOR.
                for (int j = i + 1; j > 0; j--)
                {
                    generator[j] = generator[j - 1] ^ this.Multiply(generator[j], root);
                }

                generator[0] = this.Multiply(generator[0], root);
            }

            int[] remainder = new int[count];
            foreach (int word in data)
            {
                // remainder[count - 1] is the top coefficient, and dividing feeds in one data word
                // at a time; count must be at least 1.
                int factor = word ^ remainder[count - 1];
                for (int j = count - 1; j > 0; j--)
                {
                    remainder[j] = remainder[j - 1] ^ this.Multiply(factor, generator[j]);
                }

                remainder[0] = this.Multiply(factor, generator[0]);
            }

            int[] checkWords = new int[count];
            for (int i = 0; i < count; i++)
            {
                // The check words are reversed so that the highest power comes first.
                checkWords[i] = remainder[count - 1 - i];
            }

            return checkWords;
        }
    }
}
