#region Using directives

using Infragistics.Portable.Components;
using Infragistics.Portable.Components.UI;
using Infragistics.Controls.Barcodes;
using Infragistics.Win.DataVisualization;

#endregion // Using directives

namespace Infragistics.Controls.Barcodes
{
	/// <summary>
	/// Draws a four-state postal code: a start character, one group of bars per data character, a
	/// checksum character and a stop character. Each group's character is printed in a text row
	/// under its bars.
	/// </summary>
	[WFWidget("UltraRoyalMailBarcode", IsLicensed = true)]
	internal class XamRoyalMailBarcode : XamGridBarcode
	{
		#region Fields

		/// <summary>
		/// Identifies the <see cref="ShowText"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ShowTextProperty = DependencyProperty.Register("ShowText", typeof(bool), typeof(XamRoyalMailBarcode), new PropertyMetadata(true, new PropertyChangedCallback(OnShowTextChanged)));

		#endregion // Fields

		#region Construction

		/// <summary>
		/// Creates the <see cref="UltraRoyalMailBarcode"/> used for rendering.
		/// </summary>
		internal override BarcodeBase CreateExternalObject()
		{
			return new UltraRoyalMailBarcode(this);
		}

        private RoyalMailAlgorithm RoyalMailAlgorithm { get; set; }

		/// <summary>
		/// Initializes a new instance of the RoyalMailBarcode class
		/// </summary>
		public XamRoyalMailBarcode()
			: base()
		{
            // Created once per control and reused for every draw.
            this.RoyalMailAlgorithm = new RoyalMailAlgorithm();
            
			this.DefaultStyleKey = typeof(XamRoyalMailBarcode);
			// The quiet zones are measured in grid columns, five on each side.
			this.LeftQuietZoneWidth = 5;
			this.RightQuietZoneWidth = 5;
			this.XDimension = 0.63;
            this.WidthToHeightRatio = 11d;
		}

		#endregion // Construction

		#region Methods

		/// <summary>
		/// Draw the content for the barcode grid
		/// </summary>
		protected override void DrawBarcode()
		{
			// reserve a bottom row for the text
			AddVerticalQuietZone(1);
			
			// height = 17 X dimensions, but must round
			var barsStartRow = this.BarcodeGrid.RowsDefinition.Count;
			// These are star rows, so bar heights are proportional: 3.423 + 2.413 + 3.423 = 9.259.
			// The middle tracker row takes 2.413 / 9.259, about 26% of a full bar.
			this.AddRow(3.423, System.Windows.GridUnitType.Star);
			this.AddRow(2.413, System.Windows.GridUnitType.Star);
			this.AddRow(3.423, System.Windows.GridUnitType.Star);
			var fontHeight = this.View.GetResolvedFontHeight();
			// This is the text row, at barsStartRow + 3. Its height is the font height plus two X
			// dimensions.
			this.AddRow(fontHeight + 2 * this.XDimension, System.Windows.GridUnitType.Auto);

			// This row must be the last one in the grid, because AddMailCharBars finds the text
			// row as the second to last.
			AddVerticalQuietZone(1);

			AddHorizontalQuietZone(this.LeftQuietZoneWidth);

			// add start character
			AddMailCharBars(RoyalMailAlgorithm.RoyalMailChars['('], barsStartRow);

			// add one set of 4 vertical bars + 1 X for each character in the Data string
			foreach (var c in this.Data)
			{
				// The column span recorded around each character centres its text under exactly
				// that character's bars.
				var startColumn = this.BarcodeGrid.ColumnsDefinition.Count;
				// Lookup is by character, so it relies on ValidateData having limited Data to the
				// characters that table holds.
				this.AddMailCharBars(RoyalMailAlgorithm.RoyalMailChars[c], barsStartRow);
				var afterColumn = this.BarcodeGrid.ColumnsDefinition.Count;
				AddText(c.ToString(), startColumn, afterColumn - startColumn, barsStartRow + 3, rowSpan: 1);
			}

			// add checksum
			var startCheckSumColumn = this.BarcodeGrid.ColumnsDefinition.Count;
			// The checksum is computed from Data alone. It gets its own bars and text, and its
			// text block is kept as TextBlock.
			char checkSum = RoyalMailAlgorithm.GenerateCheckSum(Data);
			this.AddMailCharBars(RoyalMailAlgorithm.RoyalMailChars[checkSum], barsStartRow);
			var afterCheckSumColumn = this.BarcodeGrid.ColumnsDefinition.Count;
			this.TextBlock = AddText(checkSum.ToString(), startCheckSumColumn, afterCheckSumColumn - startCheckSumColumn, barsStartRow + 3, rowSpan: 1);

			// add stop character
			this.AddMailCharBars(RoyalMailAlgorithm.RoyalMailChars[')'], barsStartRow);

			this.AddHorizontalQuietZone(this.RightQuietZoneWidth);
		}

