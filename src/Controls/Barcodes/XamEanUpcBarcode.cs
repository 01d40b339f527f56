/*
 * Draws EAN-13, EAN-8, UPC-A or UPC-E barcodes, selected by the CodeType dependency property, into
 * the grid that XamGridBarcode manages. ValidateData checks digit counts for each type, and
 * BeginDrawBarcode sets the quiet zone widths for that type. DrawBarcode adds one bar row and two
 * text rows, appends the GS1 check digit and passes the full code to one of four AddBars methods.
 * Those methods lay out guard patterns and per-digit bars column by column, placing each digit's
 * text under the columns its bars just occupied.
 */
using System;
using System.Windows;
using Infragistics.Portable.Components;
using Infragistics.Portable.Runtime;
using Infragistics.Win.DataVisualization;

namespace Infragistics.Controls.Barcodes
{
    [WFWidget("UltraEanUpcBarcode", IsLicensed = true)]
    internal class XamEanUpcBarcode : XamGridBarcode
	{
        internal override BarcodeBase CreateExternalObject()
		{
			return new UltraEanUpcBarcode(this);
		}

		#region Private Properties

		private EanUpcAlgorithm EanUpcAlgorithm { get; set; }

		#endregion

		#region Constructor
		/// <summary>
		/// CodeType still holds its registered default, UpcA, at this point, so the ratio starts at
		/// 79; OnCodeTypeChanged adjusts it later.
		/// </summary>
		public XamEanUpcBarcode()
		{
			EanUpcAlgorithm = new EanUpcAlgorithm();
            this.DefaultStyleKey = typeof(XamEanUpcBarcode);

            this.XDimension = 0.33;
			this.WidthToHeightRatio = this.CodeType == EanUpcCodeType.Ean8 ? 65 : 79;
		}
		#endregion

		#region Overriden methods

		/// <summary>
		/// Null or empty input is judged by base alone. Expected lengths exclude the check digit
		/// that DrawBarcode appends: 12 digits for EAN-13, 7 for EAN-8 and 11 for UPC-A. UPC-E
		/// accepts 11 or 7 digits only when they start with 0 or 1, and accepts 10 or 6 digits with
		/// any leading digit, because DrawBarcode prefixes those with "0". Any other CodeType value
		/// is validated as UPC-E.
		/// </summary>
		protected override bool ValidateData(string data)
		{
			if (String.IsNullOrEmpty(data))
			{
				return base.ValidateData(data);
			}

			bool dataLengthValid = false;
			switch (this.CodeType)
			{
				case EanUpcCodeType.Ean13:
					dataLengthValid = BarcodeAlgorithm.ValidateNumericCodeLength(data, 12);
					break;
				case EanUpcCodeType.Ean8:
					dataLengthValid = BarcodeAlgorithm.ValidateNumericCodeLength(data, 7);
					break;
				case EanUpcCodeType.UpcA:
					dataLengthValid = BarcodeAlgorithm.ValidateNumericCodeLength(data, 11);
					break;
				case EanUpcCodeType.UpcE:
				default:
					if (data.Length == 11 || data.Length == 7)
					{
						if (data.StartsWith("0", StringComparison.CurrentCulture) || data.StartsWith("1", StringComparison.CurrentCulture))
						{
							dataLengthValid = BarcodeAlgorithm.AreCharsValid(data, "0123456789") || BarcodeAlgorithm.AreCharsValid(data, "0123456789");
						}
					}
					if (data.Length == 10 || data.Length == 6)
					{
						dataLengthValid = BarcodeAlgorithm.AreCharsValid(data, "0123456789") || BarcodeAlgorithm.AreCharsValid(data, "0123456789");
					}
					break;
			}

			return dataLengthValid && base.ValidateData(data);
		}

		/// <summary>
		/// Quiet zone widths are reset from CodeType whenever drawing begins, overwriting earlier
		/// values, so the quiet zones and the text placed in them match the current type.
		/// </summary>
		protected override void BeginDrawBarcode()
		{
			base.BeginDrawBarcode();
			SetQuietZonesValues();
		}

