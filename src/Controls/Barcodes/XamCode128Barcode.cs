/*
 * Code 128 barcode control built on the grid-based barcode base. Validation accepts non-empty data
 * of at most 48 characters with codes 0 to 255, and in UCC mode also requires a valid
 * application-identifier value. Drawing adds a star-sized bar row and an auto-sized text row, then
 * lays out the left quiet zone, the bar patterns of each encoded character plus a computed check
 * digit, the stop pattern and the right quiet zone. The human-readable text is placed under the
 * bars, spanning the columns between the quiet zones. Changes to ShowText or CodeType only
 * schedule a new arrange.
 */
using System.Linq;
using System.Text;

using Infragistics.Portable.Components;
using Infragistics.Portable.Components.UI.Controls;
using Infragistics.Portable.Graphics;
using Infragistics.Portable.Graphics.Media;
using Infragistics.Portable.Runtime;
using Infragistics.Win.DataVisualization;
using GridUnitType = System.Windows.GridUnitType;

namespace Infragistics.Controls.Barcodes
{
  [WFWidget("UltraCode128Barcode", IsLicensed = true)]
  internal class XamCode128Barcode : XamGridBarcode
  {
    internal override BarcodeBase CreateExternalObject()
    {
      return new Win.DataVisualization.UltraCode128Barcode(this);
    }

    /// <summary>
    /// Supplies the bar pattern for each encoded character, the check digit calculation and the
    /// stop pattern.
    /// </summary>
    private Code128Algorithm Code128Algorithm { get; set; }

    public XamCode128Barcode()
    {
      Code128Algorithm = new Code128Algorithm();

      DefaultStyleKey = typeof(XamCode128Barcode);

      // Default geometry: 10-unit quiet zones on both sides, an X dimension of 1.016 and a bar row
      // weighted 30 against the text row.
      this.LeftQuietZoneWidth = 10;
      this.RightQuietZoneWidth = 10;
      this.XDimension = 1.016;
      this.WidthToHeightRatio = 30.0;
    }

    protected override bool ValidateData(string data)
    {
      if (!base.ValidateData(data) || !AreAllAscii(data))
      {
        return false;
      }

      // In UCC mode an empty result from VerifyUccValue means the application-identifier data was
      // rejected.
      if (CodeType == Code128CodeType.Ucc && Code128Encoder.VerifyUccValue(data, CodeType).Length == 0)
      {
        return false;
      }

      // The length limit is checked on the raw input, before any encoding.
      if (data.Length > 48)
      {
        return false;
      }
      return true;
    }

    private static bool AreAllAscii(string data)
    {
      // Accepts every character code from 0 through 255, so characters above 127 also pass.
      return data.ToCharArray().All(c => c >= 0 && c <= 255);
    }

