using System;
using Infragistics.Controls;
using System.Text;
using Infragistics.Portable.Components;
using Infragistics.Portable.Runtime;
namespace Infragistics.Controls.Barcodes
{
	/// <summary>
	/// This object encapsulates the internal barcode object.
	/// </summary>
	[WFWidget("UltraPdf417Barcode", IsLicensed=true)]
	internal class XamPdf417Barcode : XamGridBarcode
	{
		#region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="XamPdf417Barcode"/> class.
        /// </summary>
		public XamPdf417Barcode()
		{
			this.DefaultStyleKey = typeof(XamPdf417Barcode);

			// set initial XDimension

            this.XDimension = .33;

			// Rounding to three decimals can leave the module just under one device pixel, so the
			// pixel count is stepped up by 0.01 until one module is at least one pixel wide. The
			// loop does not run when 0.33 mm already reaches a pixel.
			double xDimension = 1;
            while (MeasureHelper.GetXPixels(this.XDimension) < 1)
            {
                this.XDimension = Math.Round(MeasureHelper.GetXMilimeters(xDimension), 3);
				xDimension = xDimension + 0.01;
			}
		}

		#endregion

		#region Overrides

        /// <summary>
        /// Validates the data in the <see cref="XamGridBarcode.Data"/> property.
        /// </summary>
        /// <param name="data">Data to validate.</param>
        /// <returns>True if data is valid, false otherwise.</returns>
		protected override bool ValidateData(string data)
		{
            bool valid = base.ValidateData(data);

			if (!valid)
				return false;

			// check supported symbols
			if (!IsDataSupported(data))
			{
				return false;
			}

			// decide the limitations message for length
			int errorCorrectionValue = Pdf417Algorithm.GetErrorCorrectionCodewordCount((int)this.ErrorCorrectionLevel);

			// max is the codewords left for data after error correction. Each mode scales it by
			// its own characters-per-codeword factor: with 16 error correction codewords, max =
			// 909, giving Byte floor(1090.8 - 2) = 1088, Numeric floor(2663.37) = 2663 and Text
			// 1818.
			int max = 925 - errorCorrectionValue;
			int maxLength = 0;

			switch (this.EncodingMode)
			{
				case CompactionMode.Byte:
					maxLength = (int)(Math.Floor((max * 1.2) - 2));
					break;
				case CompactionMode.Numeric:
					maxLength = (int)Math.Floor(max * 2.93);
					break;
				case CompactionMode.Text:
					maxLength = max * 2;
					break;
				// Without a fixed mode the cap is 5420 characters whatever the error correction
				// level.
				case CompactionMode.Unspecified:
				default:
					maxLength = 2710 * 2;
					break;
			}

			if ((data.Length > maxLength) || !valid)
			{
				return false;
			}

			return true;
		}


