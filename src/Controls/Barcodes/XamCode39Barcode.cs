/*
 * Renders a Code 39 barcode into the grid that XamGridBarcode supplies. ValidateData limits input
 * to the 43-character Code 39 set, or to 7-bit ASCII when Extended is on. DrawBarcode then builds
 * one star-sized bar row and one auto-sized text row. It lays out, left to right, a quiet zone,
 * the start pattern, each data character followed by a one-column gap, the stop pattern and a
 * second quiet zone, and places the readable text beneath. ShowText, Extended and
 * ShouldGenerateChecksum are dependency properties, and a change to any of them schedules an
 * arrange of the view.
 */
using System;
using System.Windows;
using Infragistics.Portable.Components;
using Infragistics.Portable.Runtime;
using Infragistics.Win.DataVisualization;

namespace Infragistics.Controls.Barcodes
{
    [WFWidget("UltraCode39Barcode", IsLicensed = true)]
	internal class XamCode39Barcode : XamGridBarcode
	{
        internal override BarcodeBase CreateExternalObject()
		{
			return new UltraCode39Barcode(this);
		}

		#region Private Properties

		private Code39Algorithm Code39Algorithm { get; set; }

		#endregion


		#region Constructor
		/// <summary>
		/// The defaults give ten-column quiet zones on both sides; the width-to-height ratio and
		/// XDimension are starting values only.
		/// </summary>
		public XamCode39Barcode()
		{
			Code39Algorithm = new Code39Algorithm();
            this.DefaultStyleKey = typeof(XamCode39Barcode);
			this.LeftQuietZoneWidth = 10;
			this.RightQuietZoneWidth = 10;
			this.XDimension = 0.33;
			this.WidthToHeightRatio = 30;
		}

		#endregion

		#region Overriden methods

		/// <summary>
		/// Base validation runs first, so a failure there skips both character checks. Extended
		/// mode accepts any char with a code from 0 to 127, lowercase included. Otherwise only
		/// digits, uppercase letters, space and - . $ / + % pass, so "code39" fails while "CODE39"
		/// passes.
		/// </summary>
		protected override bool ValidateData(string data)
		{
			if (!base.ValidateData(data))
			{
				return false;
			}

			if (this.Extended)
			{
				for (int i = 0; i < data.Length; i++)
					if (data[i] > 127)
						return false;
			}
			else
			{
				string validChars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";
				for (int i = 0; i < data.Length; i++)
					if (validChars.IndexOf(data[i]) < 0)
						return false;
			}

			return true;
		}

		/// <summary>
		/// Draws Code39 Barcode.
		/// </summary>
		protected override void DrawBarcode()
		{
			// Row 0 holds the bars and takes the star-sized share of the height; row 1 is the
			// auto-sized row that the AddText call below targets.
			AddRow(this.WidthToHeightRatio, GridUnitType.Star);
			AddRow(14 + 2 * this.XDimension, GridUnitType.Auto);

			string data = Data;
			// textData keeps the caller's input, so the printed text shows that input rather than
			// the Extended conversion.
			string textData = data;
			if (this.Extended)
			{
				data = Code39Encoder.ConvertCode39ExCode(data);
			}

			if (ShouldGenerateChecksum)
			{
				string checkDigit = Code39Encoder.GenerateCheckDigit(data);
				if (String.IsNullOrEmpty(checkDigit))
				{
					// An empty check digit stops drawing here, after the rows are added but before
					// any columns, which leaves no bars.
					return;
				}
				data += checkDigit;
				textData += checkDigit;
			}

			AddHorizontalQuietZone(this.LeftQuietZoneWidth);

			// Capturing the column count before AddBarsColumns gives FillBars the index of the
			// first newly added column, so each pattern fills only its own columns; the same
			// capture repeats for every character.
			int ColumnCount = this.BarcodeGrid.ColumnsDefinition.Count;

			AddBarsColumns(Code39Algorithm.Code39Chars['*']);
			FillBars(Code39Algorithm.Code39Chars['*'], true, 0, 1, ColumnCount);

			// One blank column separates adjacent characters; none follows the stop pattern, which
			// runs straight into the right quiet zone.
			AddColumns(1);

			// data includes any appended check digit at this point, so that digit is drawn between
			// the last input character and the stop pattern.
			for (int i = 0; i < data.Length; i++)
			{
				ColumnCount = this.BarcodeGrid.ColumnsDefinition.Count;

				AddBarsColumns(Code39Algorithm.Code39Chars[data[i]]);
				FillBars(Code39Algorithm.Code39Chars[data[i]], true, 0, 1, ColumnCount);

				AddColumns(1);
			}

			ColumnCount = this.BarcodeGrid.ColumnsDefinition.Count;

			AddBarsColumns(Code39Algorithm.Code39Chars['*']);
			FillBars(Code39Algorithm.Code39Chars['*'], true, 0, 1, ColumnCount);

			AddHorizontalQuietZone(this.RightQuietZoneWidth);

			// Subtracting both quiet zones leaves the span from the start pattern through the stop
			// pattern, so the text starts after the left quiet zone and covers only the encoded
			// area.
			ColumnCount = this.BarcodeGrid.ColumnsDefinition.Count - this.RightQuietZoneWidth - this.LeftQuietZoneWidth;

			this.TextBlock = AddText(textData, this.LeftQuietZoneWidth, ColumnCount, 1, 1);

			// TextBlock is assigned on every draw that reaches this point, whatever ShowText is;
			// only its visibility depends on the flag.
			if (this.ShowText)
			{
				this.TextBlock.Visibility = Infragistics.Portable.Components.UI.Visibility.Visible;
			}
			else
			{
				this.TextBlock.Visibility = Infragistics.Portable.Components.UI.Visibility.Collapsed;
			}
			
		}

