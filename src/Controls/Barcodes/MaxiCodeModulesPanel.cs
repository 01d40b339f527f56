/*
 * Draws a MaxiCode symbol as one Path inside a Canvas child of this panel.
 * UpdateModulePanelLDimension picks a size from the available space and the barcode's Stretch
 * mode, and setting LDimension recomputes the shared Dimensions. ArrangeOverrideHelper then reads
 * those Dimensions to turn each Module's row and column into a hexagon, shifting odd rows by half
 * a module, and adds six concentric circles for the center pattern. Barcode must be assigned
 * before UpdateModulePanelLDimension runs, and Modules filled before arrange, since both are read
 * directly.
 */
using System.Collections.Generic;

using Infragistics.Portable;
using Infragistics.Portable.Components.UI;
using Infragistics.Portable.Components.UI.Controls;
using Infragistics.Portable.Graphics.Media;
using Infragistics.Portable.Graphics.Shapes;

using Stretch = System.Windows.Media.Stretch;

namespace Infragistics.Controls.Barcodes
{
    internal class MaxiCodeModulesPanel : Panel
    {
        #region Fields

        private const double Padding = 0.5;
        private double _LDimension;
        private Dimensions _dimensions;

        #endregion

        #region Internal Properties

        /// <summary>
        /// The setter also recomputes every derived size in Dimensions, so the constructor's
        /// Dimensions instance must already exist.
        /// </summary>
        internal double LDimension
        {
            get { return _LDimension; }
            set
            {
                _LDimension = value;
                this.Dimensions.UpdateDimensions(value);
            }
        }
        
        internal Dimensions Dimensions
        {
            get { return _dimensions; }
            set { _dimensions = value; }
        }

        /// <summary>
        /// Readable only inside the panel; while it is null, ArrangeOverrideHelper leaves the
        /// drawing untouched.
        /// </summary>
        internal XamMaxiCodeBarcode Barcode { private get; set; }


        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="MaxiCodeModulesPanel"/>.
        /// </summary>
        public MaxiCodeModulesPanel()
        {
            this.Dimensions = new Dimensions();

            this.Modules = new List<Module>();

            // A zero stroke means figures are drawn without outlines.
            this.FiguresPath = new Path();
            this.FiguresPath.StrokeThickness = 0;

            Panel figuresPanel = new Canvas();
            figuresPanel.Children.Add(this.FiguresPath);
            this.Children.Add(figuresPanel);
        }

        #endregion

        #region Internal Auto Properties

        internal List<Module> Modules { get; set; }
        internal Path FiguresPath { get; set; }

        #endregion

        #region Private & Internal Methods

        /// <summary>
        /// Rebuilds the whole geometry on each call and always returns finalSize unchanged, so it
        /// never asks for more room than it is given.
        /// </summary>
        internal Size ArrangeOverrideHelper(Size finalSize)
        {            
            if (this.Barcode == null)
            {
                return finalSize;
            }

            double moduleWidth = this.Dimensions.ModuleX;
            double moduleHeight = this.Dimensions.ModuleV;

            // The symbol is inset by one module width on the left and one row step (ModuleY) from
            // the top.
            double left = moduleWidth;
            double top = this.Dimensions.ModuleY;

            PathGeometry pathGeometry = new PathGeometry();

            PathFigureCollection pathFigures = new PathFigureCollection();
            // For an invalid barcode an empty geometry is still assigned below, which clears any
            // earlier drawing.
            if (this.Barcode.IsValid)
            {                
                foreach (Module module in Modules)
                {
                    int row = module.Row;
                    int column = module.Column;

                    // Worked example: moduleWidth 1, left 1, column 3, row 1 gives 1 + 3 = 4, then
                    // 4.5 after the odd-row half-module shift.
                    double moduleX = left + column * moduleWidth;
                    if (row % 2 != 0)
                    {
                        moduleX += moduleWidth / 2;
                    }

                    // Rows advance by ModuleY while each hexagon is ModuleV tall, so the row step
                    // and the module height are separate values.
                    double moduleY = top + row * this.Dimensions.ModuleY;

                    pathFigures.Add(CreateModuleFigure(moduleX, moduleY, moduleWidth, moduleHeight));
                }

                // The pattern center sits 14 column steps of ModuleW plus half a module across,
                // and 16 row steps plus half a module height down.
                double centerX = (14 * this.Dimensions.ModuleW) + 0.5 * Dimensions.ModuleX + left;
                double centerY = 16 * Dimensions.ModuleY + 0.5 * Dimensions.ModuleV + top;

                double R6 = this.Dimensions.RDimensions[5];
                // Starting at centerX minus R6 lets every ring, spanning patternLeft + R6 - R to
                // patternLeft + R6 + R, stay centered on centerX.
                double patternLeft = centerX - R6;

                List<PathFigure> ellipses = GetEllipsesFigures(this.Dimensions, patternLeft, centerY);
                foreach (PathFigure ellipse in ellipses)
                {
                    pathFigures.Add(ellipse);
                }                
            }
            
            pathGeometry.Figures = pathFigures;
            this.FiguresPath.Data = pathGeometry;
            
            return finalSize;
        }