		/// <summary>
		/// Draws Ean/Upc Barcode.
		/// </summary>
		protected override void DrawBarcode()
		{
			AddRow(this.WidthToHeightRatio, GridUnitType.Star);

            // The text height is the font height plus two X-dimensions converted to pixels. It is
            // split over two auto rows so that together they add up to textHeight.
            double textHeight = this.View.GetResolvedFontHeight() + 2 * MeasureHelper.GetYPixels(this.XDimension);

			AddRow(textHeight / 2, GridUnitType.Auto);
			AddRow(textHeight / 2, GridUnitType.Auto);

			//Do not draw barcode if data is not valid.
			if (IsValid == false)
			{
				return;
			}

			string data = Data;

			if (this.CodeType == EanUpcCodeType.UpcE)
			{
				// Six- or ten-digit UPC-E input gets an implied leading 0; for example, "123456"
				// becomes "0123456", which has 7 digits.
				if (data.Length == 10 || data.Length == 6)
				{
					data = "0" + data;
				}
				string toCheckDigit = data;
				// A 7-digit UPC-E value is expanded to UPC-A only to compute the check digit,
				// which is then appended to the compact form, giving 8 characters. An 11-digit
				// value gets its check digit directly, giving 12, and is then compressed to UPC-E.
				if (data.Length == 7)
				{
                    toCheckDigit = EanUpcAlgorithm.ConvertUpcEToUpcA(data);
				}
				data += Gs1Helper.GenerateCheckDigit(toCheckDigit);
				if (data.Length == 12)
				{
					data = EanUpcEncoder.EncodeGtin12ToUpcECode(data);
				}
				// If the compressed form does not come back as exactly 8 characters, the control
				// is marked invalid and throws with ErrorMessageText.
				if (data.Length != 8)
				{
					IsValid = false;
					throw new ArgumentException(this.ErrorMessageText);
				}
			}
			else
			{
				// The other types append a single check digit: EAN-13 reaches 13 characters, EAN-8
				// reaches 8 and UPC-A reaches 12, the lengths that the AddBars methods index into.
				data += Gs1Helper.GenerateCheckDigit(this.Data);
			}

			AddHorizontalQuietZone(this.LeftQuietZoneWidth);

			switch (this.CodeType)
			{ 
				case EanUpcCodeType.Ean13:
					AddBarsEan13(data);
					break;
				case EanUpcCodeType.Ean8:
					AddBarsEan8(data);
					break;
				case EanUpcCodeType.UpcA:
					AddBarsUpcA(data);
					break;
				case EanUpcCodeType.UpcE:
				default:
					AddBarsUpcE(data);
					break;
			}
		}

		/// <summary>
		/// Generates fake data for barcode to preview in Design View.
		/// </summary>
		protected override string GetDesignTimeFakeData()
		{
			switch (this.CodeType)
			{
				case EanUpcCodeType.Ean13:
					return "123456789012";
				case EanUpcCodeType.Ean8:
					return "1234567";
				case EanUpcCodeType.UpcE:
					return "0123456";
                default:
					return "12345678901";
			}
		}

		/// <summary>
		/// ShowText reaches the base class only through this override; no visibility is set in this
		/// file.
		/// </summary>
		protected override bool ShouldShowText()
		{
			return this.ShowText;
		}
		#endregion

		#region Public Properties


		/// <summary>
		/// Sets whether the barcode text shoulde be displayed or hidden.
		/// </summary>
		[WFWidgetCategory("Appearance")]
		public bool ShowText
		{
			get
			{
				return (bool)GetValue(ShowTextProperty);
			}
			set
			{
				SetValue(ShowTextProperty, value);
			}
		}

		/// <summary>
		/// Called when value for ShowText changed..
		/// </summary>
		private static void OnShowTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			 ((XamBarcode)d).View.ScheduleArrange();
		}


		/// <summary>
		/// Sets valid Ean/Upc type for the barcode.
		/// </summary>
		[WFWidgetCategory("Data")]
		public EanUpcCodeType CodeType
		{
			get
			{
				return (EanUpcCodeType)GetValue(CodeTypeProperty);
			}
			set
			{
				SetValue(CodeTypeProperty, value);
			}
		}

