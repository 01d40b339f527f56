/*
 * Abstract base control that turns a Data string into a drawn barcode through a companion
 * XamBarcodeView. The constructor creates the view and initializes it before anything else, so
 * every property callback can forward to View: appearance and stretch changes schedule a
 * re-arrange, font changes also restyle, and pixel-ratio changes recompute an effective ratio that
 * the view is told about. When the view arranges, ArrangeBarcode validates Data, substitutes
 * placeholder data in design mode, and either shows an error text or clears it. Subclasses supply
 * the external wrapper object, the placeholder data and stricter validation.
 */
using System;

using Infragistics.Portable;
using Infragistics.Portable.Components;
using Infragistics.Portable.Components.UI;
using Infragistics.Portable.Components.UI.Controls;
using Infragistics.Portable.Graphics;
using Infragistics.Portable.Graphics.Media;
using Infragistics.Portable.Runtime;
using Infragistics.Win.DataVisualization;
using Brush = Infragistics.Portable.Graphics.Media.Brush;
using Stretch = System.Windows.Media.Stretch;
using Visibility = Infragistics.Portable.Components.UI.Visibility;

namespace Infragistics.Controls.Barcodes
{
  /// <summary>
  /// A base barcode widget that supports the visualization of a barcode.
  /// </summary>
  [WfWidgetDescription(true)]
  [WFWidget("BarcodeBase")]
  [XamWrapper]
  [WidgetElement]
  [XamWrapperWidget("XamBarcode")]
  [XamAndroidWidget("BarcodeView")]
  [XamiOSWidget("BarcodeView")]
  [Widget("QRCodeBarcode")]
  internal abstract class XamBarcode : Control, IWidgetInternalObject
  {
    /// <summary>
    /// Wrapper object exposed through IWidgetInternalObject; when it is null the interface getter
    /// returns a new object from CreateExternalObject without assigning this field.
    /// </summary>
    internal BarcodeBase ExternalObject;

    private const string RootGridName = "RootGrid";
    private const string ErrorTextBlockName = "ErrorTextBlock";

    private bool layoutUpdated;
    private bool isDataChanged;
    private bool _suspendDataUpdates;
    /// <summary>
    /// True while Data holds the design-time placeholder, so the next design-mode arrange replaces
    /// it again instead of treating it as user data.
    /// </summary>
    private bool _isDataFake;
    /// <summary>
    /// Holds an error message that could not be displayed because the view had no error text block;
    /// the next failing ArrangeBarcode reports it as an ArgumentException and then clears it.
    /// </summary>
    private string _propertyExceptionString;
    private bool _isValid;
    private Rect _viewport;

    #region Members

