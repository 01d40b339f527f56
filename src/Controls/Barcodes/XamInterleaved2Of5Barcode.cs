/*
 * Validates digit-only data, optionally appends a check digit, and passes the string through
 * Interleaved2Of5Encoder.VerifyI25Code. The result is drawn as grid columns between 10-unit quiet
 * zones: a start pattern, digit pairs whose widths interleave as bars and spaces, and a stop
 * pattern. Each digit's text goes in the second row under the columns of its pair.
 */
using System.Windows;
using System.Windows.Controls;
using Infragistics.Portable.Components;
using Infragistics.Portable.Runtime;
using Infragistics.Portable.Shared;
using Infragistics.Windows.Helpers;

namespace Infragistics.Controls.Barcodes
{
	[WFWidget("UltraInterleaved2Of5Barcode", IsLicensed = true)]
	internal class XamInterleaved2Of5Barcode : XamGridBarcode
	{
		#region Constructor

		public XamInterleaved2Of5Barcode()
		{
			this.Interleaved2Of5Algorithm = new Interleaved2Of5Algorithm();
			this.DefaultStyleKey = typeof(XamInterleaved2Of5Barcode);
			this.LeftQuietZoneWidth = 10;
			this.RightQuietZoneWidth = 10;
			this.XDimension = 0.33;
			this.WidthToHeightRatio = 30d;
		}

		#endregion// Constructor

		internal override Infragistics.Win.DataVisualization.BarcodeBase CreateExternalObject()
		{
			return new Infragistics.Win.DataVisualization.UltraInterleaved2Of5Barcode(this);
		}

		private Interleaved2Of5Algorithm Interleaved2Of5Algorithm
		{
			get;
			set;
		}

		#region Data

		#region ShowText

		/// <summary>
		/// Identifies the <see cref="ShowText"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ShowTextProperty = DependencyProperty.Register(
			"ShowText", 
			typeof(bool), 
			typeof(XamInterleaved2Of5Barcode), 
			new PropertyMetadata(true, OnShowTextChanged));

		/// <summary>
		/// Returns or sets a value that defines whether the text should be shown under the barcode..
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
		#endregion//ShowText



		#region ShouldGenerateChecksum

		/// <summary>
		/// Identifies the <see cref="ShouldGenerateChecksum"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ShouldGenerateChecksumProperty = DependencyProperty.Register("ShouldGenerateChecksum",
			typeof(bool),
			typeof(XamInterleaved2Of5Barcode),
			new PropertyMetadata(false, OnShouldGenerateChecksumChanged));

		/// <summary>
		/// Returns or sets a value that defines whether the checksum is to be generated and added to the source string.
		/// </summary>
		[WFWidgetCategory("Data")]
		public bool ShouldGenerateChecksum
		{
			get
			{
				return (bool)this.GetValue(ShouldGenerateChecksumProperty);
			}
			set
			{
				this.SetValue(ShouldGenerateChecksumProperty, value);
			}
		}

		private static void OnShouldGenerateChecksumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((XamInterleaved2Of5Barcode)d).OnShouldGenerateChecksumChanged((bool)e.OldValue, (bool)e.NewValue);
		}

		private void OnShouldGenerateChecksumChanged(bool oldValue, bool newValue)
		{
			// The checksum flag changes the string that is drawn, so the whole barcode is
			// re-arranged.
			this.ArrangeBarcode();
		}
		#endregion// ShouldGenerateChecksum

		#endregion// Data

		#region Methods

		protected override bool ValidateData(string data)
		{
			return base.ValidateData(data) && BarcodeAlgorithm.AreCharsValid(data, "0123456789");
		}

		protected override void DrawBarcode()
		{
			double fontHeight = View.GetResolvedFontHeight();

			// Row 0 holds the bars, weighted by WidthToHeightRatio; row 1 is the auto-height text
			// row that AddText uses below.
			this.AddRow(this.WidthToHeightRatio, GridUnitType.Star);
			this.AddRow(fontHeight + (2d * this.XDimension), GridUnitType.Auto);

			string resultString = this.Data;
			if (this.ShouldGenerateChecksum)
			{
				// The check digit is computed from the data alone and appended before
				// VerifyI25Code, so that call sees the full string.
				resultString += Interleaved2Of5Encoder.GenerateCheckDigit(resultString).ToString();
			}
			string checkedString = Interleaved2Of5Encoder.VerifyI25Code(resultString);

			this.AddHorizontalQuietZone(this.LeftQuietZoneWidth);

			int barcodeStartCol = this.BarcodeGrid.ColumnsDefinition.Count;
			this.AddBarsColumns(Interleaved2Of5Algorithm.StartPattern);
			this.FillBars(Interleaved2Of5Algorithm.StartPattern, true, 0, 1, barcodeStartCol);

			// Each iteration draws two characters; integer division counts whole pairs, so 8
			// characters give 4 pairs.
			int wordCount = checkedString.Length / 2;
			for (int k = 0; k < wordCount; k++)
			{
				int startColForText = this.BarcodeGrid.ColumnsDefinition.Count;
				// Subtracting '0' maps a digit character to 0 to 9, its index into I25Chars.
				int digitIndex1 = checkedString[k * 2] - '0';
				int digitIndex2 = checkedString[k * 2 + 1] - '0';
				byte[] digitSegmentation1 = Interleaved2Of5Algorithm.I25Chars[digitIndex1];
				byte[] digitSegmentation2 = Interleaved2Of5Algorithm.I25Chars[digitIndex2];

				// The five widths of the first digit become filled bars in row 0, and the five
				// widths of the second digit become the empty spaces after them. One pair
				// therefore spans as many columns as the sum of all ten widths.
				for (int wordSegmentIterator = 0; wordSegmentIterator < 5; wordSegmentIterator++)
				{
					barcodeStartCol = this.BarcodeGrid.ColumnsDefinition.Count;
					this.AddColumns(digitSegmentation1[wordSegmentIterator]);
					this.FillCell(barcodeStartCol, digitSegmentation1[wordSegmentIterator], 0, 1);
					this.AddColumns(digitSegmentation2[wordSegmentIterator]);
				}
				// Each digit label spans 7 columns from the pair's first column, with the second
				// starting 7 columns later; TextBlock ends up holding the first label of the last
				// pair.
				this.TextBlock = AddText(digitIndex1.ToString(CultureInfoHelper.CultureToUse), startColForText, 7, 1, 1);
				AddText(digitIndex2.ToString(CultureInfoHelper.CultureToUse), startColForText + 7, 7, 1, 1);
			}
			barcodeStartCol = this.BarcodeGrid.ColumnsDefinition.Count;
			this.AddBarsColumns(Interleaved2Of5Algorithm.StopPattern);
			this.FillBars(Interleaved2Of5Algorithm.StopPattern, true, 0, 1, barcodeStartCol);

			this.AddHorizontalQuietZone(this.RightQuietZoneWidth);
		}

		protected override string GetDesignTimeFakeData()
		{
			return "01234567";
		}

		protected override bool ShouldShowText()
		{
			return this.ShowText;
		}

		#endregion
	}
}
