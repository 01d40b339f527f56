namespace Infragistics.Controls.Barcodes
{
    /// <summary>
    /// Holds a position and span; the parameterless constructor leaves Row, Column, RowSpan and
    /// ColSpan at zero.
    /// </summary>
    public class Module
    {
		/// <summary>
		/// Creates an instance of the Module class.
		/// </summary>
        public Module()
        { }

		/// <summary>
		/// Creates an instance of the Module class.
		/// </summary>
		/// <param name="row">The row.</param>
		/// <param name="column">The Column.</param>
		/// <param name="rowSpan">The row span.</param>
		/// <param name="colSpan">The column span.</param>
        public Module(int row, int column, int rowSpan, int colSpan)
        {
            // Values are stored without checks, so negative or zero spans are kept as given.
            this.Row = row;
            this.Column = column;
            this.RowSpan = rowSpan;
            this.ColSpan = colSpan;
        }

		/// <summary>
		/// Gets or sets the row.
		/// </summary>
        public int Row { get; set; }

		/// <summary>
		/// Gets or sets the column.
		/// </summary>
        public int Column { get; set; }

		/// <summary>
		/// Gets or sets the row span.
		/// </summary>
        public int RowSpan { get; set; }

		/// <summary>
		/// Gets or sets the column span.
		/// </summary>
        public int ColSpan { get; set; }
    }
}