    protected override void DrawBarcode()
    {
      // Row 0 holds the bars with star weight WidthToHeightRatio; row 1 is auto-sized for the
      // text.
      AddRow(WidthToHeightRatio, GridUnitType.Star);
      AddRow(12 + 2 * XDimension, GridUnitType.Auto);

      string data = Code128Encoder.VerifyUccValue(Data, CodeType);

      // An empty verified value shows the invalid-identifier message and clears the grid instead
      // of drawing.
      if (string.IsNullOrEmpty(data))
      {
        string message = SRP.GetString("InvalidAI");
        ErrorMessage(message);
        ClearBarcodeGrid();
        return;
      }

      // UCC data is shown in its human-readable form; other data is shown with FNC1 markers
      // removed.
      string displayableData =
          CodeType == Code128CodeType.Ucc ? Code128Encoder.GetHumanReadableUccEan(data) : Code128Encoder.RemoveFnc1(data);

      var encodedData = Code128Encoder.ConvertCode(data, CodeType == Code128CodeType.Ucc);
      if (encodedData.Length == 0)
      {
        // Nothing is drawn when encoding produces no characters; only the validity flag records
        // the failure.
        IsValid = false;
        return;
      }

      // The check digit is computed over the encoded characters and appended before the stop
      // pattern.
      encodedData = encodedData + Code128Algorithm.GenerateCheckDigit(encodedData);

      AddHorizontalQuietZone(LeftQuietZoneWidth);

      char[] chars = encodedData.ToCharArray();

      // The column count is read before adding columns so FillBars starts at the first new column,
      // filling row 0 with a row span of 1; the same pattern repeats for each character.
      var nextColumnIndex = BarcodeGrid.ColumnsDefinition.Count;
      AddBarsColumns(Code128Algorithm.Code128Chars[chars[0]]);
      FillBars(Code128Algorithm.Code128Chars[chars[0]], true, 0, 1, nextColumnIndex);

      nextColumnIndex = BarcodeGrid.ColumnsDefinition.Count;
      AddBarsColumns(Code128Algorithm.Code128Chars[chars[1]]);
      FillBars(Code128Algorithm.Code128Chars[chars[1]], true, 0, 1, nextColumnIndex);

      for (int i = 2; i < chars.Length - 1; i++)
      {
        int c = (int)chars[i];
        nextColumnIndex = BarcodeGrid.ColumnsDefinition.Count;
        AddBarsColumns(
            Code128Algorithm.Code128Chars[c]);
        FillBars(Code128Algorithm.Code128Chars[c], true, 0, 1, nextColumnIndex);
      }

      nextColumnIndex = BarcodeGrid.ColumnsDefinition.Count;
      AddBarsColumns(Code128Algorithm.Code128Chars[chars[chars.Length - 1]]);
      FillBars(Code128Algorithm.Code128Chars[chars[chars.Length - 1]], true, 0, 1, nextColumnIndex);

      nextColumnIndex = BarcodeGrid.ColumnsDefinition.Count;
      AddBarsColumns(Code128Algorithm.StopChar);
      FillBars(Code128Algorithm.StopChar, true, 0, 1, nextColumnIndex);

      AddHorizontalQuietZone(RightQuietZoneWidth);

      // The text spans every column between the two quiet zones, so it lines up with the bars from
      // start to stop pattern.
      var textColumnspan = BarcodeGrid.ColumnsDefinition.Count - LeftQuietZoneWidth - RightQuietZoneWidth;
      this.TextBlock = AddText(displayableData, LeftQuietZoneWidth, textColumnspan, 1, 1);
    }


    protected override string GetDesignTimeFakeData()
    {

      // UCC mode needs a sample with an application identifier in parentheses; other modes use
      // plain text.
      return
          this.CodeType == Code128CodeType.Ucc ? "(01)12345678901234" : "Code 128";
    }

    protected override bool ShouldShowText()
    {
      return this.ShowText;
    }

    #region ShowText

    public static readonly DependencyProperty ShowTextProperty =
        DependencyProperty.Register("ShowText", typeof(bool), typeof(XamCode128Barcode),
                                    new PropertyMetadata(true, OnShowTextChanged));

    [WidgetDefaultBoolean(true)]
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

    private static void OnShowTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      ((XamBarcode)d).View.ScheduleArrange();
    }

    #endregion

    #region CodeType

    public static readonly DependencyProperty CodeTypeProperty =
        DependencyProperty.Register("CodeType", typeof(Code128CodeType), typeof(XamCode128Barcode),
                                    new PropertyMetadata(Code128CodeType.Standard, OnCodeTypeChanged));

    [WFWidgetCategory("Behavior")]
    public Code128CodeType CodeType
    {
      get
      {
        return (Code128CodeType)GetValue(CodeTypeProperty);
      }
      set
      {
        SetValue(CodeTypeProperty, value);
      }
    }

    /// <summary>
    /// A code type change only schedules an arrange, which re-runs validation and drawing with the
    /// new mode.
    /// </summary>
    private static void OnCodeTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      ((XamBarcode)d).View.ScheduleArrange();
    }

    private void OnCodeTypeChanged(Code128CodeType oldValue, Code128CodeType newValue)
    {
    }

    #endregion CodeType
  }
}
