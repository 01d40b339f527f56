/*
 * Lays out barcode modules on a grid of row and column definitions and draws them.
 * MeasureBarcodeGrid reads the label size from the TextBlock children and fits the control to the
 * barcode's aspect ratio. It then turns star rows and columns into the RowPixelHeights and
 * ColumnPixelWidths lists and records barsOffset and isTextLonger. ArrangeBarcodeGrid reads that
 * state to draw each Module as a rectangle in one shared Path and to place each TextBlock at its
 * matching TextPositions entry. Measure must run before arrange, because the pixel lists stay null
 * until then and module sizes and offsets come out as zero.
 */
using Infragistics.Portable;
using Infragistics.Portable.Components.UI;
using Infragistics.Portable.Components.UI.Controls;
using Infragistics.Portable.Graphics;
using Infragistics.Portable.Graphics.Media;
using Infragistics.Portable.Graphics.Shapes;
using Size = Infragistics.Portable.Size;
using Stretch = System.Windows.Media.Stretch;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;

namespace Infragistics.Controls.Barcodes
{
    internal class BarcodeGrid : Panel
    {
        /// <summary>
        /// Returned by the sum and span helpers when a pixel list is null or a span runs past the
        /// definitions. GetSumSize maps it to 0, and ArrangeTextBlock replaces it with the full
        /// summed width.
        /// </summary>
        private const Int32 InvalidValue = -1;
        /// <summary>
        /// Set by CorrectControlSize during measure. It is added to every module rectangle,
        /// subtracted again in the Path's translate transform, and also subtracted from the text X
        /// when isTextLonger is set.
        /// </summary>
        private Point barsOffset;
        /// <summary>
        /// Read only from AreEnsureEqualSizeValidSettings, which runs after MeasureBarcodeGrid has
        /// checked Barcode for null.
        /// </summary>
        private SR SRP
        {
            get { return Barcode.SRP; }
        }
        public BarcodeGrid()
        {
            this.RowsDefinition = new Collection<RowDefinition>();
            this.ColumnsDefinition = new Collection<ColumnDefinition>();
            this.Modules = new List<Module>();
            this.TextSize = new Size(0, 0);
            this.TextPositions = new List<Module>();
            
            // Zero stroke means each rectangle paints only its fill, so bars cover exactly the
            // computed pixel widths and heights.
            this.FiguresPath = new Path() { StrokeThickness = 0 };
            Canvas canvas = new Canvas();
            canvas.Children.Add(this.FiguresPath);
            // The Canvas holding the Path is the panel's first child. TextBlocks added later are
            // the children that ArrangeBarcodeGrid and ClearTextBlock look for.
            base.Children.Add(canvas);
        }

        internal Path FiguresPath { get; set; }
        internal List<Module> Modules { get; set; }

        /// <summary>
        /// Matched to TextBlock children by order: the n-th TextBlock in Children is placed using
        /// TextPositions[n].
        /// </summary>
        internal List<Module> TextPositions { get; set; }

        private Size _textSize;
        /// <summary>
        /// Label size measured in MeasureBarcodeGrid. It is taken out of the height given to star
        /// rows and shared among the auto rows.
        /// </summary>
        private Size TextSize
        {
            get { return _textSize; }
            set { _textSize = value; }
        }

        private List<Double> _rowPixelHeights;
        /// <summary>
        /// Null until the first SaveRowHeights and empty when there are no star rows. Otherwise it
        /// holds one entry per RowsDefinition, and auto rows hold an equal share of the text
        /// height.
        /// </summary>
        private List<Double> RowPixelHeights
        {
            get { return _rowPixelHeights; }
            set { _rowPixelHeights = value; }
        }

        private List<Double> _columnPixelWidths;
        /// <summary>
        /// Null until the first SaveColumnsWidths and empty when there are no star columns.
        /// Non-star columns get 0.
        /// </summary>
        private List<Double> ColumnPixelWidths
        {
            get { return _columnPixelWidths; }
            set { _columnPixelWidths = value; }
        }

