using Infragistics.Portable.VisualData;

namespace Infragistics.Controls.Barcodes.VisualData
{
    /// <summary>
    /// The visual data of a barcode: the area it was drawn in.
    /// </summary>
    public class BarcodeVisualData
    {
        /// <summary>
        /// Gets or sets the area that the barcode was drawn in.
        /// </summary>
        public RectData Viewport { get; set; }
    }

    /// <summary>
    /// The visual data of a grid barcode: the rectangles of its bars and the rectangle around them.
    /// </summary>
    public class GridBarcodeVisualData : BarcodeVisualData
    {
        /// <summary>
        /// Gets or sets the rectangles of the bars.
        /// </summary>
        public PathVisualData FiguresPath { get; set; }

        /// <summary>
        /// Gets or sets the rectangle that encloses all the bars.
        /// </summary>
        public PathVisualData FiguresPathRect { get; set; }

        /// <summary>
        /// Makes every rectangle relative to the viewport (0 to 1).
        /// </summary>
        public void ScaleByViewport()
        {
            // Viewport, FiguresPath and FiguresPathRect must all be set; both paths are scaled by
            // the same width and height.
            this.FiguresPath.Scale(this.Viewport.Width, this.Viewport.Height);
            this.FiguresPathRect.Scale(this.Viewport.Width, this.Viewport.Height);
        }

        /// <summary>
        /// Returns the visual data as JSON.
        /// </summary>
        public string Serialize()
        {
            // Keys are written in a fixed order, and all three parts must be non-null, since each
            // supplies its own JSON.
            return "{\"viewport\":" + this.Viewport.Serialize() + ",\"figuresPath\":" + this.FiguresPath.Serialize() + ",\"figuresPathRect\":" + this.FiguresPathRect.Serialize() + "}";
        }
    }
}