		/// <summary>
		/// Called when value for CodeType changed..
		/// </summary>
		private static void OnCodeTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((XamEanUpcBarcode)d).OnCodeTypeChanged((EanUpcCodeType)e.OldValue, (EanUpcCodeType)e.NewValue);
		}

		/// <summary>
		/// The ratio changes only when moving into or out of EAN-8, so a ratio set by the caller
		/// survives switches among the other three types; switching from EAN-13 to UPC-A, for
		/// example, leaves it untouched.
		/// </summary>
		private void OnCodeTypeChanged(EanUpcCodeType oldValue, EanUpcCodeType newValue)
		{
			if (newValue == EanUpcCodeType.Ean8 && newValue != oldValue)
			{
				this.WidthToHeightRatio = 65;
			}
			else if (newValue != EanUpcCodeType.Ean8 && oldValue == EanUpcCodeType.Ean8)
			{
				this.WidthToHeightRatio = 79;
			}

			ArrangeBarcode();
		}
		#endregion

		#region Private methods
		/// <summary>
		/// Widths are counted in grid columns. The left zone holds the leading digit's text for
		/// EAN-13, UPC-A and UPC-E, and the right zone holds the check digit's text for UPC-A and
		/// UPC-E.
		/// </summary>
		private void SetQuietZonesValues()
		{
			switch (this.CodeType)
			{
				case EanUpcCodeType.Ean13:
					this.LeftQuietZoneWidth = 11;
					this.RightQuietZoneWidth = 7;
					break;
				case EanUpcCodeType.Ean8:
					this.LeftQuietZoneWidth = 7;
					this.RightQuietZoneWidth = 7;
					break;
				case EanUpcCodeType.UpcA:
					this.LeftQuietZoneWidth = 9;
					this.RightQuietZoneWidth = 9;
					break;
				case EanUpcCodeType.UpcE:
				default:
					this.LeftQuietZoneWidth = 9;
					this.RightQuietZoneWidth = 7;
					break;
			}
		}

		#region EAN code type methods
		/// <summary>
		/// UPC-A expects 12 characters. Digit 0 and check digit 11 are drawn as bars with their
		/// text placed in the quiet zones, while digits 1–5 (left half) and 6–10 (right half) each
		/// get text under their own columns.
		/// </summary>
		private void AddBarsUpcA(string code)
		{
			char[] codeArray = code.ToCharArray();

			int ColumnCount = this.BarcodeGrid.ColumnsDefinition.Count;
			// ColumnCount spans every column added so far, which is the left quiet zone that
			// DrawBarcode just added, so the first digit is printed inside that zone.
			this.TextBlock = AddText(codeArray[0].ToString(), 0, ColumnCount, 1, 2);

			AddBarsColumns(EanUpcAlgorithm.FinderPattern);
			FillBars(EanUpcAlgorithm.FinderPattern, true, 0, 2, ColumnCount);

			ColumnCount = this.BarcodeGrid.ColumnsDefinition.Count;

			byte[] bars = EanUpcEncoder.GetUpcBars(codeArray[0]);
			AddBarsColumns(bars);
			FillBars(bars, false, 0, 2, ColumnCount);

			for (int i = 1; i < 6; i++)
			{
				ColumnCount = this.BarcodeGrid.ColumnsDefinition.Count;
				char symbol = codeArray[i];
				
				bars = EanUpcEncoder.GetUpcBars(symbol);
				
				AddBarsColumns(bars);

				FillBars(bars, false, 0, 1, ColumnCount);
				// endColumn minus ColumnCount is the number of columns this digit's bars took, so
				// the text spans exactly those columns.
				int endColumn = this.BarcodeGrid.ColumnsDefinition.Count;
				AddText(symbol.ToString(), ColumnCount, endColumn - ColumnCount, 1, 2);
			}

			ColumnCount = this.BarcodeGrid.ColumnsDefinition.Count;

			AddBarsColumns(EanUpcAlgorithm.MiddlePattern);
			FillBars(EanUpcAlgorithm.MiddlePattern, false, 0, 2, ColumnCount);

			for (int i = 6; i < 11; i++)
			{
				ColumnCount = this.BarcodeGrid.ColumnsDefinition.Count;
				char symbol = codeArray[i];

				bars = EanUpcEncoder.GetUpcBars(symbol);
				AddBarsColumns(bars);
				FillBars(bars, true, 0, 1, ColumnCount);

				int endColumn = this.BarcodeGrid.ColumnsDefinition.Count;
				AddText(symbol.ToString(), ColumnCount, endColumn - ColumnCount, 1, 2);
			}

			ColumnCount = this.BarcodeGrid.ColumnsDefinition.Count;
			bars = EanUpcEncoder.GetUpcBars(codeArray[11]);
			AddBarsColumns(bars);
			FillBars(bars, true, 0, 2, ColumnCount);

			ColumnCount = this.BarcodeGrid.ColumnsDefinition.Count;

			AddBarsColumns(EanUpcAlgorithm.FinderPattern);
			FillBars(EanUpcAlgorithm.FinderPattern, true, 0, 2, ColumnCount);

			ColumnCount = this.BarcodeGrid.ColumnsDefinition.Count;

			AddHorizontalQuietZone(this.RightQuietZoneWidth);

			// ColumnCount was captured before the right quiet zone was added, so the check digit's
			// text starts at that zone and spans its width; TextBlock ends up referring to this
			// last text.
			this.TextBlock = AddText(codeArray[11].ToString(), ColumnCount, this.RightQuietZoneWidth, 1, 2);
		}

		/// <summary>
		/// EAN-13 expects 13 characters. Digit 0 gets no bars; it is printed in the left quiet zone
		/// and, through Parity13, selects which of digits 1–6 are mirrored. Digits 7–12 form the
		/// right half.
		/// </summary>
		private void AddBarsEan13(string code)
		{
			char[] codeArray = code.ToCharArray();

			this.TextBlock = AddText(codeArray[0].ToString(), 0, this.LeftQuietZoneWidth, 1, 2);

			int ColumnCount = this.BarcodeGrid.ColumnsDefinition.Count;
			AddBarsColumns(EanUpcAlgorithm.FinderPattern);
			FillBars(EanUpcAlgorithm.FinderPattern, true, 0, 2, ColumnCount);

			byte[] parity = EanUpcAlgorithm.Parity13[codeArray[0]];

			for (int i = 0; i < parity.Length; i++)
			{
				ColumnCount = this.BarcodeGrid.ColumnsDefinition.Count;
				char symbol = codeArray[i + 1];

				byte[] bars = EanUpcEncoder.GetUpcBars(symbol);
				// A parity entry of 0 draws the bars as returned; any other value reverses the
				// four entries, which mirrors the digit's pattern.
				if (parity[i] == 0)
				{
					AddBarsColumns(bars);

					FillBars(bars, false, 0, 1, ColumnCount);
				}
				else
				{
					byte[] reversedBars = 
					{
						bars[3], bars[2], bars[1], bars[0]
					};
					AddBarsColumns(reversedBars);

					FillBars(reversedBars, false, 0, 1, ColumnCount);
				}
				int endColumn = this.BarcodeGrid.ColumnsDefinition.Count;
                AddText(symbol.ToString(), ColumnCount, endColumn - ColumnCount, 1, 2);
			}

			ColumnCount = this.BarcodeGrid.ColumnsDefinition.Count;

			AddBarsColumns(EanUpcAlgorithm.MiddlePattern);
			FillBars(EanUpcAlgorithm.MiddlePattern, false, 0, 2, ColumnCount);

			for (int i = 7; i < 13; i++)
			{
				char symbol = codeArray[i];

				ColumnCount = this.BarcodeGrid.ColumnsDefinition.Count;
				byte[] bars = EanUpcEncoder.GetUpcBars(symbol);
				AddBarsColumns(bars);
				FillBars(bars, true, 0, 1, ColumnCount);

				int endColumn = this.BarcodeGrid.ColumnsDefinition.Count;
				AddText(symbol.ToString(), ColumnCount, endColumn - ColumnCount, 1, 2);
			}

			ColumnCount = this.BarcodeGrid.ColumnsDefinition.Count;

			AddBarsColumns(EanUpcAlgorithm.FinderPattern);
			FillBars(EanUpcAlgorithm.FinderPattern, true, 0, 2, ColumnCount);

			AddHorizontalQuietZone(this.RightQuietZoneWidth);
		}

		/// <summary>
		/// EAN-8 expects 8 characters and places no digit in the quiet zones. Digits 0–3 form the
		/// left half and digits 4–7 the right half, each with text under its own bars.
		/// </summary>
		private void AddBarsEan8(string code)
		{
			char[] codeArray = code.ToCharArray();

			int ColumnCount = this.BarcodeGrid.ColumnsDefinition.Count;

			AddBarsColumns(EanUpcAlgorithm.FinderPattern);
			FillBars(EanUpcAlgorithm.FinderPattern, true, 0, 2, ColumnCount);

			for (int i = 0; i < 4; i++)
			{
				ColumnCount = this.BarcodeGrid.ColumnsDefinition.Count;
				char symbol = codeArray[i];

				byte[] bars = EanUpcEncoder.GetUpcBars(symbol);
				AddBarsColumns(bars);
				FillBars(bars, false, 0, 1, ColumnCount);
				int endColumn = this.BarcodeGrid.ColumnsDefinition.Count;
				// TextBlock takes the first digit's text only when nothing has assigned it yet;
				// otherwise the text is added without replacing the existing reference.
				if (this.TextBlock == null)
				{
					this.TextBlock = AddText(symbol.ToString(), ColumnCount, endColumn - ColumnCount, 1, 2);
				}
				else
				{
					AddText(symbol.ToString(), ColumnCount, endColumn - ColumnCount, 1, 2);
				}
			}

			ColumnCount = this.BarcodeGrid.ColumnsDefinition.Count;

			AddBarsColumns(EanUpcAlgorithm.MiddlePattern);
			FillBars(EanUpcAlgorithm.MiddlePattern, false, 0, 2, ColumnCount);

			for (int i = 4; i < 8; i++)
			{
				ColumnCount = this.BarcodeGrid.ColumnsDefinition.Count;
				char symbol = codeArray[i];

				byte[] bars = EanUpcEncoder.GetUpcBars(symbol);
				AddBarsColumns(bars);
				FillBars(bars, true, 0, 1, ColumnCount);

				int endColumn = this.BarcodeGrid.ColumnsDefinition.Count;
				AddText(symbol.ToString(), ColumnCount, endColumn - ColumnCount, 1, 2);
			}

			ColumnCount = this.BarcodeGrid.ColumnsDefinition.Count;

			AddBarsColumns(EanUpcAlgorithm.FinderPattern);
			FillBars(EanUpcAlgorithm.FinderPattern, true, 0, 2, ColumnCount);

			AddHorizontalQuietZone(this.RightQuietZoneWidth);
		}

		/// <summary>
		/// UPC-E expects the 8 characters that DrawBarcode produces. The number-system digit (index
		/// 0) and the check digit (index 7) are printed in the quiet zones, and the check digit
		/// selects through ParityE which of digits 1–6 are mirrored.
		/// </summary>
		private void AddBarsUpcE(string code)
		{
			char[] codeArray = code.ToCharArray();

			// Any first character other than '0' is treated as number system 1.
			bool isNumberSystem1 = !(codeArray[0] == '0');

			this.TextBlock = AddText(codeArray[0].ToString(), 0, this.LeftQuietZoneWidth, 1, 2);

			int ColumnCount = this.BarcodeGrid.ColumnsDefinition.Count;

			AddBarsColumns(EanUpcAlgorithm.FinderPattern);
			FillBars(EanUpcAlgorithm.FinderPattern, true, 0, 2, ColumnCount);

			byte[] parity = EanUpcAlgorithm.ParityE[codeArray[codeArray.Length - 1]];

			for (int i = 1; i < codeArray.Length - 1; i++)
			{
				ColumnCount = this.BarcodeGrid.ColumnsDefinition.Count;
				char symbol = codeArray[i];

				byte[] bars = EanUpcEncoder.GetUpcBars(symbol);
				// Number system 1 inverts the parity table. For system 0, an entry of 0 draws
				// plain bars; for system 1, an entry of 1 does; a non-matching entry draws
				// reversed bars.
				if (parity[i - 1] == (isNumberSystem1 ? 1 : 0))
				{
					AddBarsColumns(bars);

					FillBars(bars, false, 0, 1, ColumnCount);
				}
				else
				{
					byte[] reversedBars = { bars[3], bars[2], bars[1], bars[0] };
					AddBarsColumns(reversedBars);

					FillBars(reversedBars, false, 0, 1, ColumnCount);
				}
				int endColumn = this.BarcodeGrid.ColumnsDefinition.Count;
				AddText(symbol.ToString(), ColumnCount, endColumn - ColumnCount, 1, 2);
			}

			ColumnCount = this.BarcodeGrid.ColumnsDefinition.Count;

			// UPC-E has no middle pattern; its own stop pattern follows digit 6 directly.
			AddBarsColumns(EanUpcAlgorithm.UpcEStopPattern);
			FillBars(EanUpcAlgorithm.UpcEStopPattern, false, 0, 2, ColumnCount);

			ColumnCount = this.BarcodeGrid.ColumnsDefinition.Count;
			AddHorizontalQuietZone(this.RightQuietZoneWidth);

			// Index 7 is the same check digit that selected the parity, because code always has 8
			// characters here.
			AddText(codeArray[7].ToString(), ColumnCount, this.RightQuietZoneWidth, 1, 2);
		}
		#endregion
		#endregion


		#region DependencyProperties
		/// <summary>
		/// Identifies the ShowText dependency property
		/// </summary>
		public static readonly DependencyProperty ShowTextProperty
			= DependencyProperty.Register("ShowText", typeof(bool),
			typeof(XamEanUpcBarcode), new PropertyMetadata(true, OnShowTextChanged));

		/// <summary>
		/// Identifies the CodeType dependency property
		/// </summary>
		public static readonly DependencyProperty CodeTypeProperty
			= DependencyProperty.Register("CodeType", typeof(EanUpcCodeType),
			typeof(XamEanUpcBarcode), new PropertyMetadata(EanUpcCodeType.UpcA, OnCodeTypeChanged));
		#endregion
	}
}