        Int32 _autoRowsNumber;
        /// <summary>
        /// Number of non-star rows found by the last SaveRowHeights that had star rows.
        /// CheckDoesFit uses it as the minimum pixel height.
        /// </summary>
        internal Int32 AutoRowsNumber
        {
            get { return _autoRowsNumber; }
            set { _autoRowsNumber = value; }
        }

        XamGridBarcode _barcode;
        internal XamGridBarcode Barcode
        {
            get { return _barcode; }
            set { _barcode = value; }
        }

        private Collection<ColumnDefinition> _columnsDefinition;
        public Collection<ColumnDefinition> ColumnsDefinition
        {
            get { return _columnsDefinition; }
            private set { _columnsDefinition = value; }
        }

        private Collection<RowDefinition> _rowsDefinition;
        public Collection<RowDefinition> RowsDefinition
        {
            get { return _rowsDefinition; }
            private set { _rowsDefinition = value; }
        }

        /// <summary>
        /// Draws only when the barcode is valid and both sides are non-zero. Otherwise an empty
        /// geometry replaces the previous bars. Text is placed in either case, and the whole Path
        /// is shifted by the offset Barcode.CalculateOffset gives for the final size against the
        /// summed pixel size.
        /// </summary>
        internal Size ArrangeBarcodeGrid(Size finalSize)
        {
            if (this.Barcode == null)
                return finalSize;

            // A zero side hides the barcode: no rectangles are added and every text span width is
            // forced to 0.
            Boolean shouldHide = (finalSize.Width == 0 || finalSize.Height == 0);
            
            GeometryGroup figuresGroup = new GeometryGroup();
            if (this.Barcode.IsValid && !shouldHide)
            {
                foreach (Module module in Modules)
                {
                    figuresGroup.Children.Add(this.GetBarGeomertry(module));
                }
            }

            Int32 textBlockCount = 0;
            foreach (UIElement child in this.Children)
            {
                TextBlock text = child as TextBlock;
                if (text != null)
                {
                    // Throws if there are more TextBlock children than TextPositions entries,
                    // since the List indexer is used directly.
                    this.ArrangeTextBlock(text, finalSize, shouldHide, this.TextPositions[textBlockCount]);
                    textBlockCount++;
                }
            }


            this.FiguresPath.Data = figuresGroup;

            Size sumSize = this.GetSumSize();
            Point relativeOffset = this.Barcode.CalculateOffset(finalSize, sumSize);

            TranslateTransform tt = new TranslateTransform();
            // Example: with barsOffset (5,0) and relativeOffset (10,4), a module in column 0 gets
            // rect left 5 and translate X 5. It is drawn at X 10, so the net position is
            // relativeOffset plus the column and row offsets.
            tt.X = relativeOffset.X - barsOffset.X;
            tt.Y = relativeOffset.Y - barsOffset.Y;
            this.FiguresPath.RenderTransform = tt;
            return finalSize;
        }

        private Boolean isTextLonger;

        /// <summary>
        /// If several TextBlocks exist, the last one found sets TextSize. The returned size is the
        /// corrected control size only when the barcode is valid; otherwise the available size is
        /// returned unchanged.
        /// </summary>
        internal Size MeasureBarcodeGrid(Size availableSize)
        {
            foreach (UIElement child in this.Children)
            {
                TextBlock text = child as TextBlock;
                if (text != null)
                {
                    this.TextSize = this.Barcode.View.GetLabelSize(text);
                }
            }

            if (this.Barcode != null)
            {
                // GetControlSize fills the pixel lists first. CorrectControlSize then sets
                // barsOffset and isTextLonger and clamps the result to availableSize.
                Size controlSize = this.CorrectControlSize(this.GetControlSize(availableSize), availableSize);

                if (this.Barcode.BarsFillMode == BarsFillMode.EnsureEqualSize)
                {
                    // Reports problems through Barcode.ErrorMessage or Barcode.ClearWarnings
                    // rather than through the size returned here.
                    this.AreEnsureEqualSizeValidSettings(availableSize);
                }

                if (this.Barcode.IsValid)
                    return controlSize;
            }
            return availableSize;
        }