    internal const string PixelScalingRatioPropertyName = "PixelScalingRatio";
    internal const string ActualPixelScalingRatioPropertyName = "ActualPixelScalingRatio";
    internal const string BackingBrushPropertyName = "BackingBrush";
    /// <summary>
    /// Each appearance property's change callback routes through OnPropertyChanged with its name,
    /// which decides whether the view restyles, updates brushes or only re-arranges.
    /// </summary>
    public static readonly DependencyProperty BackingBrushProperty =
        DependencyProperty.Register(BackingBrushPropertyName, typeof(Brush), typeof(XamBarcode),
                                    new PropertyMetadata(null, (o, e) => ((XamBarcode)o).OnPropertyChanged(BackingBrushPropertyName, e.OldValue, e.NewValue)));
    internal const string BackingOutlinePropertyName = "BackingOutline";
    public static readonly DependencyProperty BackingOutlineProperty =
        DependencyProperty.Register(BackingOutlinePropertyName, typeof(Brush), typeof(XamBarcode),
                                    new PropertyMetadata(null, (o, e) => ((XamBarcode)o).OnPropertyChanged(BackingOutlinePropertyName, e.OldValue, e.NewValue)));
    internal const string BackingStrokeThicknessPropertyName = "BackingStrokeThickness";
    public static readonly DependencyProperty BackingStrokeThicknessProperty =
        DependencyProperty.Register(BackingStrokeThicknessPropertyName, typeof(double), typeof(XamBarcode),
                                    new PropertyMetadata(0.0, (o, e) => ((XamBarcode)o).OnPropertyChanged(BackingStrokeThicknessPropertyName, e.OldValue, e.NewValue)));
    internal const string BarBrushPropertyName = "BarBrush";
    public static readonly DependencyProperty BarBrushProperty =
        DependencyProperty.Register(BarBrushPropertyName, typeof(Brush), typeof(XamBarcode),
                                    new PropertyMetadata(null, (o, e) => ((XamBarcode)o).OnPropertyChanged(BarBrushPropertyName, e.OldValue, e.NewValue)));
    internal const string FontBrushPropertyName = "FontBrush";
    public static readonly DependencyProperty FontBrushProperty =
        DependencyProperty.Register(FontBrushPropertyName, typeof(Brush), typeof(XamBarcode),
                                    new PropertyMetadata(null, (o, e) => ((XamBarcode)o).OnPropertyChanged(FontBrushPropertyName, e.OldValue, e.NewValue)));
    internal const string FontPropertyName = "Font";
    public static readonly DependencyProperty FontProperty =
        DependencyProperty.Register(FontPropertyName, typeof(string), typeof(XamBarcode),
                                    new PropertyMetadata(null, (o, e) => ((XamBarcode)o).OnPropertyChanged(FontPropertyName, e.OldValue, e.NewValue)));
    public static readonly DependencyProperty DataProperty =
        DependencyProperty.Register("Data", typeof(string), typeof(XamBarcode), new PropertyMetadata(string.Empty, OnDataChanged));
    public static readonly DependencyProperty ErrorMessageTextProperty =
        DependencyProperty.Register("ErrorMessageText", typeof(string), typeof(XamBarcode), new PropertyMetadata(null, OnErrorMessageTextChanged));


    public static readonly DependencyProperty StretchProperty =
        DependencyProperty.Register("Stretch", typeof(Stretch), typeof(XamBarcode),
                                    new PropertyMetadata(Stretch.Uniform, OnStretchChanged));
    #endregion

    internal abstract BarcodeBase CreateExternalObject();

    protected abstract string GetDesignTimeFakeData();

    object IWidgetInternalObject.ExternalObject
    {
      get { return this.ExternalObject ?? this.CreateExternalObject(); }
    }

    internal virtual XamBarcodeView CreateView()
    {
      return new XamBarcodeView(this);
    }

    /// <summary>
    /// Runs from the constructor before view.OnInit, so View is already set when the view
    /// initializes.
    /// </summary>
    internal virtual void OnViewCreated(XamBarcodeView view)
    {
      View = view;
    }

    [DontObfuscate]
    internal virtual XamBarcodeView View { get; set; }

    /// <summary>
    /// NaN means no ratio was requested; the effective ratio then stays at 1.0.
    /// </summary>
    private double _pixelScalingRatio = double.NaN;
    private double _actualPixelScalingRatio = 1.0;
    /// <summary>
    /// The view is created first because later steps, such as setting ErrorMessageText, can trigger
    /// property callbacks; that message's change handler does nothing, so it only sets the default
    /// text.
    /// </summary>
    protected XamBarcode()
    {
      _viewport = Rect.Empty;

      var view = CreateView();
      OnViewCreated(view);
      view.OnInit();
      this.ErrorMessageText = SRP.GetString("ErrorMessageText");
    }

    /// <summary>
    /// While true, OnDataChanged still clears the placeholder flag but neither schedules an arrange
    /// nor raises DataChanged; ArrangeBarcode uses this when it writes placeholder data itself.
    /// </summary>
    private bool SuspendDataUpdates
    {
      get { return _suspendDataUpdates; }
      set { _suspendDataUpdates = value; }
    }

    private bool IsDataFake
    {
      get { return _isDataFake; }
      set { _isDataFake = value; }
    }

    internal string PropertyExceptionString
    {
      get { return this._propertyExceptionString; }
      set { _propertyExceptionString = value; }
    }