        /// <summary>
        /// Builds a closed hexagon with a vertex at top and bottom center, pulled in by 0.5 on each
        /// side. Example: left 0, top 0, width 2, height 2 gives (1,0.5), (1.5,0.75), (1.5,1.25),
        /// (1,1.5), (0.5,1.25), (0.5,0.75).
        /// </summary>
        private static PathFigure CreateModuleFigure(double left, double top, double moduleWidth, double moduleHeight)
        {
            PathFigure pathFigure = new PathFigure();

            pathFigure.IsClosed = true;
            pathFigure.StartPoint = new Infragistics.Portable.Point(left + moduleWidth / 2, top + 0.5);

            LineSegment lineSegment1 = new LineSegment();
            lineSegment1.Point = new Infragistics.Portable.Point(left + moduleWidth - 0.5, top + moduleHeight / 4 + 0.25);
            pathFigure.Segments.Add(lineSegment1);

            LineSegment lineSegment2 = new LineSegment();
            lineSegment2.Point = new Infragistics.Portable.Point(left + moduleWidth - 0.5, top + ((moduleHeight * 3) / 4 - 0.25));
            pathFigure.Segments.Add(lineSegment2);

            LineSegment lineSegment3 = new LineSegment();
            lineSegment3.Point = new Infragistics.Portable.Point(left + moduleWidth / 2, top + moduleHeight - 0.5);
            pathFigure.Segments.Add(lineSegment3);

            LineSegment lineSegment4 = new LineSegment();
            lineSegment4.Point = new Infragistics.Portable.Point(left + 0.5, top + ((moduleHeight * 3) / 4 - 0.25));
            pathFigure.Segments.Add(lineSegment4);

            LineSegment lineSegment5 = new LineSegment();
            lineSegment5.Point = new Infragistics.Portable.Point(left + 0.5, top + moduleHeight / 4 + 0.25);
            pathFigure.Segments.Add(lineSegment5);

            return pathFigure;
        }

        /// <summary>
        /// Makes six circles, each from two half arcs going left to right and back; rings are taken
        /// from index 5 down to 0.
        /// </summary>
        private static List<PathFigure> GetEllipsesFigures(Dimensions dimensions, double patternLeft, double centerY)
        {
            List<PathFigure> figures = new List<PathFigure>();

            double R6 = dimensions.RDimensions[5];

            for (int i = 0; i < 6; i++)
            {
                // Example: R6 10, R 6 gives left patternLeft + 4 and right patternLeft + 16,
                // centered at patternLeft + 10.
                double R = dimensions.RDimensions[5 - i];
                double left = patternLeft + (R6 - R);
                double right = patternLeft + (R6 + R);

                PathFigure pathFigure = new PathFigure() 
                { 
                    StartPoint = new Point(left, centerY) 
                };
                ArcSegment arcSegment1 = new ArcSegment()
                {
                    Point = new Point(right, centerY),
                    Size = new Size(R, R)
                };
                pathFigure.Segments.Add(arcSegment1);

                ArcSegment arcSegment2 = new ArcSegment()
                {
                    Point = new Point(left, centerY),
                    Size = new Size(R, R)
                };
                pathFigure.Segments.Add(arcSegment2);

                // Neighbouring rings get opposite sweep directions, so their winding alternates.
                SweepDirection direction = i % 2 == 0 ? SweepDirection.Counterclockwise : SweepDirection.Clockwise;
                arcSegment1.SweepDirection = direction;
                arcSegment2.SweepDirection = direction;

                figures.Add(pathFigure);
            }

            return figures;
        }

        /// <summary>
        /// Derives LDimension from the available size: a fixed 25.5 for Stretch.None, otherwise the
        /// converted side scaled by 29/32 (a side of 32 converted units gives 29).
        /// </summary>
        internal void UpdateModulePanelLDimension(Size size)
        {
            // When both sides are unbounded the size collapses to zero so no infinite value
            // reaches the conversion.
            if (double.IsInfinity(size.Width) && double.IsInfinity(size.Height))
            {
                size.Width = size.Height = 0;
            }

            switch (this.Barcode.Stretch)
            {
                case Stretch.None: LDimension = 25.5;
                    break;
                // UniformToFill fits the larger side; an unbounded side is always the larger one,
                // so here it yields zero.
                case Stretch.UniformToFill:                                       
                    if (size.Width > size.Height)
                    {
                        if (double.IsInfinity(size.Width))
                        {
                            size.Width = 0;
                        }

                        LDimension = MeasureHelper.GetXMilimeters(size.Width) * 29 / 32;
                    }
                    else
                    {
                        if (double.IsInfinity(size.Height))
                        {
                            size.Height = 0;
                        }

                        LDimension = MeasureHelper.GetXMilimeters(size.Height) * 29 / 32;
                    }
                    break;
                // Fill, Uniform and any other mode fit the smaller side, keeping the symbol inside
                // both dimensions.
                case Stretch.Fill:
                case Stretch.Uniform:
                default:
                    if (size.Width < size.Height)
                    {
                        if (double.IsInfinity(size.Width))
                        {
                            size.Width = 0;
                        }

                        LDimension = MeasureHelper.GetXMilimeters(size.Width) * 29 / 32;
                    }
                    else
                    {
                        if (double.IsInfinity(size.Height))
                        {
                            size.Height = 0;
                        }

                        LDimension = MeasureHelper.GetXMilimeters(size.Height) * 29 / 32;
                    }
                    break;
            }
        }     

        #endregion
    }
}