        /// <summary>
        /// Pixel lists, barsOffset, isTextLonger and TextSize keep their values until the next
        /// measure.
        /// </summary>
        public void Clear()
        {
            this.RowsDefinition.Clear();
            this.ColumnsDefinition.Clear();
            this.Modules.Clear();
            this.ClearTextBlock();

            this.FiguresPath.Data = null;
        }

        private void ClearTextBlock()
        {
            // Children are collected into a separate list first, because removing them inside the
            // foreach over Children would break the enumeration.
            List<TextBlock> textsToBeRemoved = new List<TextBlock>();

            foreach (UIElement child in this.Children)
            {
                TextBlock text = child as TextBlock;
                textsToBeRemoved.Add(text);
            }

            foreach (var item in textsToBeRemoved)
            {
                this.Children.Remove(item);
            }

            this.TextPositions.Clear();
        }

        /// <summary>
        /// Skipped for Stretch.None. A zero summed side builds an InvalidHeight or InvalidWidth
        /// message, with the definition count and available size put in for {0} and {1}. A size too
        /// small for one pixel per column or auto row builds SmallSize. Each is reported only while
        /// the barcode is valid. If the barcode is already invalid and the grid now fits, its
        /// warnings are cleared.
        /// </summary>
        private Boolean AreEnsureEqualSizeValidSettings(Size finalSize)
        {
            if (this.Barcode.Stretch == Stretch.None)
                return true;
            Size sumSize = GetSumSize();
            string message;
            if (sumSize.Height == 0 || sumSize.Width == 0)
            {
                // When height is zero but the barcode is invalid, the width message is built
                // instead, and it is not reported because the next check fails as well.
                if (sumSize.Height == 0 && this.Barcode.IsValid)
                {
                    message = SRP.GetString("InvalidHeight").Replace("{0}", this.RowsDefinition.Count.ToString()).Replace("{1}", finalSize.Height.ToString());
                }
                else
                {
                    message = SRP.GetString("InvalidWidth").Replace("{0}", this.ColumnsDefinition.Count.ToString()).Replace("{1}", finalSize.Width.ToString());
                }
                    
                if (this.Barcode.IsValid)
                {
                    Exception exc = new ArgumentException(message);
                    this.Barcode.ErrorMessage(exc);
                    return false;
                }
            }

            if (!this.CheckDoesFit(finalSize, sumSize))
            {
                message = SRP.GetString("SmallSize").Replace("{0}", finalSize.Width.ToString()).Replace("{1}", finalSize.Height.ToString());
                if (this.Barcode.IsValid)
                {
                    Exception exc = new ArgumentException(message);
                    this.Barcode.ErrorMessage(exc);
                    return false;
                }
            }
            // Recovery path: a barcode marked invalid by an earlier pass becomes clean again once
            // the grid has size and fits in finalSize.
            if(!Barcode.IsValid && this.CheckShouldClear(finalSize, sumSize))
            {
                Barcode.ClearWarnings();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Needs at least one pixel per column in width and AutoRowsNumber pixels in height, and a
        /// zero control side counts as fitting. With UniformToFill only the side where finalSize is
        /// not larger is checked. Example: 30 columns and a final width of 25 fails under Uniform
        /// or Fill.
        /// </summary>
        private Boolean CheckDoesFit(Size finalSize, Size controlSize)
        {
            if (controlSize.Width == 0 || controlSize.Height == 0)
                return true;
            Stretch stretch = this.Barcode.Stretch;
            if (stretch == Stretch.UniformToFill)
            {
                if (finalSize.Width <= controlSize.Width)//the width is the shorter one - so, we need to check if possible to fit with autorowsHeight
                {
                    return finalSize.Height >= this.AutoRowsNumber;
                }
                else if (finalSize.Height <= controlSize.Height)//other side short
                {
                    return finalSize.Width >= this.ColumnsDefinition.Count;
                }
                return true;
            }
            return finalSize.Width >= this.ColumnsDefinition.Count && finalSize.Height >= this.AutoRowsNumber;
        }

        /// <summary>
        /// True when the grid has non-zero size and fits inside finalSize: both sides must fit in
        /// general, and either side is enough under UniformToFill.
        /// </summary>
        private Boolean CheckShouldClear(Size finalSize, Size controlSize)
        {
            Double controlHeight = controlSize.Height;
            Double controlWidth = controlSize.Width;

            Boolean hasSize = controlHeight > 0 && controlWidth > 0;
            if (Barcode.Stretch == Stretch.UniformToFill)
                return hasSize && (controlWidth <= finalSize.Width || controlHeight <= finalSize.Height);
            return hasSize && (controlWidth <= finalSize.Width && controlHeight <= finalSize.Height);
        }

        #region Helpers for Arrange

        /// <summary>
        /// Left and top are sums of the preceding columns and rows. Example: ColumnPixelWidths
        /// [2,2,3] and a module at column 2 with ColSpan 1 gives left 4 plus barsOffset.X, and
        /// width 3.
        /// </summary>
        private Geometry GetBarGeomertry(Module module)
        {
            Double top = this.barsOffset.Y + this.GetTopOffset(module.Row);
            Double left = this.barsOffset.X + this.GetLeftOffset(module.Column);
            Double width = this.GetWidth(module.Column, module.ColSpan);
            Double height = this.GetHeight(module.Row, module.RowSpan);
            Rect rect = new Rect(left, top, width, height);
            return new RectangleGeometry(){ Rect = rect };
        }

        /// <summary>
        /// Centers the label over the width of its column span. When the span covers every column
        /// and that width is less than the label on a valid barcode, the width is raised to the
        /// label width so the inner offset becomes 0. Example: span 120 and text 100 gives
        /// innerLeft 10; span 80 and text 100 gives innerLeft 0.
        /// </summary>
        private void ArrangeTextBlock(TextBlock text, Size finalSize, Boolean shouldHide, Module textPosition)
        {
            Size sumSize = this.GetSumSize();

            Point relativeOffset = this.Barcode.CalculateOffset(finalSize, sumSize);
            // When the label is wider than the bars, barsOffset holds the bars' offset inside the
            // text-sized box. Subtracting it lets the text start at the box's left edge instead.
            if (this.isTextLonger)
            {
                relativeOffset.X -= this.barsOffset.X;
            }
            Int32 textRow = textPosition.Row;
            Int32 textCol = textPosition.Column;
            Int32 textColSpan = textPosition.ColSpan;
            Double top = this.GetTopOffset(textRow) + relativeOffset.Y;
            Double left = this.GetLeftOffset(textCol) + relativeOffset.X;
            Double width = shouldHide ? 0 : this.GetWidth(textCol, textColSpan);

            if (textColSpan == this.ColumnsDefinition.Count )
            {
                if (width < this.TextSize.Width && this.Barcode.IsValid)
                {
                    width = this.TextSize.Width;
                }
            }

            // A span past the column definitions gives -1 from GetWidth, so the full summed width
            // is used.
            if (width == InvalidValue)
                width = sumSize.Width;

            Double innerLeft = (width - this.TextSize.Width) / 2;

            text.CanvasLeft = left+innerLeft;
            text.CanvasTop = top;
        }

        /// <summary>
        /// Sums the widths of all columns before columnNumber. Returns 0 while the list is null or
        /// RowsDefinition is empty.
        /// </summary>
        private Double GetLeftOffset(Int32 columnNumber)//columnsDefCollection is ColumnsDefinition
        {
            Double width = 0;

            if (this.ColumnPixelWidths == null)
                return width;

            if (RowsDefinition.Count > 0)
            {
                for (int i = 0; i < columnNumber; i++)
                {
                    width += this.ColumnPixelWidths[i];
                }
            }
            return width;
        }

        /// <summary>
        /// Sums the heights of all rows before rowNumber. Returns 0 while the list is null or
        /// ColumnsDefinition is empty.
        /// </summary>
        private Double GetTopOffset(Int32 rowNumber)//rowDefCollection is RowsDefinition
        {
            Double height = 0;
            if (this.RowPixelHeights == null)
                return height;

            if (ColumnsDefinition.Count > 0)
            {
                for (int i = 0; i < rowNumber; i++)
                {
                    height += this.RowPixelHeights[i];
                }
            }
            return height;
        }
        #endregion Helpers for Arrange

        /// <summary>
        /// When the bars are narrower than the label, with a non-zero width within the available
        /// space, the bars are offset inside a text-wide box and the width grows to the label
        /// width. Otherwise the offset is taken against availableSize. Example: a control 80 wide,
        /// text 100 and available 200 gives width 100 and isTextLonger true. Both sides are then
        /// clamped to availableSize.
        /// </summary>
        private Size CorrectControlSize(Size controlSize, Size availableSize)
        {
            this.isTextLonger = false;
            if (controlSize.Width < this.TextSize.Width && controlSize.Width <= availableSize.Width && controlSize.Width != 0)//don't care if heigth is shorter, the alog in arrange will handle it
            {
                this.barsOffset = this.Barcode.CalculateOffset(this.TextSize, controlSize);
                controlSize.Width = this.TextSize.Width;
                this.isTextLonger = true;
            }
            else if (controlSize.Width > availableSize.Width || controlSize.Height > availableSize.Height)
            {
                this.barsOffset = this.Barcode.CalculateOffset(availableSize, controlSize);
            }
            else
            {
                this.barsOffset = this.Barcode.CalculateOffset(availableSize, controlSize);
            }
            if (controlSize.Width > availableSize.Width)
            {
                controlSize.Width = availableSize.Width;
            }
            if (controlSize.Height > availableSize.Height)
            {
                controlSize.Height = availableSize.Height;
            }

            return controlSize;
        }

        /// <summary>
        /// The result is the summed pixel size. It can be smaller than the aspect-corrected size
        /// because of rounding and the height step-down.
        /// </summary>
        internal Size GetControlSize(Size availableSize)//barcode finish, availableSize
        {
            Size size = this.CorrectAspectRatio(availableSize);
            return this.CalculateSize(size);
        }

        /// <summary>
        /// Fill returns the size unchanged and None uses the barcode's default size, both before
        /// the text height is added back. UniformToFill keeps the candidate that covers the box,
        /// and the other modes keep the one that fits inside it. Example: 200x100, aspect 3, text
        /// height 20 gives 80 available; 240 &gt; 200, so width 200 and height 66.67+20, rounded
        /// half-up to 87.
        /// </summary>
        private Size CorrectAspectRatio(Size size)//barcode finish, availableSize
        {
            if (size.Width == 0 || size.Height == 0)
                return size;

            Double aspectRatio = this.Barcode.CalculateAspectRatio();
            Double availableHeight = size.Height;

            Boolean shouldCheckFitting = false;
            
            if (this.Barcode.TextBlock != null && this.Barcode.TextBlock.Visibility == Visibility.Visible)
            {
                //the sum rows height does not include text part
                if (availableHeight > this.TextSize.Height && !Double.IsInfinity(availableHeight))
                {
                    // Only taken when the remaining height stays positive and finite, so the text
                    // height can be added back after the ratio is applied.
                    availableHeight -= this.TextSize.Height;
                    shouldCheckFitting = true;
                }
            }

            Double width;
            Double height;
            switch (this.Barcode.Stretch)
            {
                case Stretch.Fill:
                    return new Size(size.Width, size.Height);
                case Stretch.None:
                    return this.Barcode.CalculateDefaultSize(aspectRatio);
                case Stretch.UniformToFill:
                    if ((availableHeight) * aspectRatio > size.Width)
                    {
                        height = availableHeight;
                        width = aspectRatio * height;
                    }
                    else
                    {
                        width = size.Width;
                        height = width / aspectRatio;
                    }
                    break;
                default:
                    if ((availableHeight) * aspectRatio > size.Width)
                    {
                        width = size.Width;
                        height = width / aspectRatio;
                    }
                    else
                    {
                        height = availableHeight;
                        width = aspectRatio * height;
                    }
                    break;
            }
            if (shouldCheckFitting)
            {
                height+=this.TextSize.Height;
            }
            width = Math.Floor(width + 0.5);
            height = Math.Floor(height + 0.5);
            return new Size(width, height);
        }

        /// <summary>
        /// A zero side returns at once and leaves the pixel lists from the previous pass in place.
        /// </summary>
        private Size CalculateSize(Size finalSize)
        {
            if (finalSize.Width == 0 || finalSize.Height == 0)
                return finalSize;

            Double height = this.CalculateHeight(finalSize.Height);
            return new Size(this.CalculateWidth(finalSize.Width), height);
        }

        /// <summary>
        /// Missing pixel lists count as 0 here, unlike the -1 returned by the single-axis sums.
        /// </summary>
        internal Size GetSumSize()
        {
            Double width = this.GetSumOfColumnsWidth();
            width = width == InvalidValue ? 0 : width;
            Double height = this.GetSumOfRowsHeight();
            height = height == InvalidValue ? 0 : height;
            return new Size(width, height);
        }

        internal Double GetSumOfColumnsWidth()
        {
            if (this.ColumnPixelWidths == null)
                return InvalidValue;
            return this.ColumnPixelWidths.Sum();
        }

        internal Double GetSumOfRowsHeight()
        {
            if (this.RowPixelHeights == null)
                return InvalidValue;
            return this.RowPixelHeights.Sum();
        }

        /// <summary>
        /// When rounding pushes the rows past totalHeight, it retries with totalHeight-1, -2 and so
        /// on until they fit. It stops when the rows sum to 0 or the reduced total reaches 0, and
        /// in that last case the oversized sum is returned. Example: total 100, text 20, one 1* row
        /// and one auto row gives 80+20 = 100.
        /// </summary>
        private Double CalculateHeight(Double totalHeight)
        {
            if (totalHeight == 0)
                return totalHeight;

            Double detectedRows = GetRowsStarsNumber(this.RowsDefinition);
            this.SaveRowHeights(totalHeight, detectedRows);

            Double rowsSumHeight;
            Int32 decreaseHelper = 1;// For rows with Max number of pixels
            do
            {
                rowsSumHeight = this.GetSumOfRowsHeight();
                if (rowsSumHeight <= 0)
                {
                    break;
                }
                if (rowsSumHeight > totalHeight)
                {
                    Double newTotalHeight = totalHeight - decreaseHelper;
                    if (newTotalHeight <= 0)
                    {
                        break;
                    }
                    
                    this.SaveRowHeights(newTotalHeight, detectedRows);
                    decreaseHelper++;
                }
            } while (rowsSumHeight > totalHeight);

            return rowsSumHeight;
        }

        /// <summary>
        /// With no star rows it returns an empty list before AutoRowsNumber is reset. FillSpace
        /// rounds running prefixes so the rows add up to the rounded total; other modes floor each
        /// row separately so equal weights give equal heights. Example: total 10 and three 1* rows
        /// gives 3,4,3 under FillSpace and 3,3,3 otherwise.
        /// </summary>
        private void SaveRowHeights(Double totalHeight, Double rowStarsNumber)
        {
            this.RowPixelHeights = new List<Double>();
            if (rowStarsNumber == 0)
                return;
            totalHeight -= this.TextSize.Height;
            if (totalHeight < 0)
                totalHeight = 0;

            this.AutoRowsNumber = 0;

            Double heightForStars = totalHeight / rowStarsNumber;

            Double preHeight = 0;
            Double height = 0;
            List<Int32> autoRows = new List<Int32>();
            for (int i = 0; i < RowsDefinition.Count; i++)
            {
                RowDefinition row = RowsDefinition[i];
                Double singleRowheight;
                if (row.Height.IsStar)
                {
                    switch (this.Barcode.BarsFillMode)
                    {
                        case BarsFillMode.FillSpace:
                            height += row.Height.Value;
                            Double heightValue = Math.Round(heightForStars * height);
                            singleRowheight = heightValue - preHeight;
                            preHeight = heightValue;
                            break;
                        default:
                            singleRowheight = Math.Floor(heightForStars * row.Height.Value);
                            break;
                    }
                }
                else
                {
                    singleRowheight = 0;
                    this.AutoRowsNumber++;
                    autoRows.Add(i);
                }
                RowPixelHeights.Add(singleRowheight);
            }

            for (int i = 0; i < this.AutoRowsNumber; i++)
            {
                // Auto rows split the text height equally, so the text height is added back to the
                // sum that CalculateHeight compares.
                this.RowPixelHeights[autoRows[i]] = this.TextSize.Height / this.AutoRowsNumber;
            }

        }

        /// <summary>
        /// EnsureEqualSize trims the width to a multiple of the column count when star columns
        /// exist. Example: 103 across 10 columns gives 100, so each column can get exactly 10.
        /// </summary>
        private Double CalculateWidth(Double totalWidth)
        {
            if (totalWidth == 0)
                return totalWidth;

            Double detectedColumns = GetColumnsStarsNumber(this.ColumnsDefinition);

            Double computedWidth = totalWidth;
            if (Barcode.BarsFillMode == BarsFillMode.EnsureEqualSize && detectedColumns > 0)
            {
                computedWidth = GetMaxWidthForColumns(totalWidth);
            }
            
            SaveColumnsWidths(computedWidth, detectedColumns);
            return computedWidth;
        }

        private Double GetMaxWidthForColumns(Double totalWidth)
        {
            Double deletedPart = totalWidth % ColumnsDefinition.Count;
            return totalWidth - deletedPart;
        }

        /// <summary>
        /// FillSpace uses the same running-prefix rounding as the rows, while other modes round
        /// each column separately rather than flooring it. Non-star columns stay at 0.
        /// </summary>
        private void SaveColumnsWidths(Double totalWidth, Double columnStarsNumber)
        {
            this.ColumnPixelWidths = new List<double>();
            if (columnStarsNumber == 0)
                return;
            Double pre = 0;
            Double width = 0;
            Double widthForStars = totalWidth / columnStarsNumber;
            foreach (ColumnDefinition column in ColumnsDefinition)
            {
                Double singleColumnWidth = 0;

                if (column.Width.IsStar)
                {
                    switch (Barcode.BarsFillMode)
                    {
                        case BarsFillMode.FillSpace:
                            width += column.Width.Value;
                            Double widthValue = Math.Round(widthForStars * width);
                            singleColumnWidth = widthValue - pre;
                            pre = widthValue;
                            break;
                        default:
                            singleColumnWidth = Math.Round(widthForStars * column.Width.Value);
                            break;
                    }
                }

                ColumnPixelWidths.Add(singleColumnWidth);
            }
        }

        /// <summary>
        /// Sums the heights across the span. Returns 0 while the list is null and -1 when row plus
        /// rowSpan runs past the definitions.
        /// </summary>
        private Double GetHeight(Int32 row, Int32 rowSpan)
        {
            if (this.RowPixelHeights == null)
                return 0;
            if (RowsDefinition.Count > 0 && row + rowSpan <= RowsDefinition.Count)
            {
                Double total = 0;
                for (int i = 0; i < rowSpan; i++)
                {
                    total += this.RowPixelHeights[row + i];
                }
                return total;
            }

            return InvalidValue;

        }

        /// <summary>
        /// Sums the widths across the span. Returns 0 while the list is null and -1 when column
        /// plus colSpan runs past the definitions.
        /// </summary>
        private Double GetWidth(Int32 column, Int32 colSpan)
        {
            if (this.ColumnPixelWidths == null)
                return 0;
            if (ColumnsDefinition.Count > 0 && column + colSpan <= ColumnsDefinition.Count)
            {
                Double totalWidth = 0;
                for (int i = 0; i < colSpan; i++)
                {
                    totalWidth += this.ColumnPixelWidths[column + i];
                }
                return totalWidth;
            }
            return InvalidValue;
        }

        /// <summary>
        /// Total star weight of the rows, ignoring auto rows. Example: 1*, 2* and Auto gives 3.
        /// </summary>
        private static Double GetRowsStarsNumber(Collection<RowDefinition> rowDefinitionCollection)
        {
            return rowDefinitionCollection.Where(rDef => rDef.Height.IsStar)
                    .Sum(rDef => rDef.Height.Value);
        }

        private static Double GetColumnsStarsNumber(Collection<ColumnDefinition> columnDefinitionCollection)
        {
            return columnDefinitionCollection.Where(cDef => cDef.Width.IsStar)
                    .Sum(cDef => cDef.Width.Value);
        }
    }
}
