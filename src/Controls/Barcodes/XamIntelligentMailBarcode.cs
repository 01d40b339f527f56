/*
 * Accepts only data of 20, 25, 29 or 31 digits whose second digit is 0 to 4. It splits the data
 * into tracking fields and a routing code, has IntelligentMailEncoder turn them into one letter
 * per bar, and draws each letter as two grid columns between vertical and horizontal quiet zones.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Portable.Components;
using Infragistics.Portable.Runtime;
using Infragistics.Portable.Shared;
using Infragistics.Windows.Helpers;

namespace Infragistics.Controls.Barcodes
{
	[WFWidget("UltraIntelligentMailBarcode", IsLicensed = true)]
	internal class XamIntelligentMailBarcode : XamGridBarcode
	{
		#region Constructor

		public XamIntelligentMailBarcode()
		{
			this.IntelligentMailEncoder = new IntelligentMailEncoder();
			this.DefaultStyleKey = typeof(XamIntelligentMailBarcode);
			this.LeftQuietZoneWidth = 5;
			this.RightQuietZoneWidth = 5;
			double xDimension = 0.635;
			this.XDimension = xDimension;
			// Ratio of a width of 130 X dimensions to a height of the converted 0.165 value plus
			// four X dimensions.
			this.WidthToHeightRatio = 130d * xDimension / (MeasureHelper.ConvertToMilimeters(0.165) + 4d * xDimension);
		}

		#endregion// Constructor

		internal override Infragistics.Win.DataVisualization.BarcodeBase CreateExternalObject()
		{
			return new Infragistics.Win.DataVisualization.UltraIntelligentMailBarcode(this);
		}

		private IntelligentMailEncoder IntelligentMailEncoder
		{
			get;
			set;
		}

		#region Methods

		protected override bool ValidateData(string data)
		{
			// Length is checked first so data[1] below is always in range. The base and digit
			// checks then feed result, while a second digit above 4 returns false directly.
			if (string.IsNullOrEmpty(data) ||
				(data.Length != 20 && data.Length != 25 && data.Length != 29 && data.Length != 31))
			{
				return false;
			}

			bool result = (base.ValidateData(data) &&
					BarcodeAlgorithm.AreCharsValid(data, "0123456789"));
			if (data[1] != '4' && data[1] != '3' && data[1] != '2' && data[1] != '1' && data[1] != '0')
			{
				return false;
			}
			return result;
		}

		protected override void DrawBarcode()
		{
			this.AddVerticalQuietZone(2);
			this.AddRow(54d, GridUnitType.Star);
			this.AddRow(57d, GridUnitType.Star);
			this.AddRow(54d, GridUnitType.Star);
			this.AddVerticalQuietZone(2);

			string barcodeId = this.Data.Substring(0, 2);
			string serviceTypeId = this.Data.Substring(2, 3);
			// The mailer ID is 9 digits when its first digit is '9', otherwise 6, leaving a 6- or
			// 9-digit serial number. This keeps the tracking code at exactly the first 20
			// characters; the remaining 0, 5, 9 or 11 digits form the routing code.
			int mailerIdLength = (this.Data[5].Equals('9') ? 9 : 6);
			string mailerId = this.Data.Substring(5, mailerIdLength);
			string serialNumber = this.Data.Substring(5 + mailerIdLength, 20 - (5 + mailerIdLength));
			string routingCode = this.Data.Substring(20);
			string trackingCode = barcodeId + serviceTypeId + mailerId + serialNumber;
			string barLetters = IntelligentMailEncoder.GetBarcodeLetters(routingCode, trackingCode);

			this.AddHorizontalQuietZone(this.LeftQuietZoneWidth);

			// Each letter adds a column filled over rows 0 to 6 with the extra false argument,
			// then a bar column: T fills row 3, A rows 2 to 3, D rows 3 to 4, and any other letter
			// rows 2 to 4.
			foreach (int barLetter in barLetters)
			{
				switch (barLetter)
				{
				case 'T':
                    this.AddColumns(1d);
					this.FillCell(this.BarcodeGrid.ColumnsDefinition.Count - 1, 1, 0, 7, false);
					this.AddColumns(1d);
					this.FillCell(this.BarcodeGrid.ColumnsDefinition.Count - 1, 1, 3, 1);
					break;

				case 'A':
                    this.AddColumns(1d);
					this.FillCell(this.BarcodeGrid.ColumnsDefinition.Count - 1, 1, 0, 7, false);
					this.AddColumns(1d);
					this.FillCell(this.BarcodeGrid.ColumnsDefinition.Count - 1, 1, 2, 2);
					break;

				case 'D':
                    this.AddColumns(1d);
					this.FillCell(this.BarcodeGrid.ColumnsDefinition.Count - 1, 1, 0, 7, false);
					this.AddColumns(1d);
					this.FillCell(this.BarcodeGrid.ColumnsDefinition.Count - 1, 1, 3, 2);
					break;

				default:
                    this.AddColumns(1d);
					this.FillCell(this.BarcodeGrid.ColumnsDefinition.Count - 1, 1, 0, 7, false);
					this.AddColumns(1d);
					this.FillCell(this.BarcodeGrid.ColumnsDefinition.Count - 1, 1, 2, 3);
					break;
				}
			}

			this.AddHorizontalQuietZone(this.RightQuietZoneWidth);
		}

		protected override string GetDesignTimeFakeData()
		{
			return "12345678901234567890";
		}

		#endregion
	}
}
