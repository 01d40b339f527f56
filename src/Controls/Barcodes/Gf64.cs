/*
 * Defines a 64-value field class with N = 63; the constructor keeps the given polynomial and
 * passes it to the inherited CreateLogArrays.
 */
namespace Infragistics.Controls.Barcodes
{
    public class Gf64 : GfArithmetics
    {
        public const int GfNumber = 64;
        public const int N = 63;

		#region Private Fields

		private int primePolynom;

		#endregion

		#region Constructor

        public Gf64 ( int primePolynom ) : base ( GfNumber )
		{
			this.primePolynom = primePolynom;
			this.CreateLogArrays ( primePolynom );
		}

		#endregion
	}
}