		/// <summary>
		/// Returns if the data to be drawn is valid
		/// </summary>
		/// <param name="data">The data that is tested</param>
		protected override bool ValidateData(string data)
		{
			// only data of this set is allowed
			// The original Royal Mail standard had letters in upper- and lower-cases, but this is no longer the case
            return base.ValidateData(data) && 
				BarcodeAlgorithm.AreCharsValid(data, "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ");
		}

		/// <summary>
		/// Used by the designer.  Provides data for the design time.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// 5-7 digits of post code + 0-2 alphabetic characters (the two initial letters) +2 digits of house number + 0-4
        /// alphabetic characters (an additional identifier).
		/// </para>
		/// </remarks>
		protected override string GetDesignTimeFakeData()
		{
			return "ROYALMAIL";
		}

		/// <summary>
		/// Returns a boolean indicating if the text should be shown
		/// </summary>
		protected override bool ShouldShowText()
		{
			return this.ShowText;
		}

		/// <summary>
		/// Each bar takes two columns: a gap column, whose text-row cell is set unfilled, followed
		/// by the bar column.
		/// </summary>
		private void AddMailCharBars(byte[] bars, int startBarsRow)
		{
			foreach (var bar in bars)
			{
				// Add each bar in the column
				// Must add to the column before starting setting the filling for the Cells
				AddColumns(1);

				// Count - 1 - 1 is the text row only while the bottom quiet zone row is the last
				// row in the grid.
				FillCell(this.BarcodeGrid.ColumnsDefinition.Count - 1, 1, this.BarcodeGrid.RowsDefinition.Count - 1 - 1, 1, false);

				// 1 fills only the tracker row; 2 fills the top and tracker rows; 3 fills the
				// tracker and bottom rows; 4 and any other value fill all three rows.
				switch (bar)
				{
					case 1:
						AddColumns(1);
						FillCell(this.BarcodeGrid.ColumnsDefinition.Count - 1, 1, startBarsRow + 1, 1, true);
						break;
					case 2:
						AddColumns(1);
						FillCell(this.BarcodeGrid.ColumnsDefinition.Count - 1, 1, startBarsRow, 2, true);
						break;
					case 3:
						AddColumns(1);
						FillCell(this.BarcodeGrid.ColumnsDefinition.Count - 1, 1, startBarsRow + 1, 2, true);
						break;
					case 4:
					default:
						AddColumns(1);
						FillCell(this.BarcodeGrid.ColumnsDefinition.Count - 1, 1, startBarsRow, 3, true);
						break;
				}
			}
		}

		#endregion // Methods

		#region Properties - public

		#region ShowText

		/// <summary>
		/// Returns or sets if the content should be displayed
		/// </summary>
		[WFWidgetCategory("Appearance")]
		public bool ShowText
		{
			get
			{
				return (bool)this.GetValue(ShowTextProperty);
			}
			set
			{
				this.SetValue(ShowTextProperty, value);
			}
		}

		private static void OnShowTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((XamBarcode)d).View.ScheduleArrange();
		}

		#endregion //ShowText

		#endregion // Properties - public
	}
}
