#region Using directives

using Infragistics.Portable;
using Infragistics.Portable.Components;
using Infragistics.Portable.Components.UI;
using Infragistics.Portable.Runtime;
using Infragistics.Controls.Barcodes;
using Infragistics.Win.DataVisualization;
using System;

#endregion // Using directives

namespace Infragistics.Controls.Barcodes
{
	/// <summary>
	/// Draws a QR code as a square grid of modules with a quiet zone four modules wide on every
	/// side. Encoding is delegated to QRCodeEncoder; this class only validates the data, lays out
	/// the grid and fills the dark cells.
	/// </summary>
	[WidgetModule("QRCodeBarcode")]
	[MainWidget("QRCodeBarcode")]
	[XamiOSWidget("QRCodeBarcodeView")]
	[XamAndroidWidget("QRCodeBarcodeView")]
	[XamWrapperWidget("XamQRCodeBarcode")]
	[WFWidget("UltraQRCodeBarcode", IsLicensed = true)]
	internal class XamQRCodeBarcode : XamGridBarcode
	{
		#region Fields - public

		/// <summary>
		/// Identifies the <see cref="ErrorCorrectionLevel"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ErrorCorrectionLevelProperty = DependencyProperty.Register("ErrorCorrectionLevel", typeof(QRCodeErrorCorrectionLevel), typeof(XamQRCodeBarcode), new PropertyMetadata(QRCodeErrorCorrectionLevel.Medium, new PropertyChangedCallback(OnErrorCorrectionLevelChanged)));

		/// <summary>
		/// Identifies the <see cref="SizeVersion"/> dependency property
		/// </summary>
		public static readonly DependencyProperty SizeVersionProperty = DependencyProperty.Register("SizeVersion", typeof(SizeVersion), typeof(XamQRCodeBarcode), new PropertyMetadata(SizeVersion.Undefined, new PropertyChangedCallback(OnSizeVersionChanged)));

		/// <summary>
		/// Identifies the <see cref="EncodingMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty EncodingModeProperty = DependencyProperty.Register("EncodingMode", typeof(EncodingMode), typeof(XamQRCodeBarcode), new PropertyMetadata(EncodingMode.Undefined, new PropertyChangedCallback(OnEncodingModeChanged)));

		/// <summary>
		/// Identifies the <see cref="EciNumber"/> dependency property
		/// </summary>
		public static readonly DependencyProperty EciNumberProperty = DependencyProperty.Register("EciNumber", typeof(int), typeof(XamQRCodeBarcode), new PropertyMetadata(3, new PropertyChangedCallback(OnEciNumberChanged)));

		/// <summary>
		/// Identifies the <see cref="EciHeaderDisplayMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty EciHeaderDisplayModeProperty = DependencyProperty.Register("EciHeaderDisplayMode", typeof(HeaderDisplayMode), typeof(XamQRCodeBarcode), new PropertyMetadata(HeaderDisplayMode.Hide, new PropertyChangedCallback(OnEciHeaderDisplayModeChanged)));

		/// <summary>
		/// Identifies the <see cref="Fnc1Mode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty Fnc1ModeProperty = DependencyProperty.Register("Fnc1Mode", typeof(Fnc1Mode), typeof(XamQRCodeBarcode), new PropertyMetadata(Fnc1Mode.None, new PropertyChangedCallback(OnFnc1ModeChanged)));

		/// <summary>
		/// Identifies the <see cref="ApplicationIndicator"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ApplicationIndicatorProperty = DependencyProperty.Register("ApplicationIndicator", typeof(string), typeof(XamQRCodeBarcode), new PropertyMetadata(string.Empty, new PropertyChangedCallback(OnApplicationIndicatorChanged)));

		#endregion // Fields - public

		#region Fields - private
		
#pragma warning disable 0169,0414

		/// <summary>
		/// Stays null until the Encoder property first reads it.
		/// </summary>
		private QRCodeEncoder _encoder;

#pragma warning restore 0169,0414

		#endregion // Fields - private

		#region Construction