		/// <summary>
		/// Generates fake data for barcode to preview in Design View.
		/// </summary>
		protected override string GetDesignTimeFakeData()
		{
			return "CODE39";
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
			((XamCode39Barcode)d).OnShowTextChanged((bool)e.OldValue, (bool)e.NewValue);
		}

		/// <summary>
		/// Each of the three change callbacks only schedules an arrange; DrawBarcode reads the
		/// current property values again when it runs.
		/// </summary>
		private void OnShowTextChanged(bool oldValue, bool newValue)
		{
			this.View.ScheduleArrange();
		}

		/// <summary>
		/// Gets or Sets whether the barcode should use full ASCII set of characters to encode data (also called Code39Ex)
		/// </summary>
		[WFWidgetCategory("Appearance")]
		public bool Extended
		{
			get
			{
				return (bool)GetValue(ExtendedProperty);
			}
			set
			{
				SetValue(ExtendedProperty, value);
			}
		}

		/// <summary>
		/// Called when value for Extended changed..
		/// </summary>
		private static void OnExtendedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((XamCode39Barcode)d).OnExtendedChanged((bool)e.OldValue, (bool)e.NewValue);
		}

		private void OnExtendedChanged(bool oldValue, bool newValue)
		{
			this.View.ScheduleArrange();
		}

		/// <summary>
		/// Sets if the checksum should be generated.
		/// </summary>
		[WFWidgetCategory("Data")]
		public bool ShouldGenerateChecksum
		{
			get
			{
				return (bool)GetValue(ShouldGenerateChecksumProperty);
			}
			set
			{
				SetValue(ShouldGenerateChecksumProperty, value);
			}
		}

		/// <summary>
		/// Called when value for ShouldGenerateChecksum changed..
		/// </summary>
		private static void OnShouldGenerateChecksumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((XamCode39Barcode)d).OnShouldGenerateChecksumChanged((bool)e.OldValue, (bool)e.NewValue);
		}

		private void OnShouldGenerateChecksumChanged(bool oldValue, bool newValue)
		{
			this.View.ScheduleArrange();
		}
		#endregion

		#region DependencyProperties

		/// <summary>
		/// Identifies the ShowText dependency property
		/// </summary>
		public static readonly DependencyProperty ShowTextProperty
			= DependencyProperty.Register("ShowText", typeof(bool),
			typeof(XamCode39Barcode), new PropertyMetadata(true, OnShowTextChanged));

		/// <summary>
		/// Identifies the Extended dependency property
		/// </summary>
		public static readonly DependencyProperty ExtendedProperty
			= DependencyProperty.Register("Extended", typeof(bool),
			typeof(XamCode39Barcode), new PropertyMetadata(false, OnExtendedChanged));

		/// <summary>
		/// Identifies the ShouldGenerateChecksum dependency property
		/// </summary>
		public static readonly DependencyProperty ShouldGenerateChecksumProperty
			= DependencyProperty.Register("ShouldGenerateChecksum", typeof(bool),
			typeof(XamCode39Barcode), new PropertyMetadata(false, OnShouldGenerateChecksumChanged));

		#endregion
    }
}
