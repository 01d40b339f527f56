using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Infragistics.Controls.Barcodes;
using Infragistics.Portable.Graphics;
using Brush = Infragistics.Portable.Graphics.Media.Brush;
using Stretch = System.Windows.Media.Stretch;

namespace Infragistics.Win.DataVisualization
{
    /// <summary>
    /// The base of the barcode controls: a Windows Forms control that shows the barcode that its Data encodes.
    /// </summary>
    public abstract class BarcodeBase : Control
    {
        /// <summary>
        /// Owns the drawing surface of the barcode; painting and resizing are passed to it.
        /// </summary>
        private readonly ComponentContainer container;

        internal BarcodeBase(XamBarcode barcode)
        {
            // All drawing happens in OnPaint through the container. Double buffering avoids
            // flicker, and ResizeRedraw repaints on every resize.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            this.Barcode = barcode;
            // The link back to this control is set before the container and font are handed over.
            barcode.ExternalObject = this;
            this.container = new ComponentContainer(this);
            barcode.ProvideContainer(this.container);
            // Called explicitly so the barcode gets the initial font. This needs Barcode to be
            // assigned first.
            this.OnFontChanged(EventArgs.Empty);
            // Events are re-raised with this control as the sender.
            barcode.DataChanged += (sender, e) => this.DataChanged?.Invoke(this, e);
            barcode.ErrorMessageDisplaying += (sender, e) => this.ErrorMessageDisplaying?.Invoke(this, e);
        }

        internal XamBarcode Barcode { get; }

        #region Events

        /// <summary>
        /// Occurs when the Data changes.
        /// </summary>
        [Category("Behavior")]
        public event EventHandler<DataChangedEventArgs> DataChanged;

        /// <summary>
        /// Occurs when the barcode shows an error message instead of a symbol.
        /// </summary>
        public event EventHandler<ErrorMessageDisplayingEventArgs> ErrorMessageDisplaying;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the data that the barcode encodes.
        /// </summary>
        [Category("Behavior")]
        public string Data
        {
            get { return this.Barcode.Data; }
            set { this.Barcode.Data = value; }
        }

        /// <summary>
        /// Gets or sets the message shown when the data cannot be encoded.
        /// </summary>
        [Category("Behavior")]
        public string ErrorMessageText
        {
            get { return this.Barcode.ErrorMessageText; }
            set { this.Barcode.ErrorMessageText = value; }
        }

        /// <summary>
        /// Gets whether the barcode could encode its data.
        /// </summary>
        [Browsable(false)]
        public bool IsValid
        {
            get { return this.Barcode.IsValid; }
        }

        [Category("Appearance")]
        public Stretch Stretch
        {
            get { return this.Barcode.Stretch; }
            set { this.Barcode.Stretch = value; }
        }

        [Category("Appearance")]
        public Brush BackingBrush
        {
            get { return this.Barcode.BackingBrush; }
            set { this.Barcode.BackingBrush = value; }
        }

        [Category("Appearance")]
        public Brush BackingOutline
        {
            get { return this.Barcode.BackingOutline; }
            set { this.Barcode.BackingOutline = value; }
        }

        [Category("Appearance")]
        public double BackingStrokeThickness
        {
            get { return this.Barcode.BackingStrokeThickness; }
            set { this.Barcode.BackingStrokeThickness = value; }
        }

        [Category("Appearance")]
        public Brush BarBrush
        {
            get { return this.Barcode.BarBrush; }
            set { this.Barcode.BarBrush = value; }
        }

        [Category("Appearance")]
        public Brush FontBrush
        {
            get { return this.Barcode.FontBrush; }
            set { this.Barcode.FontBrush = value; }
        }

        /// <summary>
        /// Tells the barcode whether it stands on a designer surface, where empty Data shows sample data.
        /// </summary>
        public override ISite Site
        {
            get { return base.Site; }
            set
            {
                base.Site = value;
                // A null site, or one outside design mode, turns design mode off.
                this.Barcode.IsDesignMode = value != null && value.DesignMode;
                this.Barcode.View.ScheduleArrange();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Lays the barcode out now instead of before the next paint.
        /// </summary>
        public void Flush()
        {
            this.Barcode.Flush();
        }

        /// <summary>
        /// Hands the control's font to the barcode as its "family;size in pixels" font string.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // The invariant culture keeps the decimal point a period, so a size of 13.33 pixels is
            // written "13.33" and never "13,33".
            this.Barcode.Font = string.Format(CultureInfo.InvariantCulture, "{0};{1}", this.Font.FontFamily.Name, DeviceUtils.PointsToPixels(this.Font.SizeInPoints));
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Barcode can still be null if a resize arrives before the constructor body assigns
            // it.
            this.Barcode?.ContainerResized();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            this.container.Paint(e.Graphics);
        }

        #endregion
    }
}