		/// <summary>
		/// Creates the <see cref="UltraQRCodeBarcode"/> used for rendering.
		/// </summary>
		internal override BarcodeBase CreateExternalObject()
		{
			return new UltraQRCodeBarcode(this);
		}

		/// <summary>
		/// Builds the encoder on first use and returns the same instance on every later call.
		/// </summary>
		private QRCodeEncoder Encoder
		{
			get
			{
				if (_encoder == null)
				{
					_encoder = new QRCodeEncoder(this, this.SRP);
				}
				return _encoder;
			}
		}

		/// <summary>
		/// Initializes a new instance of the QRCodeBarcode class.
		/// </summary>
		public XamQRCodeBarcode()
			: base()
		{
			this.DefaultStyleKey = typeof(XamQRCodeBarcode);
			// Specification says that the default height of a QR barcode should be 28.35
			// "Length of the standard QR code area where each side of the square code and the height must be
			// at least 28.35 ммI.e. X dimension is equal to 0.7 mm."
			this.XDimension = 0.7;
		}

		#endregion // Construction

		#region Methods

		/// <summary>
		/// Determines if the data to be drawn is valid.
		/// </summary>
		/// <param name="data">The data that is tested.</param>
		protected override bool ValidateData(string data)
		{
			bool valid = base.ValidateData(data);
			if (valid)
			{
				// The table is indexed by the integer values of EncodingMode and
				// ErrorCorrectionLevel, so its order must match the order of those enum members.
				// With Undefined there is no table lookup.
				int maxDataLength = (EncodingMode != EncodingMode.Undefined) ? QRCodeAlgorithm.MaxDataLength[(int)EncodingMode][(int)ErrorCorrectionLevel] : 0;
				// Data longer than the capacity for the chosen mode and level is rejected before
				// any encoding. With Undefined, no length limit is applied here.
				if (EncodingMode != EncodingMode.Undefined && data.Length > maxDataLength)
					valid = false;
			}
			return valid;
		}

		/// <summary>
		/// Determines if any of the parameters are valid.
		/// </summary>
		protected override bool ValidateParameters()
		{
			bool valid = base.ValidateParameters();
			// The application indicator is checked only in Industry FNC1 mode. The ECI range is
			// checked in every mode.
			if (Fnc1Mode == Fnc1Mode.Industry && valid)
				valid = QRCodeEncoder.IsApplicationIndicatorValid(ApplicationIndicator);
			// An out-of-range EciNumber stays stored after its change callback reports it, so it
			// is rejected again here.
			return valid && QRCodeEncoder.IsEciInRange(EciNumber);
		}

		/// <summary>
		/// Draw the barcode to the grid.
		/// </summary>
		protected override void DrawBarcode()
		{
			if (Encoder == null)
				return;

			// The leading quiet zones must be added before the modules, because
			// TransformBitsIntoBars offsets every cell by 4 to step past them.
			AddVerticalQuietZone(4);
			AddHorizontalQuietZone(4);
			try
			{
				// EncodeData reports data it cannot encode by throwing ArgumentException.
				int[][] modules = Encoder.EncodeData();

				TransformBitsIntoBars(modules);
			}
			catch (ArgumentException ex)
			{
				// On failure the partly built grid is cleared and the method returns. The trailing
				// quiet zones are then never added.
				ErrorMessage(ex);
				ClearBarcodeGrid();
				return;
			}
			AddHorizontalQuietZone(4);
			AddVerticalQuietZone(4);
		}

		/// <summary>
		/// Calculates the default size of the XamQrCodeBarcode.
		/// </summary>
		/// <param name="aspectRatio">Ratio of width to height.</param>
		/// <returns>Returns the default size of the XamQrCodeBarcode.</returns>
		protected internal override Size CalculateDefaultSize(double aspectRatio)
		{
			if (!IsValid)
				return base.CalculateDefaultSize(aspectRatio);

			// The column count includes both quiet zones. For example, a 21×21 symbol has 21 + 8 =
			// 29 columns; at 2.6 pixels per module that is 75.4, which floors to 75.
			double width = this.BarcodeGrid.ColumnsDefinition.Count * MeasureHelper.GetXPixels(this.XDimension);
			// XDimension sets the height of a row as well as the width of a column, because
			// modules are square.
			double height = this.BarcodeGrid.RowsDefinition.Count * MeasureHelper.GetYPixels(this.XDimension);
			
			// Round the measured size values down prevent clipping of barcode data.
			return new Size(Math.Floor(width), Math.Floor(height));
		}

