/*
 * Draws a grid-based barcode. The constructor gives the barcode a new BarcodeGrid that points back
 * to it. MeasureBarcodeGrid sizes and arranges that grid to the barcode's viewport, and Render
 * paints the grid's figure path with the bar brush, then each text block child with the font
 * brush. ErrorMessage stores text on the barcode and schedules an arrange. ExportFiguresPathRect
 * returns one rectangle bounding all the grid's figures.
 */
#region Using directives

using Infragistics.Portable;
using Infragistics.Portable.Components.UI.Panels;
using Infragistics.Portable.Components.UI.Controls;
using Infragistics.Portable.Graphics;
using Infragistics.Portable.Graphics.Media;
using Infragistics.Portable.Graphics.Shapes;
using Infragistics.Portable.Components;
using Infragistics.Portable.Components.UI;
using Infragistics.Portable.Runtime;
using Infragistics.Controls.Barcodes;

#endregion // Using directives

namespace Infragistics.Controls.Barcodes
{
	internal class XamGridBarcodeView : XamBarcodeView
	{
		#region Properties (Private)

        private XamGridBarcode XamGridBarcode { get; set; }

		#endregion // Properties (Private)

		#region Construction

		/// <summary>
		/// Initializes a new BarcodeView.
		/// </summary>
		public XamGridBarcodeView(XamGridBarcode barcode)
			: base(barcode)
		{
            XamGridBarcode = barcode;
			XamGridBarcode.BarcodeGrid = new BarcodeGrid();
			XamGridBarcode.BarcodeGrid.Barcode = XamGridBarcode;
		}

		#endregion // Construction

		#region Methods

		protected override void Render()
		{
			base.Render();
			
			// This Save and Scale pair with the Restore at the end under the same condition, so
			// the scale covers both the path and the text; at a ratio of exactly 1.0 no state is
			// pushed.
			if (this.Barcode != null && this.Barcode.ActualPixelScalingRatio != 1.0f)
			{
				this.Context.Save();
				this.Context.Scale(this.Barcode.ActualPixelScalingRatio, this.Barcode.ActualPixelScalingRatio);
			}

			Path figuresPath = this.XamGridBarcode.BarcodeGrid.FiguresPath;
			figuresPath.Fill = this.Barcode.BarBrush;

			// The path's own transform is pushed only around the path draw and popped before the
			// text blocks are rendered.
			if (figuresPath.RenderTransform != null)
			{
				this.Context.Save();
				this.Context.ApplyTransform(figuresPath.RenderTransform);
			}

			this.Context.RenderPath(figuresPath);

			if (figuresPath.RenderTransform != null)
			{
				this.Context.Restore();
			}

			// render the text blocks themselves in their own FigurePaths
			foreach (UIElement child in this.XamGridBarcode.BarcodeGrid.Children)
			{
				TextBlock tb = child as TextBlock;
				// Only TextBlock children are drawn here; other children are skipped.
				if (tb != null)
				{
					// Brush and font are set again for each text block before it is drawn.
					this.SetTextBrush(tb, this.Barcode.FontBrush);
					this.Context.SetFontInfo(this.GetLabelFont());
					this.Context.RenderTextBlock(tb);
				}
			}

			if (this.Barcode != null && this.Barcode.ActualPixelScalingRatio != 1.0f)
				this.Context.Restore();
		}

		internal void ErrorMessage(string errorMessage)
		{
			this.Barcode.PropertyExceptionString = errorMessage;

			this.ScheduleArrange();
		}

		internal void MeasureBarcodeGrid()
		{
			Size constraint = new Size(this.XamGridBarcode.Viewport.Width, this.XamGridBarcode.Viewport.Height);
			// The same viewport size serves as both the measure constraint and the arrange size.
			this.XamGridBarcode.BarcodeGrid.MeasureBarcodeGrid(constraint);
			this.XamGridBarcode.BarcodeGrid.ArrangeBarcodeGrid(constraint);
		}

		/// <summary>
		/// Generate a 1x1 FigurePath encompassing the area of all the figures in FiguresPath
		/// </summary>
		internal Path ExportFiguresPathRect()
		{
			// Each child of the geometry group is cast to RectangleGeometry by the foreach loop.
			GeometryCollection exportFigures = ((GeometryGroup)this.XamGridBarcode.BarcodeGrid.FiguresPath.Data).Children;
			double maxRight = double.MinValue;
			double maxBottom = double.MinValue;
			double minLeft = double.MaxValue;
			double minTop = double.MaxValue;
			foreach (RectangleGeometry rectangleGeometry in exportFigures)
			{
				// Get each figure's rect
				var rect = rectangleGeometry.Rect;
				var left = rect.Left;
				var right = rect.Right;
				var top = rect.Top;
				var bottom = rect.Bottom;

				// Find the max and min values to determine the figure that encompasses the entire area
				minLeft = left < minLeft ? left : minLeft;
				minTop = top < minTop ? top : minTop;
				maxRight = right > maxRight ? right : maxRight;
				maxBottom = bottom > maxBottom ? bottom : maxBottom;
			}

			// The left and top need to be given more of the whitespace,
			// that is why add 1 to the 'Left' and 'Top'
			var rectangle = new Rect(minLeft + 1.0d, minTop + 1.0d, maxRight - minLeft, maxBottom - minTop);
			// For figures spanning x 2 to 8 and y 1 to 9, the result is Rect(3, 2, 6, 8): the
			// position shifts by one and the size is unchanged.
			return new Path
			{
				Data = new RectangleGeometry
				{
					Rect = rectangle,
				}
			};
		}

		#endregion // Methods
	}
}