        /// <summary>
        /// Checks if the data is of supported charge-set.
        /// </summary>
        /// <param name="text">Data to check.</param>
        /// <returns>True if the data is supported, false otherwise.</returns>
		private static bool IsDataSupported(string text)
		{
			char[] data = text.ToCharArray();

			foreach (char item in data)
			{
				// Only characters 0 to 255 are accepted; an empty string passes.
				if (item >= 256)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Validates the parameters for this barcode(not including <see cref="XamGridBarcode.Data"/>)
		/// </summary>
		/// <returns>True if parameters are valid, false otherwise</returns>
		protected override bool ValidateParameters()
		{
			bool valid = base.ValidateParameters();

			if (IsNullValue(this.Columns) == false)
			{
				// Once valid is false it stays false; later checks only narrow it.
				valid = valid && Pdf417Algorithm.IsColumnInRange(this.Columns.Value);
			}

			if (IsNullValue(this.Rows) == false)
			{
				valid = valid && Pdf417Algorithm.IsRowInRange(this.Rows.Value);
			}

			// Each dimension can be in range while their product still exceeds 928, so the pair is
			// checked as well.
			if (IsNullValue(this.Rows) == false && IsNullValue(this.Columns) == false)
				if (this.Rows.Value * this.Columns.Value > 928)
				{
					valid = false;
				}

			if (this.AspectRatio != null)
			{
				valid = valid && Pdf417Algorithm.IsAspectRatioValid(this.AspectRatio.Value);
			}

			return valid;
		}

		#endregion

		#region Code Generation

        /// <summary>
        /// Draws the barcode matrix for this barcode.
        /// </summary>
		protected override void DrawBarcode()
		{
			try
			{
				Pdf417ErrorCorrectionLevel ecLevel = this.ErrorCorrectionLevel;
				// The encoder receives ecLevel by reference and may hand back a different level,
				// for example when the minimum level is used.
				string messageEncoded = this.Encoder.GenerateBarcodeMsg(this.Data, this.EncodingMode, ref ecLevel, this.UseMinimumErrorCorrectionLevel, new SizeSettings(this.Columns, this.Rows, this.AspectRatio), this.XDimension);
				// An empty result draws nothing and leaves the grid as it is.
				if (string.IsNullOrEmpty(messageEncoded) == false)
				{
					// Writing the level back fires its change callback, which rearranges the
					// barcode, so it is written only when it differs.
					if (!ErrorCorrectionLevel.Equals(ecLevel))
						this.ErrorCorrectionLevel = ecLevel;

					// paint barcode
					this.DrawBarcodeMatrix(messageEncoded);
				}
			}
			catch (ArgumentException ex)
			{
				// Only an ArgumentException from encoding is reported and clears the grid; other
				// exceptions propagate.
				this.ErrorMessage(ex);
				ClearBarcodeGrid();
			}
		}

		/// <summary>
		/// Gets a string that will be displayed when <see cref="XamGridBarcode.Data"/> is not set(or empty).
		/// </summary>
		/// <returns></returns>
		/// <remarks>
		/// When the barcode is UI only and is not bound to any data, then at design-time, we need to
		/// show some data/string to draw a barcode. This method gets that string.
		/// </remarks>
		protected override string GetDesignTimeFakeData()
		{
			return "Pdf 417";
		}

		#region Draw Barcode Internal
		private bool areColumnsAdded;

		/// <summary>
		/// Draws the pdf417 barcode matrix to the barcode
		/// </summary>
		/// <param name="msg"></param>
		private void DrawBarcodeMatrix(string msg)
		{
			// The leading quiet zones must exist before the bars so the offsets of 2 used for bars
			// line up; the trailing zones are appended after the last bar row and column.
			this.AddVerticalQuietZone( 2);
			this.AddHorizontalQuietZone(2);

			// draw the bars
			this.EncodeCodewordsIntoBars(msg);

			// final quiet zone
			this.AddHorizontalQuietZone(2);
			this.AddVerticalQuietZone(2);
		}


        /// <summary>
        /// Encodes PDF417 codewords into bar by call the painting methods
        /// </summary>
        /// <param name="codewords">Codeword to paint</param>
		private void EncodeCodewordsIntoBars(string codewords)
		{
			int codeIndex = 0;

			int errorCorrectionLevel = (int)this.ErrorCorrectionLevel;

			// Reset on every call so the columns are added once per drawing.
			this.areColumnsAdded = false;
			// paint bars and spaces
			for (int y = 0; y < Encoder.CodeRowsNumber; y++)
			{
				// add required rows in imageHeight

                this.AddRow(1.0, System.Windows.GridUnitType.Star);

                // The grid columns are the same for every row, so they are added only with the
                // first row. Width in modules is 17 start + 17 left indicator + 17 per data column
                // + 17 right indicator + 18 stop; with 3 data columns that is 17 * 6 + 18 = 120.
                if (this.areColumnsAdded == false)
				{
                    // starting column bits = 17
                    // Start row     = 130728
                    AddColumns(17);
                    AddColumns(17);

                    for (int x = 0; x < Encoder.CodeColumnsNumber; x++)
					{
                        this.AddColumns(17);
					}
                    this.AddColumns(17);
                    // Stop row      = 260649
                    this.AddColumns(18);

                    this.areColumnsAdded = true;
				}
			}

			for (int y = 0; y < Encoder.CodeRowsNumber; y++)
			{
                // Rows cycle through the three clusters, so the same codeword is drawn with a
                // different pattern depending on y mod 3.
                int mod = y % 3;
                int[] cluster = Pdf417Encoder.Clusters[mod];
                int leftRowIndicator = 0;
				int rightRowIndicator = 0;

                switch (mod)
				{
                    case 0: 
						{
							// The three indicator values rotate between left and right by row mod
							// 3: (rows-1)/3, level*3 + (rows-1)%3, and columns-1, each offset by
							// 30 per group of three rows. With 10 rows, 4 columns and level 2, row
							// 4 has mod 1, giving left 30 + 6 + 0 = 36 and right 30 + 3 = 33.
							leftRowIndicator = 30 * (y / 3) + ((Encoder.CodeRowsNumber - 1) / 3);
                            rightRowIndicator = 30 * (y / 3) + Encoder.CodeColumnsNumber - 1;
							break;
						}
                    case 1: 
						{
                            leftRowIndicator = 30 * (y / 3) + errorCorrectionLevel * 3 + ((Encoder.CodeRowsNumber - 1) % 3);
							rightRowIndicator = 30 * (y / 3) + ((Encoder.CodeRowsNumber - 1) / 3);
							break;
						}
					case 2:
					default:
                        {
                            leftRowIndicator = 30 * (y / 3) + Encoder.CodeColumnsNumber - 1;
                            rightRowIndicator = 30 * (y / 3) + errorCorrectionLevel * 3 + ((Encoder.CodeRowsNumber - 1) % 3);
							break;
						}
				}

                // Bars start at column 2 and row y + 2 because the leading quiet zones take the
                // first two grid columns and rows.
                int startColumn = 2;

				// Start Row
                this.EncodeChar(130728, 17, y + 2, startColumn);
                startColumn += 17;
				// left pattern
                this.EncodeChar(cluster[leftRowIndicator], 17, y + 2, startColumn);

                startColumn += 17;

				for (int x = 0; x < Encoder.CodeColumnsNumber; x++)
				{
                    // Each character of the message is a codeword index into the cluster.
                    // codeIndex runs across the whole message row by row, so the message must hold
                    // at least CodeRowsNumber * CodeColumnsNumber characters.
                    this.EncodeChar(cluster[(int)codewords[codeIndex++]], 17, y + 2, startColumn);

                    startColumn += 17;
				}

				//Right pattern
                this.EncodeChar(cluster[rightRowIndicator], 17, y + 2, startColumn);

				// Stop row
                startColumn += 17;

                this.EncodeChar(260649, 18, y + 2, startColumn);
			}
		}

		private void EncodeChar(int pattern, int len, int startRow, int startColumn)
		{
			int mask = 1 << (len - 1);

			bool isFirstBar = (pattern & mask) != 0;

            // isBar starts equal to the first cell's status, so the first pass through the loop
            // never emits an empty run.
            bool isBar = ((pattern & mask) != 0) == isFirstBar;

			int columnSpan = 0;

			for (int i = 0; i < len; i++)
			{
                // A cell is true when its bit matches the pattern's leading bit, so the flag
                // handed to FillCell marks runs equal to the first bit, not simply set bits. Bits
                // are read from the highest of the len bits downward.
                bool cellStatus = ((pattern & mask) != 0) == isFirstBar;

				if (cellStatus != isBar)
				{
					// The run that just ended covers the columnSpan cells before i. For pattern
					// 11100 with len 5, three true cells are filled at startColumn here, and the
					// last two false cells are left for the call after the loop.
					this.FillCell(startColumn + i - columnSpan, columnSpan, startRow, 1, isBar);

                    columnSpan = 1;
				}
				else
				{
                    columnSpan++;
				}

				isBar = cellStatus;

				mask >>= 1;
			}


			// The final run is never filled inside the loop; with len of at least 1 it always
			// holds one or more cells.
			if (columnSpan > 0)
			{
                this.FillCell(startColumn + len - columnSpan, columnSpan, startRow, 1, isBar);
			}
		}

		#endregion // Draw Barcode Internal


        /// <summary>
        /// Calculates the aspect ratio for the barcode.
        /// </summary>
        /// <returns>Aspect ratio</returns>
		protected internal override double CalculateAspectRatio()
		{
			if (this.IsValid == false)
				return base.CalculateAspectRatio();
            // Before the first layout the grid has no rows, and 1/2 is returned as a placeholder.
            if (this.BarcodeGrid.RowsDefinition.Count != 0)
            {
                // When only AspectRatio drives the layout it is height over width, so its inverse
                // is returned to match the columns-over-rows ratio of the other branch.
                if (this.AspectRatio != null &&
                    this.Rows == null &&
                    Columns == null)
                    return 1.0 / this.AspectRatio.Value;
                else
                    return (double)this.BarcodeGrid.ColumnsDefinition.Count / (double)this.BarcodeGrid.RowsDefinition.Count;
            }
				
			
			// until first time when we take the size and calulate it.
			return 1.0 / 2;
		}


        /// <summary>
        /// Calcultes the default size of the barcode (<b>Width</b> and <b>Height</b> properties).
        /// </summary>
        /// <param name="aspectRatio">The aspect ratio.</param>
        /// <returns></returns>
        protected internal override Portable.Size CalculateDefaultSize(double aspectRatio)
        {
            if (this.IsValid == false)
                return base.CalculateDefaultSize(aspectRatio);

            // cal default width-height
            double width = this.BarcodeGrid.ColumnsDefinition.Count * MeasureHelper.GetXPixels(this.XDimension);
            // Columns use the X dimension and rows the encoder's Y dimension, which is
            // WidthToHeightRatio times XDimension.
            double height = this.BarcodeGrid.RowsDefinition.Count * MeasureHelper.GetYPixels(this.Encoder.YDimension);

            if (this.AspectRatio != null &&
                this.Rows == null &&
                Columns == null)
            {
                // Height follows the requested ratio instead of the row count only when Rows and
                // Columns are both unset.
                height = width * this.AspectRatio.Value;
            }

            return new Portable.Size(width, height);
        }
		#endregion

        #region Render properties

        #region WidthToHeightRatio

        /// <summary>
        /// YDimension is kept equal to WidthToHeightRatio * XDimension; this handler and
        /// OnXDimensionChanged each recompute it from the new value of their own property.
        /// Non-positive values leave it unchanged.
        /// </summary>
        internal override void OnWidthToHeightRatioChanged(double oldValue, double newValue)
        {
            if (newValue > 0 && this.Encoder != null)
            {
                this.Encoder.YDimension = newValue * this.XDimension;
            }

            base.OnWidthToHeightRatioChanged(oldValue, newValue);
        }

        #endregion

        #region XDimension

        internal override void OnXDimensionChanged(double oldValue, double newValue)
        {
            if (newValue > 0 && this.Encoder != null)
            {
                this.Encoder.YDimension = this.WidthToHeightRatio * newValue;
            }
            base.OnXDimensionChanged(oldValue, newValue);
        }
        #endregion

        #region External Object

		internal override Infragistics.Win.DataVisualization.BarcodeBase CreateExternalObject()
		{
			return new Infragistics.Win.DataVisualization.UltraPdf417Barcode(this);
		}
        #endregion

        #region Encoder

		private Pdf417Encoder _encoder = null;
		private Pdf417Encoder Encoder
		{
			get
			{
				if (_encoder == null)
				{
					_encoder = new Pdf417Encoder(this.SRP);
                    // The first access seeds YDimension from the current properties; after that,
                    // the two change handlers keep it in step.
                    _encoder.YDimension = this.WidthToHeightRatio * this.XDimension;
				}
				return _encoder;
			} 
		}

        #endregion

        #region Rows

		/// <summary>
		/// Gets a value that determines the number of rows in the barcode or null (Nothing in Visual Basic) for auto-determination.
		/// </summary>
		/// <remarks>
		/// <para class="body">If both rows and columns are null (Nothing in Visual Basic), the rows and columns will be auto-calculated. The following table shows 
		/// how the <see cref="Pdf417ErrorCorrectionLevel"/> changes the maximum number of combined rows * columns that can be used on a barcode.</para>
		/// <para class="body"><table cellpadding="2" cellspacing="2" border="0" width="50%">
		/// <tr><th width="34%">Error Correction Level</th><th width="57%">Max Rows * Columns</th></tr>
		/// <tr><td>Level0</td><td>90</td></tr>
		/// <tr><td>Level1</td><td>180</td></tr>
		/// <tr><td>Level2</td><td>360</td></tr>
		/// <tr><td>Level3</td><td>720</td></tr>
		/// <tr><td>Level4</td><td>928</td></tr>
		/// <tr><td>Level5</td><td>928</td></tr>
		/// <tr><td>Level6</td><td>928</td></tr>
		/// <tr><td>Level7</td><td>928</td></tr>
		/// <tr><td>Level8</td><td>928</td></tr>
		/// </table></para>		
		/// <para class="body">This table shows the maximum combination. The actual maximum size of the rows and columns will depend on the <see cref="Columns"/>.</para>	
		/// </remarks>
		/// <seealso cref="Columns"/>
		/// <seealso cref="ErrorCorrectionLevel"/>
		[WFWidgetCategory("Appearance")]
		public System.Nullable<int> Rows
		{
			get { return (System.Nullable<int>)this.GetValue(RowsProperty); }
			set { this.SetValue(RowsProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="Rows"/> dependency property
		/// </summary>
		public static readonly DependencyProperty RowsProperty = DependencyProperty.Register("Rows",
			typeof(System.Nullable<int>),
			typeof(XamPdf417Barcode),
			new PropertyMetadata(null, new PropertyChangedCallback(XamPdf417Barcode.OnRowsChanged)));

		/// <summary>
		/// An unset Nullable&lt;int&gt; compares equal to this, and marks rows or columns as
		/// auto-determined.
		/// </summary>
		internal static System.Nullable<int> NullValue = null;

		internal static bool IsNullValue(System.Nullable<int> value)
		{
			return !value.HasValue;
		}

		private static void OnRowsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((XamPdf417Barcode)d).OnRowsChanged((System.Nullable<int>)e.OldValue, (System.Nullable<int>)e.NewValue);
		}

        /// <summary>
        /// Called when the value of the <see cref="Rows"/> property has changed.
        /// </summary>
		private void OnRowsChanged(System.Nullable<int> oldValue, System.Nullable<int> newValue)
		{
			if (newValue != NullValue)
			{
				if (Pdf417Algorithm.IsRowInRange(newValue.Value) == false)
				{
					// The bounds 3 and 90 appear only in the message; the range check itself is
					// IsRowInRange.
					ErrorMessage( new ArgumentException(string.Format(CultureInfoHelper.CultureToUse, this.SRP.GetString("InvalidPropertyValue"), "Rows",
						3.ToString(CultureInfoHelper.CultureToUse), 
						90.ToString(CultureInfoHelper.CultureToUse))));
					this.ClearBarcodeGrid();
					return;
				}
				// The product check runs only when Columns is itself in range, so an out-of-range
				// column count is not reported as a bad combination. On any error the grid is
				// cleared and ArrangeBarcode is skipped.
				if (this.Columns != NullValue && Pdf417Algorithm.IsColumnInRange(this.Columns.Value) && newValue.Value * this.Columns.Value > 928)
				{
					ErrorMessage( new ArgumentException(string.Format(CultureInfoHelper.CultureToUse, this.SRP.GetString("PDF417InvalidRowsColumnsCombination"),
						newValue.Value.ToString(CultureInfoHelper.CultureToUse), this.Columns.Value.ToString(CultureInfoHelper.CultureToUse))));
					this.ClearBarcodeGrid();
					return;
				}
			}
			ArrangeBarcode();
		}
        #endregion

        #region Columns


        /// <summary>
        /// Gets a value that determines the number of rows in the barcode or null (Nothing in Visual Basic) for auto-determination.
        /// </summary>
        /// <remarks>
        /// <para class="body">If both rows and columns are null (Nothing in Visual Basic), the rows and columns will be auto-calculated. The following table shows 
        /// how the <see cref="Pdf417ErrorCorrectionLevel"/> changes the maximum number of combined rows * columns that can be used on a barcode.</para>
		/// <para class="body"><table cellpadding="2" cellspacing="2" border="0" width="50%">
		/// <tr><th width="34%">Error Correction Level</th><th width="57%">Max Rows * Columns</th></tr>
		/// <tr><td>Level0</td><td>90</td></tr>
		/// <tr><td>Level1</td><td>180</td></tr>
		/// <tr><td>Level2</td><td>360</td></tr>
		/// <tr><td>Level3</td><td>720</td></tr>
		/// <tr><td>Level4</td><td>928</td></tr>
		/// <tr><td>Level5</td><td>928</td></tr>
		/// <tr><td>Level6</td><td>928</td></tr>
		/// <tr><td>Level7</td><td>928</td></tr>
		/// <tr><td>Level8</td><td>928</td></tr>
		/// </table></para>		
		/// <para class="body">This table shows the maximum combination. The actual maximum size of the rows and columns will depend on the <see cref="Rows"/>.</para>	
        /// </remarks>
        /// <seealso cref="Rows"/>
        /// <seealso cref="ErrorCorrectionLevel"/>
		[WFWidgetCategory("Appearance")]
		public System.Nullable<int> Columns
		{
			get { return (System.Nullable<int>)this.GetValue(ColumnsProperty); }
			set { this.SetValue(ColumnsProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="Columns"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ColumnsProperty = DependencyProperty.Register("Columns",
			typeof(System.Nullable<int>),
			typeof(XamPdf417Barcode),
			new PropertyMetadata(null, new PropertyChangedCallback(XamPdf417Barcode.OnColumnsChanged)));

		private static void OnColumnsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((XamPdf417Barcode)d).OnColumnsChanged((System.Nullable<int>)e.OldValue, (System.Nullable<int>)e.NewValue);
		}

        /// <summary>
        /// Called when the value of the <see cref="Columns"/> property has changed.
        /// </summary>
		private void OnColumnsChanged(System.Nullable<int> oldValue, System.Nullable<int> newValue)
		{
			if (newValue != NullValue)
			{
				if (Pdf417Algorithm.IsColumnInRange(newValue.Value) == false)
				{
					// The bounds 1 and 30 appear only in the message; the range check itself is
					// IsColumnInRange.
					ErrorMessage( new ArgumentException(string.Format(CultureInfoHelper.CultureToUse, this.SRP.GetString("InvalidPropertyValue"), "Columns",
						1.ToString(CultureInfoHelper.CultureToUse), 
						30.ToString(CultureInfoHelper.CultureToUse))));
					this.ClearBarcodeGrid();
					return;
				}
				// As for Rows, a Rows value that is out of range is left to its own error rather
				// than reported as a bad combination.
				if (this.Rows != NullValue && Pdf417Algorithm.IsRowInRange(this.Rows.Value)
					&& newValue.Value * this.Rows.Value > 928)
				{
					ErrorMessage( new ArgumentException(string.Format(CultureInfoHelper.CultureToUse, this.SRP.GetString("PDF417InvalidRowsColumnsCombination"),
						this.Rows.Value.ToString(CultureInfoHelper.CultureToUse), newValue.Value.ToString(CultureInfoHelper.CultureToUse))));
					this.ClearBarcodeGrid();
					return;
				}
			}
			ArrangeBarcode();
		}

        #endregion

        #region AspectRatio

		/// <remarks>
		/// <para class="body">If <see cref="Columns"/> or <see cref="Rows"/> are set, then the two properties will determine the aspect ratio of the barcode. If <see cref="Columns"/> or <see cref="Rows"/> are not set, the <see cref="AspectRatio"/> will
		/// help in granular determination of the number of rows and columns.</para>
		/// </remarks>
		/// <seealso cref="Columns"/>
		/// <seealso cref="Rows"/>
		[WFWidgetCategory("Appearance")]
		public System.Nullable<double> AspectRatio
		{
			get { return (System.Nullable<double>)this.GetValue(AspectRatioProperty); }
			set { this.SetValue(AspectRatioProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="AspectRatio"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AspectRatioProperty = DependencyProperty.Register("AspectRatio",
			typeof(System.Nullable<double>),
			typeof(XamPdf417Barcode),
			new PropertyMetadata((double?)null, new PropertyChangedCallback(XamPdf417Barcode.OnAspectRatioChanged)));

		private static void OnAspectRatioChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((XamPdf417Barcode)d).OnAspectRatioChanged((System.Nullable<double>)e.OldValue, (System.Nullable<double>)e.NewValue);
		}

        /// <summary>
        /// Called when the value of the <see cref="AspectRatio"/> property has changed.
        /// </summary>
		private void OnAspectRatioChanged(System.Nullable<double> oldValue, System.Nullable<double> newValue)
		{
			if (newValue != (double?)XamPdf417Barcode.NullValue)
			{
				// The accepted range is 0.001 to 1000 inclusive; null skips the check.
				if (newValue < 0.001 || newValue > 1000)
				{
					this.ErrorMessage(new ArgumentException(string.Format(CultureInfoHelper.CultureToUse, this.SRP.GetString("InvalidPropertyValue"), "AspectRatio",
						(0.001).ToString(CultureInfoHelper.CultureToUse), (1000).ToString(CultureInfoHelper.CultureToUse))));
					this.ClearBarcodeGrid();
					return;
				}
			}
			this.ArrangeBarcode();
		}

        #endregion

        #region ErrorCorrectionLevel

		/// <summary>
		/// Gets or sets the level of error correction to use for the barcode.
		/// </summary>
		/// <remarks>
		/// <para class="body">The error correction level will always be at least the number required to reliably decode the barcode. By default, the <see cref="UseMinimumErrorCorrectionLevel"/> property is
		/// set to true, so that the <see cref="ErrorCorrectionLevel"/> is set to the smallest value required to reliably decode the barcode. If no matter how small the level is set to would prevent the 
		/// barcode from returning a valid result an exception will be thrown. The <see cref="UseMinimumErrorCorrectionLevel"/> property can be set to false to
		/// use the value assigned to the <see cref="ErrorCorrectionLevel"/> property. If no matter how large the level is set to would prevent the barcode from
		/// returning a valid result an exception will be thrown.</para>
		/// </remarks>
		/// <seealso cref="UseMinimumErrorCorrectionLevel"/>
		[WFWidgetCategory("Data")]
		public Pdf417ErrorCorrectionLevel ErrorCorrectionLevel
		{
			get { return (Pdf417ErrorCorrectionLevel)this.GetValue(ErrorCorrectionLevelProperty); }
			set { this.SetValue(ErrorCorrectionLevelProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="ErrorCorrectionLevel"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ErrorCorrectionLevelProperty = DependencyProperty.Register("ErrorCorrectionLevel",
			typeof(Pdf417ErrorCorrectionLevel),
			typeof(XamPdf417Barcode),
			new PropertyMetadata(Pdf417ErrorCorrectionLevel.Level0, new PropertyChangedCallback(XamPdf417Barcode.OnErrorCorrectionLevelChanged)));

		const Pdf417ErrorCorrectionLevel DefaulErrorLevel = Pdf417ErrorCorrectionLevel.Level0;

		private static void OnErrorCorrectionLevelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((XamPdf417Barcode)d).OnErrorCorrectionLevelChanged((Pdf417ErrorCorrectionLevel)e.OldValue, (Pdf417ErrorCorrectionLevel)e.NewValue);
		}

        /// <summary>
        /// Called when the value of the <see cref="ErrorCorrectionLevel"/> property has changed.
        /// </summary>
		private void OnErrorCorrectionLevelChanged(Pdf417ErrorCorrectionLevel oldValue, Pdf417ErrorCorrectionLevel newValue)
		{
			this.ArrangeBarcode();
		}

        #endregion

        #region UseMinimumErrorCorrectionLevel

		/// <summary>
		/// Gets or sets a value that determines how the error correction level as identified by <see cref="ErrorCorrectionLevel"/> property is used.
		/// </summary>
		/// <remarks>
		/// <para class="note"><b>Note:</b> Changing this property will not take effect until the <see cref="XamGridBarcode.Data"/> property changes.</para>
		/// <para class="body">By default this value is true. The error correction level will always be at least the number required to reliably decode the barcode. If no matter how small the level is set to would prevent the 
		/// barcode from returning a valid result an exception will be thrown. When the value is false, the error correction level will be used as set by the <see cref="ErrorCorrectionLevel"/> property. If no matter how large the level is set to would prevent the barcode from
		/// returning a valid result an exception will be thrown.</para></remarks>
		/// <seealso cref="ErrorCorrectionLevel"/>
		[WidgetDefaultBoolean(true)]
		[WFWidgetCategory("Data")]
		public bool UseMinimumErrorCorrectionLevel
		{
			get { return (bool)this.GetValue(UseMinimumErrorCorrectionLevelProperty); }
			set { this.SetValue(UseMinimumErrorCorrectionLevelProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="UseMinimumErrorCorrectionLevel"/> dependency property
		/// </summary>
		public static readonly DependencyProperty UseMinimumErrorCorrectionLevelProperty = DependencyProperty.Register("UseMinimumErrorCorrectionLevel",
			typeof(bool),
			typeof(XamPdf417Barcode),
			new PropertyMetadata(true, new PropertyChangedCallback(XamPdf417Barcode.OnUseMinimumErrorCorrectionLevelChanged)));

		private static void OnUseMinimumErrorCorrectionLevelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((XamPdf417Barcode)d).OnUseMinimumErrorCorrectionLevelChanged((bool)e.OldValue, (bool)e.NewValue);
		}

        /// <summary>
        /// Called when the value of the <see cref="UseMinimumErrorCorrectionLevel"/> property has changed.
        /// </summary>
		private void OnUseMinimumErrorCorrectionLevelChanged(bool oldValue, bool newValue)
		{
			this.ArrangeBarcode();
		}

        #endregion

        #region EncodingMode

		/// <summary>
		/// Gets or sets a value that determines the encoding mode for the barcode.
		/// </summary>
		/// <remarks>
		/// Note: It is recommended that you calculate your data based on this encoding mode rather than just passing the raw data to the barcode.
		/// </remarks>
		[WFWidgetCategory("Data")]
		public Portable.Components.CompactionMode EncodingMode
		{
			get { return (Portable.Components.CompactionMode)this.GetValue(EncodingModeProperty); }
			set { this.SetValue(EncodingModeProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="EncodingMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty EncodingModeProperty =
			 DependencyProperty.Register("EncodingMode", typeof(Portable.Components.CompactionMode),
			 typeof(XamPdf417Barcode),
			 new PropertyMetadata(Portable.Components.CompactionMode.Unspecified, new PropertyChangedCallback(XamPdf417Barcode.OnEncodingModeChanged)));

		private static void OnEncodingModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((XamPdf417Barcode)d).OnEncodingModeChanged((Portable.Components.CompactionMode)e.OldValue, (Portable.Components.CompactionMode)e.NewValue);
		}

        /// <summary>
        /// Called when the value of the <see cref="EncodingMode"/> property has changed.
        /// </summary>
        private void OnEncodingModeChanged(Portable.Components.CompactionMode oldValue, Portable.Components.CompactionMode newValue)
		{
			this.ArrangeBarcode();
		}

        #endregion

		#endregion
	}
}
