#region Using directives
using System;

using Infragistics.Portable;
using Infragistics.Portable.Components;
using Infragistics.Portable.Components.UI;
using Infragistics.Portable.Components.UI.Controls;
using Infragistics.Controls.Barcodes.VisualData;
using Infragistics.Portable.Runtime;
using Infragistics.Portable.VisualData;
#endregion // Using directives

namespace Infragistics.Controls.Barcodes
{
    [XamWrapperWidget("XamGridBarcode")]
	[XamiOSWidget("GridBarcodeView")]
    [XamAndroidWidget("GridBarcodeView")]
	[WFWidget("GridBarcodeBase")]
	internal abstract class XamGridBarcode : XamBarcode
    {
        #region Declaration

        internal const string BarcodeGridName = "BarcodeGrid";

        #region public
        #region BarsFillMode

        public static readonly DependencyProperty BarsFillModeProperty = DependencyProperty.Register("BarsFillMode",
                                                                                    typeof(BarsFillMode),
                                                                                    typeof(XamGridBarcode),
                                                                                    new PropertyMetadata(BarsFillMode.FillSpace, OnBarsFillModeChanged));
        #endregion //BarsFillMode

        #region WidthToHeightRatio

        /// <summary>
        /// Identifies the <see cref="WidthToHeightRatio"/> dependency property.
        /// </summary>
        /// <seealso cref="WidthToHeightRatio"/>
        /// <seealso cref="XamBarcode"/>
        public static readonly DependencyProperty WidthToHeightRatioProperty = DependencyProperty.Register("WidthToHeightRatio",
                                                                                    typeof(double),
                                                                                    typeof(XamGridBarcode),
                                                                                    new PropertyMetadata(3.0, OnWidthToHeightRatioChanged));
        #endregion //WidthToHeightRatio

        #region XDimension

        /// <summary>
        /// Identifies the <see cref="XDimension"/> dependency property.
        /// </summary>
        /// <seealso cref="XDimension"/>
        public static readonly DependencyProperty XDimensionProperty = DependencyProperty.Register("XDimension", typeof(double), typeof(XamGridBarcode),
                new PropertyMetadata(0.25, OnXDimensionChanged));
        #endregion //XDimension
        #endregion //public

        #region Private

        int _leftQuietZoneWidth;
        int _rightQuietZoneWidth;
        bool _isSymbolGenerated = true;
        #endregion //Private

        #endregion //Declaration

        #region Properties
        #region public
        #region BarsFillMode

        [WFWidgetCategory("Appearance")]
        [WidgetDefaultString("fillSpace")]        
        public BarsFillMode BarsFillMode
        {
            get { return (BarsFillMode)this.GetValue(BarsFillModeProperty); }
            set { this.SetValue(BarsFillModeProperty, value); }
        }
        #endregion //BarsFillMode

        #region WidthToHeightRatio

        [WFWidgetCategory("Appearance")]
        [WidgetDefaultNumber(3.0)]
        public double WidthToHeightRatio
        {
            get { return (double)this.GetValue(WidthToHeightRatioProperty); }
            set { this.SetValue(WidthToHeightRatioProperty, value); }
        }
        #endregion //WidthToHeightRatio

        #region XDimension

        [WFWidgetCategory("Appearance")]
        [WidgetDefaultNumber(0.25)]
        public double XDimension
        {
            get { return (double)this.GetValue(XDimensionProperty); }
            set { this.SetValue(XDimensionProperty, value); }
        }
        #endregion //XDimension
        #endregion //public

        #region JAVASuppressWidgetMember
#if !SILVERLIGHT

        internal BarcodeGrid BarcodeGrid { get; set; }

        internal TextBlock TextBlock { get; set; }

        private bool IsSymbolGenerated
        {
            get { return _isSymbolGenerated; }
            set { _isSymbolGenerated = value; }
        }
#endif
        #endregion //JAVASuppressWidgetMember

        #region GridBarcodeView

        internal XamGridBarcodeView GridBarcodeView { get; set; }
        #endregion //GridBarcodeView

        #region BarcodeAlgorithm

#if !SILVERLIGHT 
        private BarcodeAlgorithm BarcodeAlgorithm { get; set; }
#endif
        #endregion //BarcodeAlgorithm

        #region Protected
        #region LeftQuietZoneWidth

        protected int LeftQuietZoneWidth
        {
            get { return _leftQuietZoneWidth; }
            set { _leftQuietZoneWidth = value; }
        }
        #endregion //LeftQuietZoneWidth

        #region RightQuietZoneWidth