		/// <summary>
		/// Calculates the aspect ratio of the barcode
		/// </summary>
		/// <returns>The aspect ratio of the barcode, which is a ratio between 0 and 1 of the width to the height of the given barcode</returns>
		protected internal override double CalculateAspectRatio()
		{
			// QRCode is always square meaning the width is the same as the height
			// and so the aspect ratio is always 1
			return 1.0d;
		}

		/// <summary>
		/// Grid is the farthest left out, and the farthest top of the barcode.
		/// What ever has 0 at the bit stream will render as the background color.
		/// </summary>
		/// <param name="modules">Determines if it contains a 0 or a 1, and which cell will be filled or not.</param>
		private void TransformBitsIntoBars(int[][] modules)
		{
#pragma warning disable 0219
			// Columns are added only once, on the first pass of the row loop.
			bool areColumnsAdded = false;
#pragma warning restore 0219
            
            // The matrix is treated as square: modules.Length sets both the row count and the
            // column count.
            for (int row = 0; row < modules.Length; row++)
            {
                //adding rows
                this.AddRow(1.0d, System.Windows.GridUnitType.Star);

                ////adding columns
                if (areColumnsAdded == false)
                {
                    // Every row has star height 1, and every column is added with the same value,
                    // so all modules share one size.
                    for (int column = 0; column < modules.Length; column++)
                    {
                        this.AddColumns(1.0d);
                    }
                    areColumnsAdded = true;
                }
            }

            for (int row = 0; row < modules.Length; row++)
            {
                for (int column = 0; column < modules.Length; column++)
                {
                    // The outer index is the column and the inner index is the row. Any nonzero
                    // value is a dark module. The +4 skips the leading quiet zone.
                    if (modules[column][row] != 0)
                        this.FillCell(column + 4, 1, row + 4, 1, true);
                }
            }
        }

        /// <summary>
        /// Get some data so that people can see the control in the design-time.
        /// </summary>
        protected override string GetDesignTimeFakeData()
        {
            // Each sample uses only characters its mode can encode. Alphanumeric mode has no
            // lower-case letters, and numeric mode takes digits only. Byte and Undefined share the
            // mixed-case sample.
            switch (this.EncodingMode)
            {
                case EncodingMode.Alphanumeric:
                    return "HTTP://SAMPLE.EXAMPLE";
                case EncodingMode.Numeric:
                    return "01234567";
                case EncodingMode.Byte:
                default:
                    return "http://sample.example";
            }
        }

        #endregion // Methods

        #region Properties - public

        #region ErrorCorrectionLevel

        /// <summary>
        /// Returns or sets the error correction level of the barcode
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// No correction means that no error resolution codewords are used. Scanning is done by reading data 
        /// codewords with limited error detection.
        /// </para>
        /// </remarks>
        [WidgetDefaultString("medium")]
        [WFWidgetCategory("Data")]
        public QRCodeErrorCorrectionLevel ErrorCorrectionLevel
		{
			get
			{
				return (QRCodeErrorCorrectionLevel)this.GetValue(ErrorCorrectionLevelProperty);
			}
			set
			{
				this.SetValue(ErrorCorrectionLevelProperty, value);
			}
		}

        private static void OnErrorCorrectionLevelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((XamQRCodeBarcode)d).OnErrorCorrectionLevelChanged((QRCodeErrorCorrectionLevel)e.OldValue, (QRCodeErrorCorrectionLevel)e.NewValue);
        }

        /// <summary>
        /// There is no validation here; the new level takes effect at the next arrange.
        /// </summary>
        private void OnErrorCorrectionLevelChanged(QRCodeErrorCorrectionLevel oldValue, QRCodeErrorCorrectionLevel newValue)
        {
            // just trigger an arrange to initiate a layout update
            this.View.ScheduleArrange();
        }