    [WFWidgetDesignTimeHidden]
    public bool IsValid
    {
      get { return _isValid; }
      // Only stores the flag; no change notification is raised.
      internal set
      {
        if (value != _isValid)
        {
          _isValid = value;
        }
      }
    }

    protected internal Rect Viewport
    {
      get { return _viewport; }
      // An arrange is scheduled only when the new rectangle differs by Equals from the old one.
      set
      {
        var oldViewport = _viewport;
        _viewport = value;
        if (!oldViewport.Equals(_viewport))
        {
          OnViewportChanged(oldViewport, _viewport);
        }
      }
    }

    private void OnViewportChanged(Rect oldViewport, Rect newViewport)
    {
      View.ScheduleArrange();
    }

    [XamWPSuppressWidgetMember]
    [WFSuppressWidgetMember]
    [WidgetDefaultNumber(double.NaN)]
    public double PixelScalingRatio
    {
      get { return _pixelScalingRatio; }
      // Raises the change path on every assignment, even with an unchanged value, so the effective
      // ratio is recomputed each time.
      set
      {
        double oldValue = _pixelScalingRatio;
        _pixelScalingRatio = value;
        OnPropertyChanged(PixelScalingRatioPropertyName, oldValue, _pixelScalingRatio);
      }
    }

    [WidgetDefaultNumber(1.0)]
    protected internal double ActualPixelScalingRatio
    {
      get { return _actualPixelScalingRatio; }
      set
      {
        double oldValue = _actualPixelScalingRatio;
        _actualPixelScalingRatio = value;
        OnPropertyChanged(ActualPixelScalingRatioPropertyName, oldValue, _actualPixelScalingRatio);
      }
    }

    [WFWidgetCategory("Appearance")]
    public Brush BackingBrush
    {
      get { return (Brush)GetValue(BackingBrushProperty); }
      set { SetValue(BackingBrushProperty, value); }
    }

    [WFWidgetCategory("Appearance")]
    public Brush BackingOutline
    {
      get { return (Brush)GetValue(BackingOutlineProperty); }
      set { SetValue(BackingOutlineProperty, value); }
    }

    [WidgetDefaultNumber(0.0)]
    [WFWidgetCategory("Appearance")]
    public double BackingStrokeThickness
    {
      get { return (double)GetValue(BackingStrokeThicknessProperty); }
      set { SetValue(BackingStrokeThicknessProperty, value); }
    }

    [WFWidgetCategory("Appearance")]
    public Brush BarBrush
    {
      get { return (Brush)GetValue(BarBrushProperty); }
      set { SetValue(BarBrushProperty, value); }
    }
    [WFWidgetCategory("Appearance")]
    [JAVASuppressWidgetMember]
    public Brush FontBrush
    {
      get { return (Brush)GetValue(FontBrushProperty); }
      set { SetValue(FontBrushProperty, value); }
    }

    [JAVASuppressWidgetMember]
    [XamSuppressWidgetMember]
    [WidgetFontProperty("", "Font", "Verdana", 12, false, false)]
    public string Font
    {
      get { return (string)GetValue(FontProperty); }
      set { SetValue(FontProperty, value); }
    }

    /// <summary>
    /// Central change handler for the named appearance properties and the two pixel ratios;
    /// dependency-property callbacks and the ratio setters all call it.
    /// </summary>
    private void OnPropertyChanged(string propertyName, object oldValue, object newValue)
    {
      // Only the backing, outline and bar brushes are passed to the view's brush handler;
      // FontBrush is instead handled as a style change below.
      if (propertyName == BackingBrushPropertyName ||
          propertyName == BackingOutlinePropertyName ||
          propertyName == BarBrushPropertyName)
      {
        View.OnBrushChanged(propertyName, oldValue, newValue);
      }

      switch (propertyName)
      {
        case BackingBrushPropertyName:
        case BackingOutlinePropertyName:
        case BackingStrokeThicknessPropertyName:
        case BarBrushPropertyName:
          View.ScheduleArrange();
          break;
        case FontBrushPropertyName:
        case FontPropertyName:
          // The style is refreshed before the arrange is scheduled, so the arrange sees the new
          // font or text brush.
          View.UpdateStyle();
          View.ScheduleArrange();
          break;
        case PixelScalingRatioPropertyName:
          // If clamping yields NaN the effective ratio falls back to 1.0, otherwise it takes the
          // clamped value; assigning ActualPixelScalingRatio re-enters this method and reaches the
          // view notification below.
          if (double.IsNaN(DeviceUtils.ClampPixelScalingRatio(this.PixelScalingRatio)))
          {
            this.ActualPixelScalingRatio = 1.0;
          }
          else
          {
            this.ActualPixelScalingRatio = DeviceUtils.ClampPixelScalingRatio(this.PixelScalingRatio);
          }

          break;
        case ActualPixelScalingRatioPropertyName:
          View.PixelScalingRatioChanged();
          break;
      }
    }

