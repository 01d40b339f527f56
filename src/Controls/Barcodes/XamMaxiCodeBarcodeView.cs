/*
 * Draws a MaxiCode barcode on top of the shared barcode view. The constructor gives the barcode a
 * modules panel that points back to it. Render draws the panel's figures and text labels after the
 * base backing. MeasureBarcodeGrid sizes the panel to the viewport.
 */
using Infragistics.Portable.Graphics.Shapes;
using Infragistics.Portable.Components.UI.Controls;
using Infragistics.Portable;
using Infragistics.Portable.Components.UI;

namespace Infragistics.Controls.Barcodes
{
    internal class XamMaxiCodeBarcodeView : XamBarcodeView
    {
        public XamMaxiCodeBarcodeView(XamMaxiCodeBarcode barcode)
            : base(barcode)
        {
            this.XamMaxiCodeBarcode = barcode;
            this.XamMaxiCodeBarcode.ModulesPanel = new MaxiCodeModulesPanel();
            this.XamMaxiCodeBarcode.ModulesPanel.Barcode = barcode;
        }

        private XamMaxiCodeBarcode XamMaxiCodeBarcode { get; set; }

        /// <summary>
        /// The base Render restores its scaling before returning, so the scale is applied again
        /// here for the modules and labels and undone at the end.
        /// </summary>
        protected override void Render()
        {
            base.Render();
            if (Barcode != null && Barcode.ActualPixelScalingRatio != 1)
            {                
                Context.Save();
                Context.Scale(Barcode.ActualPixelScalingRatio, Barcode.ActualPixelScalingRatio);
            
            }
            Path path = this.XamMaxiCodeBarcode.ModulesPanel.FiguresPath;
            path.Fill = Barcode.BarBrush;
            Context.RenderPath(path);
            foreach (UIElement ui in this.XamMaxiCodeBarcode.ModulesPanel.Children)
            {
                var tb = ui as TextBlock;
                if (tb != null)
                {
                    SetTextBrush(tb, this.Barcode.FontBrush);
                    Context.SetFontInfo(this.GetLabelFont());
                    Context.RenderTextBlock(tb);
                }
            }
            if (Barcode != null && Barcode.ActualPixelScalingRatio != 1)
            {
                Context.Restore();
            }
        }
        
        /// <summary>
        /// The message is stored on the barcode, and a re-arrange is queued so it gets shown.
        /// </summary>
        internal void ErrorMessage(string errorMessage)
        {
            Barcode.PropertyExceptionString = errorMessage;
            ScheduleArrange();
        }

        /// <summary>
        /// The panel's dimension is updated before it is arranged, both using the current viewport
        /// size.
        /// </summary>
        internal void MeasureBarcodeGrid()
        {
            Size viewportSize = new Size(XamMaxiCodeBarcode.Viewport.Width, XamMaxiCodeBarcode.Viewport.Height);
            this.XamMaxiCodeBarcode.ModulesPanel.UpdateModulePanelLDimension(viewportSize);
            this.XamMaxiCodeBarcode.ModulesPanel.ArrangeOverrideHelper(viewportSize);            
        }
    }
}