        protected int RightQuietZoneWidth
        {
            get { return _rightQuietZoneWidth; }
            set { _rightQuietZoneWidth = value; }
        }
        #endregion //RightQuietZoneWidth
        #endregion //Protected

        #endregion //Properties
 
        #region Constructor

        protected XamGridBarcode()
        {
#if !SILVERLIGHT
            DefaultStyleKey = typeof(XamGridBarcode);
#endif
            this.BarcodeAlgorithm = new BarcodeAlgorithm();

            // Verify that the XDimension is valid.
            double xDimension = 1;
            while (MeasureHelper.GetXPixels(this.XDimension) < 1)
            {
                this.XDimension = Math.Round(MeasureHelper.GetXMilimeters(xDimension) * 1000) / 1000;
                xDimension += 0.01;
            }
        }
        #endregion //Constructor

        #region Methods

        #region View
        #region CreateView

        internal override XamBarcodeView CreateView()
        {
            return new XamGridBarcodeView(this);
        }
        #endregion //CreateView

        #region OnViewCreated

        internal override void OnViewCreated(XamBarcodeView view)
        {
            base.OnViewCreated(view);
            this.GridBarcodeView = (XamGridBarcodeView)view;
        }
        #endregion //OnViewCreated
        #endregion //View

        #region Public
        #region OnBarsFillModeChanged

        /// <summary>
        /// Invoked when the <see cref="BarsFillMode"/> changes. 
        /// </summary>
        /// <param name="d">Type: <see cref="DependencyObject" />. </param>
        /// <param name="e">Type: <see cref="DependencyPropertyChangedEventArgs" />  </param>
        private static void OnBarsFillModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((XamGridBarcode)d).OnBarsFillModeChanged((BarsFillMode)e.OldValue, (BarsFillMode)e.NewValue);
        }

        /// <summary>
        /// Schedules a new arrange after the <see cref="BarsFillMode"/> has changed to either <see cref="BarsFillMode.FillSpace"/> or <see cref="BarsFillMode.EnsureEqualSize"/>.
        /// </summary>
        /// <param name="oldValue">Old value of the dependency property.</param>
        /// <param name="newValue">New value of the dependency property.</param>
        private void OnBarsFillModeChanged(BarsFillMode oldValue, BarsFillMode newValue)
        {
            this.View.ScheduleArrange();
        }
        #endregion //OnBarsFillModeChanged

        #region OnWidthToHeightRatioChanged

        /// <summary>
        /// Invoked when the <see cref="WidthToHeightRatio"/> changes. 
        /// </summary>
        /// <param name="d">Type: <see cref="DependencyObject" /></param>
        /// <param name="e">Type: <see cref="DependencyPropertyChangedEventArgs" /></param>
        /// <seealso cref="WidthToHeightRatio"/>
        /// <seealso cref="WidthToHeightRatioProperty"/>
        /// <seealso cref="OnXDimensionChanged(DependencyObject,DependencyPropertyChangedEventArgs)"/>
        internal static void OnWidthToHeightRatioChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((XamGridBarcode)d).OnWidthToHeightRatioChanged((double)e.OldValue, (double)e.NewValue);
        }

        internal virtual void OnWidthToHeightRatioChanged(double oldValue, double newValue)
        {
            if (newValue <= 0)
            {
                string errorMessage = SRP.GetString("InvalidPropertyValue").Replace("{0}", "WidthToHeightRatio").Replace("{1}", (0.001).ToString()).Replace("{2}", 1000.ToString());
                this.GridBarcodeView.ErrorMessage(errorMessage);
                return;
            }
#if !ADVANTAGE_BARCODES
            this.View.ScheduleArrange();
#endif
        }
        #endregion //OnWidthToHeightRatioChanged

        #region OnXDimensionChanged

        /// <summary>
        /// Invoked when the <see cref="XDimension"/> changes. 
        /// </summary>
        /// <param name="d">Type: <see cref="DependencyObject" /></param>
        /// <param name="e">Type: <see cref="DependencyPropertyChangedEventArgs" /></param>
        /// <seealso cref="XDimension"/>
        /// <seealso cref="XDimensionProperty"/>
        /// <seealso cref="OnWidthToHeightRatioChanged(DependencyObject,DependencyPropertyChangedEventArgs)"/>
        internal static void OnXDimensionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((XamGridBarcode)d).OnXDimensionChanged((double)e.OldValue, (double)e.NewValue);
        }

        internal virtual void OnXDimensionChanged(double oldValue, double newValue)
        {
            if (newValue < 0.01 || newValue > 100)
            {
                string errorMessage = SRP.GetString("InvalidPropertyValue").Replace("{0}", "XDimension").Replace("{1}", 0.01.ToString()).Replace("{2}", 100.ToString());
                this.GridBarcodeView.ErrorMessage(errorMessage);
                return;
            }

            if (this.View != null)
                this.View.ScheduleArrange();
        }
        #endregion //OnXDimensionChanged

        #region ValidateParameters

        protected override bool ValidateParameters()
        {
            return base.ValidateParameters() && this.WidthToHeightRatio > 0 && this.XDimension >= 0.01 && this.XDimension <= 100;            
        }
        #endregion //ValidateParameters

        #region OnStretchChanged

