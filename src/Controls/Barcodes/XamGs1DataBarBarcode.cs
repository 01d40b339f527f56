/*
 * Validates a data string for the selected GS1 DataBar variant and encodes it into runs of module
 * widths through a lazily created encoder. It then lays those runs out as grid columns and rows,
 * where filled cells form the bars. DrawBarcode picks the encoder call from CodeType.
 * DrawBarcodeMatrix then adds the bar rows and a text row, the left quiet zone, the variant's
 * drawing routine and the right quiet zone, and the readable text is spread across the columns
 * that drawing added. Stacked variants create the columns while drawing the upper row, then fill
 * the separator rows and the lower row into those same columns. Changing CodeType resets the quiet
 * zones and the width-to-height ratio before re-arranging.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using Infragistics.Portable.Components;
using Infragistics.Portable.Runtime;
using Infragistics.Portable.Shared;
using Infragistics.Windows.Helpers;


namespace Infragistics.Controls.Barcodes
{
	[WFWidget("UltraGs1DataBarBarcode", IsLicensed = true)]
	internal class XamGs1DataBarBarcode : XamGridBarcode
	{
		#region Members

		/// <summary>
		/// Created on first use by the Gs1DataBarEncoder property and reused by every later call,
		/// so values read from it after an encode come from the same instance.
		/// </summary>
		private Gs1DataBarEncoder _gs1DataBarEncoder;
		/// <summary>
		/// Per-segment run arrays from the last Expanded encoding; DrawBarcode reads up to 21
		/// entries from each of them.
		/// </summary>
		private byte[][] dblPattern;

		#endregion// Members

		#region Constructor

		public XamGs1DataBarBarcode()
		{
			this.DefaultStyleKey = typeof(XamGs1DataBarBarcode);
			// At construction CodeType still holds its default, Omnidirectional, so this sets
			// quiet zones of 1 and a ratio of 33; XDimension is set afterwards.
			this.SetQueitZonesAndDimensionsValues();
			this.XDimension = 0.6;
		}

		#endregion// Constructor

		internal override Infragistics.Win.DataVisualization.BarcodeBase CreateExternalObject()
		{
			return new Infragistics.Win.DataVisualization.UltraGs1DataBarBarcode(this);
		}

		private Gs1DataBarEncoder Gs1DataBarEncoder
		{
			get
			{
				if (this._gs1DataBarEncoder == null)
				{
					// SRP is passed once; the encoder is not rebuilt afterwards.
					this._gs1DataBarEncoder = new Gs1DataBarEncoder(this.SRP);
				}
				return this._gs1DataBarEncoder;
			}
		}

		#region Data

		/// <summary>
		/// Identifies the <see cref="ShowText"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ShowTextProperty = DependencyProperty.Register("ShowText",
			typeof(bool),
			typeof(XamGs1DataBarBarcode),
			new PropertyMetadata(true, OnShowTextChanged));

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

		/// <summary>
		/// Only an arrange pass is rescheduled; the encoded pattern is not touched.
		/// </summary>
		private static void OnShowTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((XamBarcode)d).View.ScheduleArrange();
		}

		#region CodeType

		/// <summary>
		/// Identifies the <see cref="CodeType"/> dependency property
		/// </summary>
		public static readonly DependencyProperty CodeTypeProperty = DependencyProperty.Register("CodeType",
			typeof(GS1CodeType),
			typeof(XamGs1DataBarBarcode),
			new PropertyMetadata(GS1CodeType.Omnidirectional, OnCodeTypeChanged));

		/// <summary>
		/// Returns or sets the code type of the barcode. 
		/// </summary>
		[WFWidgetCategory("Data")]
		public GS1CodeType CodeType
		{
			get
			{
				return (GS1CodeType)this.GetValue(CodeTypeProperty);
			}
			set
			{
				this.SetValue(CodeTypeProperty, value);
			}
		}

		private static void OnCodeTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((XamGs1DataBarBarcode)d).OnCodeTypeChanged((GS1CodeType)e.OldValue, (GS1CodeType)e.NewValue);
		}

		/// <summary>
		/// Dimensions are reset before ArrangeBarcode so that values such as WidthToHeightRatio,
		/// which DrawBarcodeMatrix reads, already match the new code type.
		/// </summary>
		private void OnCodeTypeChanged(GS1CodeType oldValue, GS1CodeType newValue)
		{
			this.SetQueitZonesAndDimensionsValues();
			this.ArrangeBarcode();
		}
		#endregion// CodeType

		#endregion// Data

		#region Methods

		/// <summary>
		/// Runs the base check first and applies the variant rules only when it passes. The five
		/// fixed-length variants need 11 to 13 digits, and Limited also needs a leading 0 or 1:
		/// "123456789012" passes all five, while "223456789012" fails only Limited. Expanded and
		/// any other type accept ASCII text of up to 70 characters when all are digits, or up to 40
		/// otherwise.
		/// </summary>
		protected override bool ValidateData(string data)
		{
			bool result = base.ValidateData(data);

			if (result)
			{
				switch (this.CodeType)
				{
					case GS1CodeType.Omnidirectional:
					case GS1CodeType.StackedOmnidirectional:
					case GS1CodeType.Truncated:
					case GS1CodeType.Stacked:
					case GS1CodeType.Limited:
						{
							result = result && BarcodeAlgorithm.AreCharsValid(data, "0123456789");
							// A wrong length returns false at once; otherwise result carries the
							// digit check from the line above, so a 12-character string containing
							// a letter still fails.
							if (data.Length != 11 && 
								data.Length != 12 && 
								data.Length != 13)
							{
								return false;
							}
							if (this.CodeType == GS1CodeType.Limited)
							{
								if (!data[0].Equals('0'))
								{
									if (!data[0].Equals('1'))
									{
										return false;
									}
								}
							}
						}
						break;
					case GS1CodeType.Expanded:
					default:
						{
							// All is true for an empty string, so an empty value gets the
							// 70-character limit; a single non-digit drops the limit to 40.
							bool isStringContainsOnlyOneDigitChars = data.ToCharArray().All(t => char.IsDigit(t));

							if (!Gs1DataBarAlgorithm.AreAllAscii(data))
							{
								return false;
							}
							if (isStringContainsOnlyOneDigitChars && data.Length > 70)
							{
								return false;
							}
							if (!isStringContainsOnlyOneDigitChars && data.Length > 40)
							{
								return false;
							}
						}
						break;
				}
			}
			return result;
		}

		/// <summary>
		/// Builds the readable text and the run pattern, draws the matrix, then places the text
		/// under the columns the matrix added. For non-Expanded types the text is "(01)" + data +
		/// check digit, so "123456789012" becomes "(01)123456789012" followed by the digit from
		/// Gs1Helper.
		/// </summary>
		protected override void DrawBarcode()
		{
			string data = this.Data;
			string barCodeForText;

			if (this.CodeType != GS1CodeType.Expanded)
			{
				barCodeForText = ("(01)" + data) + Gs1Helper.GenerateCheckDigit(this.Data);
			}
			else
			{
				barCodeForText = data;
			}

			byte[] dataPattern;

			switch (this.CodeType)
			{
				case GS1CodeType.Omnidirectional:
				case GS1CodeType.StackedOmnidirectional:
				case GS1CodeType.Truncated:
				case GS1CodeType.Stacked:
					// The four RSS-14 based variants share one encoding and differ only in how
					// DrawBarcodeMatrix lays the pattern out.
					dataPattern = Gs1DataBarEncoder.EncodeRss14(data);
					break;
				case GS1CodeType.Limited:
					dataPattern = Gs1DataBarEncoder.EncodeRssLimited(data);
					break;
				case GS1CodeType.Expanded:
					try
					{
						// A null result ends drawing without a message. An ArgumentException is
						// reported through ErrorMessage, and the grid is cleared before returning.
						this.dblPattern = this.Gs1DataBarEncoder.EncodeRssExtended(data);
						if (this.dblPattern == null)
						{
							return;
						}
					}
					catch (ArgumentException exception)
					{
						this.ErrorMessage(exception.Message);
						this.ClearBarcodeGrid();
						return;
					}
					// Flattens the segment arrays: each pair of segments shares one dblPattern
					// entry and contributes 21 runs, and an odd final segment contributes 13 runs
					// from the next entry. With 5 segments the loop copies entries 0 and 1 (42
					// runs) and stops with segmentIterator at 4, so the tail adds 13 from entry 2
					// for 55 runs. With 4 segments it copies 42 runs and skips the tail.
					// CompactData then cuts the unused zeros.
					dataPattern = new byte[508];

					if (this.Gs1DataBarEncoder.Segments > 0)
					{
						int patternIndex = 0;
						int segmentIterator = 0;

						for (; segmentIterator < (this.Gs1DataBarEncoder.Segments - 1); segmentIterator = segmentIterator + 2)
						{
							for (int k = 0; k < 21; k++)
							{
								dataPattern[patternIndex++] = this.dblPattern[segmentIterator / 2][k];
							}
						}
						if (segmentIterator == (this.Gs1DataBarEncoder.Segments - 1))
						{
							for (int l = 0; l < 13; l++)
							{
								dataPattern[patternIndex++] = this.dblPattern[segmentIterator / 2][l];
							}
						}
						dataPattern = CompactData(dataPattern);
					}
					break;
				// Any other type is marked invalid, and nothing is drawn or labelled.
				default:
					this.IsValid = false;
					return;
			}

			// The column counts before and after drawing bound the text span, which therefore
			// includes both quiet zones. The text goes in the last row, the auto-height row
			// DrawBarcodeMatrix adds.
			int startColForText = this.BarcodeGrid.ColumnsDefinition.Count;
			this.DrawBarcodeMatrix(dataPattern);
			int endColForText = this.BarcodeGrid.ColumnsDefinition.Count;
			this.TextBlock = AddText(barCodeForText, startColForText, endColForText - startColForText, this.BarcodeGrid.RowsDefinition.Count - 1, 1);
		}

		protected override string GetDesignTimeFakeData()
		{
			return "123456789012";
		}

		protected override bool ShouldShowText()
		{
			return this.ShowText;
		}

		/// <summary>
		/// Rows are added before any columns so the drawing routines can address them by index.
		/// Single-row types get one star row sized by WidthToHeightRatio. Stacked gets 5:1:7 for
		/// upper bars, separator and lower bars, and StackedOmnidirectional gets 33:1:1:1:33 with
		/// three separator rows. The text row always comes last, which DrawStackedPattern relies on
		/// when it uses RowsDefinition.Count - 2 for the lower bars.
		/// </summary>
		private void DrawBarcodeMatrix(byte[] dataPattern)
		{
			#region create rows

			switch (this.CodeType)
			{
				case GS1CodeType.Omnidirectional:
				case GS1CodeType.Expanded:
				case GS1CodeType.Truncated:
				case GS1CodeType.Limited:
					this.AddRow(this.WidthToHeightRatio, GridUnitType.Star);
					break;
				case GS1CodeType.Stacked:
					this.AddRow(5d, GridUnitType.Star);
					this.AddRow(1d, GridUnitType.Star);
					this.AddRow(7d, GridUnitType.Star);
					break;
				case GS1CodeType.StackedOmnidirectional:
					this.AddRow(33d, GridUnitType.Star);
					this.AddRow(1d, GridUnitType.Star);
					this.AddRow(1d, GridUnitType.Star);
					this.AddRow(1d, GridUnitType.Star);
					this.AddRow(33d, GridUnitType.Star);
					break;
			}

			double fontHeight = View.GetResolvedFontHeight();

			// Auto row for the text, sized as the font height plus twice XDimension.
			this.AddRow(fontHeight + (2d * this.XDimension), GridUnitType.Auto);

			#endregion

			this.AddHorizontalQuietZone(this.LeftQuietZoneWidth);

			// Expanded is drawn here as a single row from the flattened pattern built in
			// DrawBarcode.
			switch (this.CodeType)
			{
				case GS1CodeType.Omnidirectional:
				case GS1CodeType.Expanded:
				case GS1CodeType.Truncated:
				case GS1CodeType.Limited:
					DrawPattern(dataPattern);
					break;
				case GS1CodeType.Stacked:
					DrawStackedPattern(dataPattern);
					break;
				case GS1CodeType.StackedOmnidirectional:
					DrawStackedOmnidirectionalPattern(dataPattern);
					break;
			}

			this.AddHorizontalQuietZone(this.RightQuietZoneWidth);
		}


		private void DrawExtendedStackedPattern(byte[] dataPattern)
		{
			int startCol = this.BarcodeGrid.ColumnsDefinition.Count;

			byte[][] joinedSegments = new byte[this.Gs1DataBarEncoder.ExpandedStackedRows][];

			for (int currentRow = 0; currentRow < this.Gs1DataBarEncoder.ExpandedStackedRows; currentRow++)
			{
				byte[] encSegment1 = CompactData(this.dblPattern[currentRow * 2]);
				byte[] encSegment2 = CompactData(this.dblPattern[(currentRow * 2) + 1]);
				int joinedSegmentsLength = encSegment1.Length + encSegment2.Length;

				joinedSegments[currentRow] = new byte[joinedSegmentsLength];

				for (int j = 0; j < encSegment1.Length; j++)
				{
					joinedSegments[currentRow][j] = encSegment1[j];
				}
				for (int k = 0; k < encSegment2.Length; k++)
				{
					joinedSegments[currentRow][encSegment1.Length + k] = encSegment2[k];
				}
			}
			this.AddColumns(1d);
			this.AddColumns(1d);
			this.FillCell(this.BarcodeGrid.ColumnsDefinition.Count, 1, 0, 1);

			bool isWhite = false;
			foreach (byte nubmerOfBlocks in joinedSegments[0])
			{
				for (byte k = 0; k < nubmerOfBlocks; k++)
				{
					if (isWhite)
					{
                        this.AddColumns(1d);
						this.FillCell(this.BarcodeGrid.ColumnsDefinition.Count, 1, 0, 1);
					}
					else
					{
						this.AddColumns(1d);
					}
				}
				isWhite = !isWhite;
			}
			int rightFinderStartCol = this.BarcodeGrid.ColumnsDefinition.Count;
			for (byte trailer = 0; trailer < 2; trailer = (byte)(trailer + 1))
			{
				if (isWhite)
				{
                    this.AddColumns(1d);
					this.FillCell(this.BarcodeGrid.ColumnsDefinition.Count, 1, 0, 1);
				}
				else
				{
					this.AddColumns(1d);
				}
				isWhite = !isWhite;
			}

			for (int i = 1; i < this.Gs1DataBarEncoder.ExpandedStackedRows; i++)
			{
				bool drawFinderPatternsFromRightToLeft;
				int finderPatternStartRow = i + ((i - 1) * 3);
				int finderPatternStartWidth;

				if ((this.Gs1DataBarEncoder.Segments % 4) <= 2)
				{
					finderPatternStartWidth = startCol + 1;
					drawFinderPatternsFromRightToLeft = false;
				}
				else
				{
					finderPatternStartWidth = startCol;
					drawFinderPatternsFromRightToLeft = true;
				}
				FillSeparatorPattern(dataPattern, joinedSegments[i - 1], joinedSegments[i], startCol, finderPatternStartWidth, finderPatternStartRow);
				finderPatternStartRow += 3;
				FillBars(Gs1DataBarAlgorithm.FinderPattern, drawFinderPatternsFromRightToLeft, finderPatternStartRow, 1, finderPatternStartWidth);
				FillBars(joinedSegments[i], drawFinderPatternsFromRightToLeft, finderPatternStartRow, 1, finderPatternStartWidth + 2);
				rightFinderStartCol = (i == (this.Gs1DataBarEncoder.ExpandedStackedRows - 1)) ? (GetColumnsNumber(joinedSegments[i]) + 2 + this.LeftQuietZoneWidth) : rightFinderStartCol;
				drawFinderPatternsFromRightToLeft = (rightFinderStartCol % 2) == 0 && drawFinderPatternsFromRightToLeft;
				FillBars(Gs1DataBarAlgorithm.FinderPattern, drawFinderPatternsFromRightToLeft, finderPatternStartRow, 1, rightFinderStartCol);
			}
		}

		/// <summary>
		/// Sum of all run widths, that is, the number of module columns the pattern spans; {3,1,2}
		/// gives 6.
		/// </summary>
		private static int GetColumnsNumber(byte[] patternArray)
		{
			return patternArray.Sum(weight => weight);
		}

		/// <summary>
		/// Uses the same layout as Stacked; its three separator rows come from
		/// FillSeparatorPattern, which chooses its branch by CodeType.
		/// </summary>
		private void DrawStackedOmnidirectionalPattern(byte[] dataPattern)
		{
			this.DrawStackedPattern(dataPattern);
		}

		/// <summary>
		/// Splits the runs into equal halves. The upper half is drawn in row 0 and creates the
		/// columns one module at a time; the lower half is then filled into those same columns in
		/// the row above the text row. With an odd total length the last run belongs to neither
		/// half.
		/// </summary>
		private void DrawStackedPattern(byte[] dataPattern)
		{
			int barcodeStartCol = this.BarcodeGrid.ColumnsDefinition.Count;
			int halfLegnth = dataPattern.Length / 2;
			byte[] upperPattern = new byte[halfLegnth];
			byte[] lowerPattern = new byte[halfLegnth];

			for (int i = 0; i < halfLegnth; i++)
			{
				upperPattern[i] = dataPattern[i];
				lowerPattern[i] = dataPattern[halfLegnth + i];
			}
			int startCol = this.BarcodeGrid.ColumnsDefinition.Count;
			this.AddColumns(2d);
			this.FillBars(Gs1DataBarAlgorithm.FinderPattern, false, 0, 1, startCol);
			bool isWhite = false;
			// Runs alternate between columns left empty and columns filled in row 0, starting
			// empty.
			foreach (byte patternElement in upperPattern)
			{
				for (byte k = 0; k < patternElement; k++)
				{
					startCol = this.BarcodeGrid.ColumnsDefinition.Count;
					if (isWhite)
					{
						this.AddColumns(1);
						this.FillCell(startCol, 1, 0, 1);
					}
					else
					{
						this.AddColumns(1);
					}
				}
				isWhite = !isWhite;
			}
			// Remembered so the lower row's right finder starts at the same column as the upper
			// row's right finder.
			int patternFinderStartCol1 = this.BarcodeGrid.ColumnsDefinition.Count;
			startCol = this.BarcodeGrid.ColumnsDefinition.Count;
			this.AddColumns(2d);
			this.FillBars(Gs1DataBarAlgorithm.FinderPattern, true, 0, 1, startCol);
			// Separator rows are filled after the upper row exists, because their lengths are
			// clipped to the current column count.
			this.FillSeparatorPattern(dataPattern, upperPattern, lowerPattern, barcodeStartCol, barcodeStartCol, 1);
			int patternFinderRow = this.BarcodeGrid.RowsDefinition.Count - 2;
			this.FillBars(Gs1DataBarAlgorithm.FinderPattern, true, patternFinderRow, 1, barcodeStartCol);
			// When each half has an odd number of runs, the lower data runs are drawn with the
			// reverse flag set.
			this.FillBars(lowerPattern, (halfLegnth % 2) != 0, patternFinderRow, 1, barcodeStartCol + 2);
			this.FillBars(Gs1DataBarAlgorithm.FinderPattern, false, patternFinderRow, 1, patternFinderStartCol1);
		}

		/// <summary>
		/// Single-row layout: left finder, data runs and right finder, each added as columns and
		/// then filled in row 0. The right finder gets the reverse flag only when the data has an
		/// odd number of runs.
		/// </summary>
		private void DrawPattern(byte[] dataPattern)
		{
			int startCol = this.BarcodeGrid.ColumnsDefinition.Count;
			this.AddBarsColumns(Gs1DataBarAlgorithm.FinderPattern);
			this.FillBars(Gs1DataBarAlgorithm.FinderPattern, false, 0, 1, startCol);

			startCol = this.BarcodeGrid.ColumnsDefinition.Count;
			this.AddBarsColumns(dataPattern);
			this.FillBars(dataPattern, false, 0, 1, startCol);

			startCol = this.BarcodeGrid.ColumnsDefinition.Count;
			this.AddBarsColumns(Gs1DataBarAlgorithm.FinderPattern);
			this.FillBars(Gs1DataBarAlgorithm.FinderPattern, (dataPattern.Length % 2) != 0, 0, 1, startCol);
		}

		/// <summary>
		/// Returns the runs before the first zero, so {3,1,2,0,0} gives {3,1,2}. An array with no
		/// zero is copied whole, and null yields an empty array.
		/// </summary>
		private static byte[] CompactData(byte[] dataPattern)
		{
			if ( dataPattern == null )
				return new byte[0];

			int dataPatternLength = 0;
			while (dataPatternLength < dataPattern.Length && dataPattern[dataPatternLength] != 0)
			{
				dataPatternLength++;
			}

			byte[] result = new byte[dataPatternLength];

			for (int i = 0; i < dataPatternLength; i++)
			{
				result[i] = dataPattern[i];
			}
			return result;
		}

		/// <summary>
		/// StackedOmnidirectional fills three consecutive rows from startRow. The first is a
		/// separator built from the upper runs. The second starts with a run of 5 followed by
		/// single-module runs, clipped to the column count minus 2. The third is a separator built
		/// from the lower runs. Stacked fills one row, always row 1, from the whole data pattern.
		/// Other types draw no separator.
		/// </summary>
		private void FillSeparatorPattern(byte[] dataPattern, byte[] upRowPattern, byte[] lowerRowPattern, int startColFirstPattern, int startColSecondPattern, int startRow)
		{ 
			switch (this.CodeType)
			{
				case GS1CodeType.StackedOmnidirectional:
					byte[] sidePattern = new byte[this.BarcodeGrid.ColumnsDefinition.Count - 2];
					sidePattern[0] = 5;
					for (int i = 1; i < (this.BarcodeGrid.ColumnsDefinition.Count - 2); i++)
					{
						sidePattern[i] = 1;
					}
					// startRow++ uses the current row and then advances, so the three calls land
					// on startRow, startRow + 1 and startRow + 2.
					FillBars(GetStackedOmnidirectionalSeparatorPattern(upRowPattern, true), false, startRow++, 1, startColFirstPattern);
					FillBars(FixGuardBarsOfSeparatorPattern(sidePattern), false, startRow++, 1, startColFirstPattern);
					FillBars(GetStackedOmnidirectionalSeparatorPattern(lowerRowPattern, false), false, startRow, 1, startColSecondPattern);
					break;

				case GS1CodeType.Stacked:
					FillBars(GetStackedSeparatorPattern(dataPattern), false, 1, 1, startColFirstPattern);
					break;
			}
		}

		/// <summary>
		/// Builds a separator row of up to 50 entries from one row's runs. Starting from 2, the
		/// first runs are merged until their sum exceeds 4. The merged width is written as one run,
		/// or as a 4 plus the remainder, depending on isFirstBarWhite and the parity of the runs
		/// consumed. For runs {1,1,3}, 3 runs are consumed with sum 7, so with isFirstBarWhite the
		/// head becomes {4,3}. Remaining runs are copied, with rewriting wherever three consecutive
		/// runs sum to 13, and the end is closed the same way before clipping to the grid width.
		/// </summary>
		private byte[] GetStackedOmnidirectionalSeparatorPattern(byte[] pattern, bool isFirstBarWhite)
		{
			int barNumber;
			int segmentNumber;
			byte patternSum = 0;
			byte[] fixedPattern = new byte[50];
			for (barNumber = 0, patternSum = 2; patternSum <= 4; patternSum = (byte)(patternSum + pattern[barNumber++]))
			{ }

			if ((isFirstBarWhite && (barNumber & 1) == 1) || (!isFirstBarWhite && (barNumber & 1) == 0))
			{
				fixedPattern[0] = (byte)4;
				fixedPattern[1] = (byte)(patternSum - 4);
				segmentNumber = 2;
			}
			else
			{
				fixedPattern[0] = patternSum;
				segmentNumber = 1;
			}

			while (barNumber < pattern.Length && segmentNumber < fixedPattern.Length)
			{
				fixedPattern[segmentNumber] = pattern[barNumber];
				// The barNumber + 3 bound keeps the three-run lookahead and the increments inside
				// the branch within the array.
				if (barNumber + 3 < pattern.Length && pattern[barNumber] + pattern[barNumber + 1] + pattern[barNumber + 2] == 13)
				{
					int i;
					// At an odd segment position, the first two runs of the triple are each
					// expanded into single-module entries. When an expanded run has an even width,
					// the following run is added onto the last written entry instead of starting a
					// new one.
					if ((segmentNumber & 1) == 1)
					{
						for (i = 0; i < pattern[barNumber]; i++)
						{
							fixedPattern[segmentNumber + i] = 1;
						}
						segmentNumber += i - 1;
						if ((i & 1) == 0)
						{
							barNumber++;
							fixedPattern[segmentNumber] += pattern[barNumber];
						}
						else
						{
							barNumber++;
							segmentNumber++;
							fixedPattern[segmentNumber] = pattern[barNumber];
						}
						barNumber++;
						segmentNumber++;
						for (i = 0; i < pattern[barNumber]; i++)
						{
							fixedPattern[segmentNumber + i] = 1;
						}
						segmentNumber += i - 1;
						if ((i & 1) == 0)
						{
							barNumber++;
							fixedPattern[segmentNumber] += pattern[barNumber];
						}
						else
						{
							barNumber++;
							segmentNumber++;
							fixedPattern[segmentNumber] = pattern[barNumber];
						}
					}
					else
					{
						barNumber++;
						if (pattern[barNumber] > 1)
						{
							segmentNumber++;
							for (i = 0; i < pattern[barNumber]; i++)
							{
								fixedPattern[segmentNumber + i] = 1;
							}
							segmentNumber += i - 1;
							if ((i & 1) == 0)
							{
								barNumber++;
								fixedPattern[segmentNumber] += pattern[barNumber];
							}
							else
							{
								barNumber++;
								segmentNumber++;
								fixedPattern[segmentNumber] = pattern[barNumber];
							}
						}
						else
						{
							barNumber++;
							fixedPattern[segmentNumber] = 10;
							fixedPattern[segmentNumber + 1] = 1;
							fixedPattern[segmentNumber + 2] = 2;
							segmentNumber += 2;
						}
					}
				}
				barNumber++;
				segmentNumber++;
			}
			// Walks back from the last written entry until the tail sum, starting from 2, exceeds
			// 4. It then writes that tail as one run, or as the remainder followed by 4, depending
			// on the parity of the index where the walk stopped.
			patternSum = (byte)2;
			segmentNumber--;
			while (patternSum <= 4)
			{
				patternSum = (byte)(patternSum + fixedPattern[segmentNumber--]);
			}
			if ((segmentNumber & 1) == 0)
			{
				segmentNumber += 2;
				fixedPattern[segmentNumber - 1] = (byte)(patternSum - 4);
				fixedPattern[segmentNumber] = (byte)4;
			}
			else
			{
				segmentNumber++;
				fixedPattern[segmentNumber] = patternSum;
			}
			return FixGuardBarsOfSeparatorPattern(fixedPattern);
		}

		private byte[] GetStackedSeparatorPattern(byte[] pattern)
		{
			byte[] fullSeparatorPattern = GetFullSeparatorPattern(pattern);
			return FixGuardBarsOfSeparatorPattern(fullSeparatorPattern);
		}

		/// <summary>
		/// Keeps leading runs while the running total stays within the column count minus 2 and no
		/// zero run is reached. With 52 columns the limit is 50, so {4,10,30,8} keeps {4,10,30}
		/// because adding 8 gives 52. The limit depends on the columns present when the method is
		/// called.
		/// </summary>
		private byte[] FixGuardBarsOfSeparatorPattern(byte[] originalSeparatorPattern)
		{
			int patternLength = 0;
			int i = 0;
			int patternSum = 0;
			while (originalSeparatorPattern.Length != i)
			{
				patternSum += originalSeparatorPattern[i];
				if (patternSum > (this.BarcodeGrid.ColumnsDefinition.Count - 2) || originalSeparatorPattern[i] == 0)
				{
					break;
				}
				i++;
			}
			byte[] fixedSeparatorPattern = new byte[i];
			for (patternLength = 0; patternLength < fixedSeparatorPattern.Length; patternLength++)
			{
				fixedSeparatorPattern[patternLength] = originalSeparatorPattern[patternLength];
			}
			return fixedSeparatorPattern;
		}

		/// <summary>
		/// Builds a Stacked separator by walking 46 modules of two run sequences at once, one
		/// starting at index 0 and one at index 21. Where the two current run indices differ in
		/// parity, a single-module entry is written; where they agree, modules are collected in
		/// charCount and written as runs. The result starts and ends with 1,1 borders before its
		/// head and tail are regrouped. Unused entries stay zero and are later trimmed by
		/// FixGuardBarsOfSeparatorPattern.
		/// </summary>
		private static byte[] GetFullSeparatorPattern(byte[] pattern)
		{
			byte[] newPattern = new byte[50];
			byte pattern1SegnentIterator = 0;
			byte pattern2SegmentIterator = 21;
			int newPatternSegmentIterator = 2;
			int pattern1SymbolCount = 0;
			int pattern2SymbolCount = 0;
			byte charCount = 0;
			int i = 0;
			byte pattSum = 0;
			// Add the first border
			newPattern[0] = newPattern[1] = 1;
			while (i < 46)
			{
				// Advance the next bytes if necessary
				if (pattern1SymbolCount == 0)
				{
					pattern1SymbolCount = pattern[pattern1SegnentIterator++];
				}

				if (pattern2SymbolCount == 0)
				{
					pattern2SymbolCount = pattern[pattern2SegmentIterator++];
				}

				if ((((pattern1SegnentIterator - pattern2SegmentIterator) & 1) == 1))
				{
					// If there is a color change, insert an element in the border pattern
					if (charCount > 0)
					{
						newPattern[newPatternSegmentIterator++] = charCount;
						charCount = 0;
					}
					newPattern[newPatternSegmentIterator++] = 1;
				}
				else
				{
					// If there is no color change ...
					if (charCount == 0)
					{
						if (((pattern1SegnentIterator - newPatternSegmentIterator) & 1) == 0)
						{
							charCount = 1;
						}
						else
						{
							newPatternSegmentIterator--;
							charCount = 2;

						}
					}
					else //.. and the space to the right is the color of the pattern, then write also a white
						if (((pattern1SegnentIterator - newPatternSegmentIterator) & 1) == 1)
						{
							newPattern[newPatternSegmentIterator++] = charCount;
							charCount = 1;
						}
						else// count the spaces
						{
							charCount++;
						}

				}
				i++;
				pattern1SymbolCount--;
				pattern2SymbolCount--;
			}
			// Add last limiters
			newPattern[newPatternSegmentIterator] = newPattern[newPatternSegmentIterator + 1] = 1;
			int lastSegmentIterator = newPatternSegmentIterator;
			// Sums head entries until the total exceeds 4. For {1,1,1,2,...} it stops after 4
			// entries with 5, and the even count writes {4,1}. The following loop shifts the
			// remaining entries down behind the new head.
			for (pattSum = 0, i = 0; pattSum <= 4; pattSum = (byte)(pattSum + newPattern[i]), i++)
			{ }
			if ((i & 1) == 0)
			{
				newPattern[0] = 4;
				newPattern[1] = (byte)(pattSum - 4);
				newPatternSegmentIterator = 2;
			}
			else
			{
				newPattern[0] = pattSum;
				newPatternSegmentIterator = 1;
			}
			while (i < lastSegmentIterator + 2)
			{
				newPattern[newPatternSegmentIterator] = newPattern[i];
				i++;
				newPatternSegmentIterator++;
			}
			newPatternSegmentIterator--;
			// Calculate the value of the last pattern of black
			for (pattSum = 0; pattSum <= 4; pattSum = (byte)(pattSum + newPattern[newPatternSegmentIterator]), newPatternSegmentIterator--)
			{ }
			if ((newPatternSegmentIterator & 1) == 0)
			{
				// If the last two characters  are black
				newPatternSegmentIterator += 2;
				newPattern[newPatternSegmentIterator - 1] = (byte)(pattSum - 4);
				newPattern[newPatternSegmentIterator] = (byte)4;
			}
			else
			{
				// Normal case: the last character is white .
				newPatternSegmentIterator++;
				newPattern[newPatternSegmentIterator] = pattSum;
			}
			return newPattern;
		}

		/// <summary>
		/// Every variant gets quiet zones of 1. The ratio differs by type: 33 for Omnidirectional,
		/// 34 for Expanded, 10 for Limited, 13 for Stacked, 69 for StackedOmnidirectional, and
		/// Truncated falls to the default of 13.
		/// </summary>
		private void SetQueitZonesAndDimensionsValues()
		{
			this.LeftQuietZoneWidth = 1;
			this.RightQuietZoneWidth = 1;

			switch (this.CodeType)
			{
				
				case GS1CodeType.Expanded :
					this.WidthToHeightRatio = 34;
					break;
				case GS1CodeType.Limited :
					this.WidthToHeightRatio = 10;
					break;
				case GS1CodeType.Omnidirectional :
					this.WidthToHeightRatio = 33;
					break;
				case GS1CodeType.Stacked :
					this.WidthToHeightRatio = 13;
					break;
				case GS1CodeType.StackedOmnidirectional :
					this.WidthToHeightRatio = 69;
					break;
				default:
					this.WidthToHeightRatio = 13;
					break;
			}
		}
		#endregion
	}
}