    [WidgetDefaultString("")]
    [WFWidgetCategory("Data")]
    public string Data
    {
      get { return (string)GetValue(DataProperty); }
      set { SetValue(DataProperty, value); }
    }

    private static void OnDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      ((XamBarcode)d).OnDataChanged((string)e.OldValue, (string)e.NewValue);
    }

    /// <summary>
    /// A non-empty value clears the placeholder flag even while updates are suspended, which is why
    /// ArrangeBarcode sets IsDataFake back to true after assigning its placeholder.
    /// </summary>
    private void OnDataChanged(string oldValue, string newValue)
    {
      if (!string.IsNullOrEmpty(newValue))
      {
        this.IsDataFake = false;
      }

      if (this.SuspendDataUpdates)
      {
        return;
      }

      View.ScheduleArrange();
      if (DataChanged != null)
      {
        // Subscribers are notified after the arrange is scheduled, not after it has run.
        DataChanged(this, new DataChangedEventArgs(newValue));
      }

      this.isDataChanged = true;
    }

    [WidgetDefaultString("")]
    [WFWidgetCategory("Data")]
    public string ErrorMessageText
    {
      get { return (string)GetValue(ErrorMessageTextProperty); }
      set { SetValue(ErrorMessageTextProperty, value); }
    }

    private static void OnErrorMessageTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      ((XamBarcode)d).OnErrorMessageTextChanged((string)e.OldValue, (string)e.NewValue);
    }

    private void OnErrorMessageTextChanged(string oldValue, string newValue)
    {
    }

    [WidgetDefaultString("uniform")]
    [WFWidgetCategory("Appearance")]
    public Stretch Stretch
    {
      get { return (Stretch)GetValue(StretchProperty); }
      set { SetValue(StretchProperty, value); }
    }

    private static void OnStretchChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      ((XamBarcode)d).OnStretchChanged((Stretch)e.OldValue, (Stretch)e.NewValue);
    }

    protected virtual void OnStretchChanged(Stretch oldValue, Stretch newValue)
    {
      View.ScheduleArrange();
    }

    private SR _sr;
    /// <summary>
    /// The resource helper is created lazily on first use and then reused.
    /// </summary>
    internal SR SRP
    {
      get
      {
        if (this._sr == null)
        {
          this._sr = new SR();
        }

        return this._sr;
      }
    }

    /// <summary>
    /// Called for each arrange to decide whether the barcode is drawable and to show or clear the
    /// error text.
    /// </summary>
    protected internal virtual void ArrangeBarcode()
    {
      bool parametersValid = ValidateParameters();
      if (IsDesignMode)
      {
        this.SuspendDataUpdates = true;

        // An empty Data, or one still holding an earlier placeholder, is replaced with the
        // subclass's design-time sample and validated again, so designers see a barcode instead of
        // an error.
        if (string.IsNullOrEmpty(Data) || this.IsDataFake)
        {
          Data = GetDesignTimeFakeData();
          this.IsDataFake = true;

          parametersValid = ValidateParameters();
        }

        this.SuspendDataUpdates = false;
      }
      else
      {
        // Outside design mode any earlier placeholder is treated as real data from now on.
        this.IsDataFake = false;
      }

      if (!parametersValid)
      {
        Exception e;
        // Without a stored message the user-facing ErrorMessageText is used, falling back to the
        // resource string if it is null; a stored message takes priority and is cleared so it is
        // reported only once.
        if (string.IsNullOrEmpty(this.PropertyExceptionString))
        {
          e = new Exception(this.ErrorMessageText ?? this.SRP.GetString("ErrorMessageText"));
        }
        else
        {
          e = new ArgumentException(this.PropertyExceptionString);
          this.PropertyExceptionString = string.Empty;
        }

        ErrorMessage(e);
        // Returning here leaves warnings visible and IsValid false; only a passing validation
        // reaches ClearWarnings.
        return;
      }

      ClearWarnings();
    }

    /// <summary>
    /// Marks the barcode invalid and shows the text in the view's error block; when the view has
    /// none, the text is kept in PropertyExceptionString for the next failing arrange.
    /// </summary>
    internal void ErrorMessage(string errorMessage)
    {
      IsValid = false;
      var errorTextBlock = this.View.GetErrorTextBlock();
      if (errorTextBlock != null)
      {
        errorTextBlock.Text = errorMessage;
        errorTextBlock.Visibility = Visibility.Visible;
        return;
      }

      this.PropertyExceptionString = errorMessage;
    }

    internal void ClearWarnings()
    {
      IsValid = true;

      this.View.GetErrorTextBlock().Visibility = Visibility.Collapsed;
    }

    /// <summary>
    /// Base rule: null or empty data is invalid. Subclasses add format rules and call this first.
    /// </summary>
    protected virtual bool ValidateData(string data)
    {
      if (string.IsNullOrEmpty(data))
        return false;

      return true;
    }

    protected virtual bool ValidateParameters()
    {
      return ValidateData(Data);
    }

    public event EventHandler<ErrorMessageDisplayingEventArgs> ErrorMessageDisplaying;

    protected virtual void OnErrorMessageDisplaying(ErrorMessageDisplayingEventArgs args)
    {
      if (ErrorMessageDisplaying != null)
      {
        ErrorMessageDisplaying(this, args);
      }
    }

    [WFWidgetCategory("Data")]
    public event EventHandler<DataChangedEventArgs> DataChanged;

    internal virtual void ExportVisualDataInternal(VisualData.BarcodeVisualData barcodeVisualData)
    {
      barcodeVisualData.Viewport = Infragistics.Portable.VisualData.RectData.FromRect(Viewport);
    }

    /// <summary>
    /// Prefixes the exception message with the WarningString resource, lets ErrorMessageDisplaying
    /// handlers see that text, then displays it through the string overload.
    /// </summary>
    internal void ErrorMessage(Exception exception)
    {
      var errorText = this.SRP.GetString("WarningString") + exception.Message;
      ErrorMessageDisplayingEventArgs args = new ErrorMessageDisplayingEventArgs(errorText);
      OnErrorMessageDisplaying(args);
      ErrorMessage(errorText);
    }

    internal FontInfo GetFontInfo()
    {

      return FontUtil.ToFontInfo(this.Font);
    }

    /// <summary>
    /// Centers the barcode within the final size, shifting by half a unit before rounding. Example:
    /// width 200 and barcode 150 give 25, then 24.5, which Math.Round's default round-half-to-even
    /// makes 24; height 100 and barcode 60 give 20, then 19.5, rounded to 20. A barcode wider than
    /// the space gives a negative offset, such as 100 versus 150 giving -26.
    /// </summary>
    internal Point CalculateOffset(Size finalSize, Size controlSize)
    {
      var offset = new Point
                       {
                         X = (finalSize.Width - controlSize.Width) / 2,
                         Y = (finalSize.Height - controlSize.Height) / 2
                       };

      offset.X = Math.Round(offset.X - 0.5);
      offset.Y = Math.Round(offset.Y - 0.5);

      return offset;
    }

    internal bool IsDesignMode { get; set; }

    [JAVASuppressWidgetMember]
    public void ProvideContainer(Object container)
    {
      View.OnContainerProvided(container);
    }

    [JAVASuppressWidgetMember]
    public void ContainerResized()
    {
      View.OnContainerResized();
    }

    public void Flush()
    {
      View.Flush();
    }
  }
}