#if !SILVERLIGHT
        protected override void OnStretchChanged(System.Windows.Media.Stretch oldValue, System.Windows.Media.Stretch newValue)
        {
            base.OnStretchChanged(oldValue, newValue);

            if (this.BarcodeGrid != null)
            {
                this.View.ScheduleArrange();
            }
        }
#endif
        #endregion //OnStretchChanged

        #region ArrangeBarcode

        protected internal override void ArrangeBarcode()
        {
            if (this.BarcodeGrid == null)
            {
                return;
            }

            base.ArrangeBarcode();            
            
            if (this.IsValid == false)
            {
                this.ClearBarcodeGrid();
            }
            else if (!this.IsDimensionValid())
            {
                Exception e = new ArgumentException(SRP.GetString("InvalidDimension"));
                this.ErrorMessage(e);
                this.ClearBarcodeGrid();
            }

            if (this.IsValid == false || this.IsSymbolGenerated == false)
            {
                this.GridBarcodeView.MeasureBarcodeGrid();
                this.View.ArrangeComplete();
                return;
            }

            this.IsSymbolGenerated = false;

            try
            {
                this.BeginDrawBarcode();
                this.DrawBarcode();
                this.EndDrawBarcode();
            }
            catch (ArgumentException ex)
            {
                this.ErrorMessage(ex);
            }

            this.IsSymbolGenerated = true;

            this.GridBarcodeView.MeasureBarcodeGrid();
            this.View.ArrangeComplete();
        }
        #endregion //ArrangeBarcode

        #region BeginDrawBarcode

        protected virtual void BeginDrawBarcode()
        {
            ClearBarcodeGrid();
        }
        #endregion //BeginDrawBarcode

        #region DrawBarcode

        protected virtual void DrawBarcode()
        {
        }
        #endregion //DrawBarcode

        #region CalculateDefaultSize

        protected internal virtual Size CalculateDefaultSize(double aspectRatio)
        {
            double width = 150;
            double height = 100;

            // if validation has failed, use the Width\Height property or the default size.
            if (this.IsValid == false)
            {
                if (!Double.IsNaN(this.Width))
                    width = this.Width;
                if (!Double.IsNaN(this.Height))
                    height = this.Height;

                return new Size(width, height);
            }

            width = this.BarcodeGrid.ColumnsDefinition.Count * MeasureHelper.GetXPixels(this.XDimension);                
            height = this.WidthToHeightRatio * MeasureHelper.GetYPixels(this.XDimension);

            if (this.TextBlock != null && this.TextBlock.Visibility == Visibility.Visible)
            {
                Size labelSize = this.View.GetLabelSize(this.TextBlock);
                if (labelSize.Width > width)
                {
                    width = labelSize.Width;
                    height = width / aspectRatio;
                }

                height += labelSize.Height;
            }

            width = Math.Round(width - 0.5);
            height = Math.Round(height - 0.5);

            return new Size(width, height);
        }
        #endregion //CalculateDefaultSize

        #region CalculateAspectRatio

        protected internal virtual double CalculateAspectRatio()
        {
            if (!IsValid)
                return 2.0;

            double width = this.BarcodeGrid.ColumnsDefinition.Count;
            double height = this.WidthToHeightRatio;
            return width / height;
        }
        #endregion //CalculateAspectRatio

        #region ExportSerializedVisualData
        public string ExportSerializedVisualData()
        {
            GridBarcodeVisualData data = this.ExportVisualData();
            data.ScaleByViewport();
            return data.Serialize();
        }
        #endregion //ExportSerializedVisualData

        #region ExportVisualData

        [JAVASuppressWidgetMember]
        public GridBarcodeVisualData ExportVisualData()
        {
            GridBarcodeVisualData data = new GridBarcodeVisualData();
            this.ExportVisualDataInternal(data);
            return data;
        }

        internal override void ExportVisualDataInternal(BarcodeVisualData barcodeVisualData)
        {
            base.ExportVisualDataInternal(barcodeVisualData);

            GridBarcodeVisualData data = (GridBarcodeVisualData)barcodeVisualData;

            data.FiguresPath = new PathVisualData("Figures", this.BarcodeGrid.FiguresPath);
            data.FiguresPathRect = new PathVisualData(BarcodeGridName, this.GridBarcodeView.ExportFiguresPathRect());            
        }
        #endregion //ExportVisualData

        #endregion //Public

        #region Protected
        #region ShouldShowText

        protected virtual bool ShouldShowText()
        {
            return true;
        }
        #endregion //ShouldShowText

        #region ClearBarcodeGrid

        internal void ClearBarcodeGrid()
        {
            if (this.BarcodeGrid != null)
                this.BarcodeGrid.Clear();
        }
        #endregion //ClearBarcodeGrid

        #region AddText

        protected TextBlock AddText(string text, int startColumn, int columnSpan, int startRow, int rowSpan)
        {
            if (!this.ShouldShowText())
                return null;

            TextBlock label = new TextBlock { Text = text };

            this.BarcodeGrid.TextPositions.Add(new Module(startRow, startColumn, rowSpan, columnSpan));

            this.BarcodeGrid.Children.Add(label);
            return label;
        }        
        #endregion //AddText

        #region AddBarsColumns

        protected void AddBarsColumns(byte[] bars)
        {
            if (bars == null)
                return;

            foreach (byte singleBar in bars)
            {
                if (singleBar == 0)
                    break;

                this.AddColumns(singleBar);                
            }
        }
        #endregion //AddBarsColumns

        #region AddColumns

        protected void AddColumns(double number)
        {
            for (int i = 0; i < number; i++)
            {
                System.Windows.Controls.ColumnDefinition columnsDefinition = new System.Windows.Controls.ColumnDefinition { Width = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star) };
                this.BarcodeGrid.ColumnsDefinition.Add(columnsDefinition);
            }
        }
        #endregion //AddColumns

        #region AddRow

        protected void AddRow(double height, System.Windows.GridUnitType type)
        {
            System.Windows.Controls.RowDefinition rowsDefinition = new System.Windows.Controls.RowDefinition { Height = new System.Windows.GridLength(height, type) };
            this.BarcodeGrid.RowsDefinition.Add(rowsDefinition);
        }
        #endregion //AddRow

        #region FillBars

        protected void FillBars(byte[] bars, bool isFirstBarPrinted, int startRow, int rowSpan, int startColumn)
        {
            if (bars == null)
                return;

            foreach (byte barWidth in bars)
            {
                if (this.BarcodeGrid.ColumnsDefinition.Count + barWidth <= startColumn || this.BarcodeGrid.RowsDefinition.Count + barWidth <= startRow)
                    break;

                this.FillCell(startColumn, barWidth, startRow, rowSpan, isFirstBarPrinted);
                startColumn += barWidth;
                isFirstBarPrinted = !isFirstBarPrinted;
            }
        }
        #endregion //FillBars

        #region FillCell

        protected void FillCell(int columnNumber, int colSpan, int rowNumber, int rowSpan, bool isBarPrinted = true)
        {
            if (isBarPrinted)
            {
                Module module = new Module(rowNumber, columnNumber, rowSpan, colSpan);
                this.BarcodeGrid.Modules.Add(module);
            }
        }
        #endregion

        #region AddHorizontalQuietZone

        protected void AddHorizontalQuietZone(int modulesNumber)
        {
            for (int i = 0; i < modulesNumber; i++)
            {
                this.AddColumns(1);
            }
        }
        #endregion //AddHorizontalQuietZone

        #region AddVerticalQuietZone

        protected void AddVerticalQuietZone(int modulesNumber)
        {
            for (int i = 0; i < modulesNumber; i++)
            {
                this.AddRow(1, System.Windows.GridUnitType.Star);
            }
        }
        #endregion //AddverticalQuietZone

        #endregion //Protected

        #region Private
        #region EndDrawBarcode

        private void EndDrawBarcode()
        {
            if (this.ActualWidth == 0)
                return;
        }
        #endregion //EndDrawBarcode

        #region IsDimensionValid

        private bool IsDimensionValid()
        {
            return this.BarsFillMode != BarsFillMode.EnsureEqualSize || this.Stretch != System.Windows.Media.Stretch.None || MeasureHelper.GetXPixels(this.XDimension) >= 1;
        }

        #endregion //IsDimensionValid

        #endregion //Private

        #endregion //Methods
    }
}