        #endregion //ErrorCorrectionLevel

        #region SizeVersion

        /// <summary>
        /// Returns or sets the size version of the barcode
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// All symbol sizes, or versions, are recognized by high-speed scanners.
        /// </para>
        /// <para class="body">
        /// Size 1 is the size option that handles the least amount of data.  The size variable can be set to 1 up to 40 to set the size.
        /// </para>
        /// <para class="body">
        /// Error correction may take the total data capacity of the codes to be lower. Some symbols are best suited for
        /// numeric only data, and vice versa.
        /// </para>
        /// </remarks>
        [WidgetDefaultString("undefined")]
        [WFWidgetCategory("Data")]
        public SizeVersion SizeVersion
        {
            get
            {
                return (SizeVersion)this.GetValue(SizeVersionProperty);
            }
            set
            {
                this.SetValue(SizeVersionProperty, value);
            }
        }

        private static void OnSizeVersionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((XamQRCodeBarcode)d).OnSizeVersionChanged((SizeVersion)e.OldValue, (SizeVersion)e.NewValue);
        }

        private void OnSizeVersionChanged(SizeVersion oldValue, SizeVersion newValue)
        {
            this.View.ScheduleArrange();
        }

        #endregion //SizeVersion

        #region EncodingMode

        /// <summary>
        /// Returns or sets the encoding mode of the barcode
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// Encoding mode can be set to numeric, alphanumeric, or byte mode. The type of data that is being encoded
        /// will determine which mode should be used. Choosing the right mode to encode the data is important,
        /// because the mode will affect the final symbol size, and the scanning equipment must be able to decode the
        /// data.  When Undefined is chosen for the EncodingMode, the encoding mode selected will be the one that can encode
        /// the Data with the smallest sized barcode.  If large data is passed through, the QRCode auto-sizes.
        /// </para>
        /// </remarks>
        [WidgetDefaultString("Undefined")]
        [WFWidgetCategory("Data")]
        public EncodingMode EncodingMode
        {
            get
            {
                return (EncodingMode)this.GetValue(EncodingModeProperty);
            }
            set
            {
                this.SetValue(EncodingModeProperty, value);
            }
        }

        private static void OnEncodingModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((XamQRCodeBarcode)d).OnEncodingModeChanged((EncodingMode)e.OldValue, (EncodingMode)e.NewValue);
        }

        private void OnEncodingModeChanged(EncodingMode oldValue, EncodingMode newValue)
        {
            this.View.ScheduleArrange();
        }

        #endregion //EncodingMode

        #region EciNumber

        /// <summary>
        /// Returns or sets the Extended Channel Interpretation (ECI) code
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// An ECI Protocol Indicator is used with Unicode data to specify the character set.
        /// The ECI code can have values of 0 to 999999.
        /// </para>
        /// </remarks>
        [WidgetDefaultNumber(3), WFWidgetCategory("Data")]
        public int EciNumber
		{
			get
			{
				return (int)this.GetValue(EciNumberProperty);
			}
			set
			{
				this.SetValue(EciNumberProperty, value);
			}
		}

        private static void OnEciNumberChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((XamQRCodeBarcode)d).OnEciNumberChanged((int)e.OldValue, (int)e.NewValue);
        }

        /// <summary>
        /// An out-of-range value is reported and no arrange is scheduled. The value itself remains
        /// set.
        /// </summary>
        private void OnEciNumberChanged(int oldValue, int newValue)
        {
			// Setting the same value again does nothing.
			if (newValue != oldValue)
			{
				if (!QRCodeEncoder.IsEciInRange(newValue))
				{
					string msg = SRP.GetString("InvalidPropertyValue").Replace("{0}", "EciNumber").
						Replace("{1}", (-1).ToString().PadLeft(6, '0')).
						Replace("{2}", 999999.ToString());
					GridBarcodeView.ErrorMessage(msg);
				}
				else
				{
                    this.View.ScheduleArrange();
				}
			}
        }

        #endregion //EciNumber

        #region EciHeaderDisplayMode

        /// <summary>
        /// Returns or sets how the Extended Channel Interpretation (ECI) code header should be displayed
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// The ECI Protocol Indicator is used with multibyte data to specify the character set.
        /// The ECI code can have values of 0 to 999999.
        /// </para>
        /// </remarks>
        [WidgetDefaultString("hide")]
        [WFWidgetCategory("Appearance")]
        public HeaderDisplayMode EciHeaderDisplayMode
		{
			get
			{
				return (HeaderDisplayMode)this.GetValue(EciHeaderDisplayModeProperty);
			}
			set
			{
				this.SetValue(EciHeaderDisplayModeProperty, value);
			}
		}

        private static void OnEciHeaderDisplayModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((XamQRCodeBarcode)d).OnEciHeaderDisplayModeChanged((HeaderDisplayMode)e.OldValue, (HeaderDisplayMode)e.NewValue);
        }

        private void OnEciHeaderDisplayModeChanged(HeaderDisplayMode oldValue, HeaderDisplayMode newValue)
        {
			if (newValue != oldValue)
			{
                this.View.ScheduleArrange();
			}
        }

        #endregion //EciHeaderDisplayMode

        #region Fnc1Mode

        /// <summary>
        /// Returns or sets the Function character ‘1’ (FNC1) in First or Second position
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// For applications such as EAN only byte mode can be selected. A complete list of ‘1’ FNC1 first/second positions
        /// can be found in the FNC1 section of the ISO/IEC18004 specification.<br/>
        /// FNC1 Industry - Uses the application identifier value.
        /// </para>
        /// </remarks>
        [WidgetDefaultString("none")]
        [WFWidgetCategory("Data")]
        public Fnc1Mode Fnc1Mode
		{
			get
			{
				return (Fnc1Mode)this.GetValue(Fnc1ModeProperty);
			}
			set
			{
				this.SetValue(Fnc1ModeProperty, value);
			}
		}

        private static void OnFnc1ModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((XamQRCodeBarcode)d).OnFnc1ModeChanged((Fnc1Mode)e.OldValue, (Fnc1Mode)e.NewValue);
        }

        private void OnFnc1ModeChanged(Fnc1Mode oldValue, Fnc1Mode newValue)
        {
            this.View.ScheduleArrange();
        }

        #endregion //Fnc1Mode

        #region ApplicationIndicator

        /// <summary>
        /// Returns or sets the 1-2 byte Application Indicator (AIM)
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// Identifies the 1-2 byte Application Indicator (AIM). Can be four upper case letters, {A-Z}, or
        /// two digits {00-99}.
        /// </para>
        /// </remarks>
        [WFWidgetCategory("Data")]
        [WidgetDefaultString("")]
        public string ApplicationIndicator
		{
			get
			{
				return (string)this.GetValue(ApplicationIndicatorProperty);
			}
			set
			{
				this.SetValue(ApplicationIndicatorProperty, value);
			}
		}

        private static void OnApplicationIndicatorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((XamQRCodeBarcode)d).OnApplicationIndicatorChanged((string)e.OldValue, (string)e.NewValue);
        }

        private void OnApplicationIndicatorChanged(string oldValue, string newValue)
        {
			// A null or empty indicator skips the check here. A non-empty invalid one is reported
			// and no arrange is scheduled.
			if (!string.IsNullOrEmpty(newValue) && !QRCodeEncoder.IsApplicationIndicatorValid(newValue))
			{
				// The text describing the allowed set is split across the {1} and {2} placeholders
				// of the shared message.
				string msg = SRP.GetString("InvalidPropertyValue").Replace("{0}", "ApplicationIndicator").
					Replace("{1}", "{a-z, A-Z, 00").Replace("{2}", "99}");
				GridBarcodeView.ErrorMessage(msg);
			}
			else
			{
                this.View.ScheduleArrange();
			}
        }

        #endregion //ApplicationIndicator

        #endregion // Properties - public
    }
}
