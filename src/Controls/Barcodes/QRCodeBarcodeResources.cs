/*
 * Decodes embedded Base64 resources into byte arrays, and drives the drawing of a barcode control
 * on a component container. QRCodeBarcodeResources looks up a resource by its upper-cased name and
 * decodes each of its strings with its own 4-character-group decoder. XamBarcodeView takes its
 * container in OnContainerProvided, which sets the viewport, font and rendering context. Brush
 * defaults are applied to the barcode unless the user has set that brush. Arranges are coalesced
 * through a scheduled flag, and Render clears the viewport, fills the backing and word-wraps any
 * visible error text.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Infragistics.Portable.Graphics.Media;
using Infragistics.Portable.Graphics.Shapes;
using Infragistics.Portable.Components.UI;
using Infragistics.Portable.Components.UI.Primitives;
using Infragistics.Portable.Components.UI.Controls;
using Infragistics.Portable;
using Infragistics.Portable.Graphics;
using Infragistics.Portable.Runtime;

namespace Infragistics.Controls.Barcodes
{
    internal partial class QRCodeBarcodeResources
    {
        // Resource file for each class, with an array of Base-64 encoded byte arrays for each resource.
        private static Dictionary<string, string[]> resourceClasses = null;
        
        // Decodes a byte array from a base64-encoded string.

        private static char PADCHAR = '=';
        /// <summary>
        /// The standard Base64 alphabet, where a character's index is its 6-bit value.
        /// </summary>
        private static string ALPHA = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";

        /// <summary>
        /// Maps the character at position i to its 6-bit value by its index in ALPHA.
        /// </summary>
        private static int GetByte64(string s, int i) 
        {

		    return ALPHA.IndexOf(s[i]);
	    }

	    /// <summary>
	    /// Each full group of 4 characters packs 24 bits into 3 bytes, and a padded final group
	    /// yields 1 or 2 bytes. For a 12-character string ending in "==", the loop decodes 8
	    /// characters into 6 bytes and case 2 adds 1, giving 7 bytes.
	    /// </summary>
	    private static byte[] DecodeBase64(String s) 
        {
		    var bytes = new List<byte>();

		    int i;

		    int c;
		    int sLen = s.Length;
		    int padChars = 0;
		    // When padding is present, the last group is left out of the main loop so the switch
		    // can decode it with only the bytes it really holds.
		    if (s[sLen - 1] == PADCHAR)
		    {
			    padChars = 1;
			    if (s[sLen - 2] == PADCHAR)
				    padChars = 2;
			    sLen -= 4;
		    }

		    for (i = 0; i < sLen; i += 4)
		    {
			    // Four 6-bit values are shifted into one 24-bit integer, first character in the
			    // highest bits.
			    c = 
				    GetByte64(s,i) << 18 |
				    GetByte64(s,i + 1) << 12 |
				    GetByte64(s,i + 2) << 6 |
				    GetByte64(s,i + 3);

			    bytes.Add((byte) (c >> 16));
                bytes.Add((byte) ((c >> 8) & 0xFF));
                bytes.Add((byte) (c & 0xFF));
		    }

		    // After the loop, i points at the first character of the held-back final group.
		    switch (padChars)
		    {
			    // One pad character means the group carries 18 bits of data, of which the top 16
			    // form 2 bytes.
			    case 1:
				    c =
					    GetByte64(s, i) << 18 |
					    GetByte64(s, i + 1) << 12 |
					    GetByte64(s, i + 2) << 6;
				    bytes.Add((byte) (c >> 16));
				    bytes.Add((byte) ((c >> 8) & 0xFF));
				    break;
			    // Two pad characters leave 12 bits of data, of which the top 8 form 1 byte.
			    case 2:
				    c =
					    GetByte64(s, i) << 18 |
					    GetByte64(s, i + 1) << 12;
				    bytes.Add((byte) (c >> 16));
				    break;
		    }

            // Copies the growable list into the fixed-size array that callers expect.
            int resultLength = bytes.Count;
            var result = new byte[resultLength];
            for (int j = 0; j < resultLength; j++)
            {
                result[j] = bytes[j];
            }

            return result;
	    }

        /// <summary>
        /// The name is upper-cased before lookup, so callers can use any case. A name with no entry
        /// throws KeyNotFoundException from the dictionary. Each stored string is decoded
        /// separately, and the results keep the stored order.
        /// </summary>
        public static byte[][] GetResource(string name)
        {
            string[] values = resourceClasses[name.ToUpper()];

            byte[][] resources = new byte[values.Length][];
            for (int i = 0; i < values.Length; i++)
            {
                resources[i] = DecodeBase64(values[i]);
            }

            return resources;
        }
    }

    
    /// <summary>
    /// Holds the rendering state of a barcode: the container, the rendering context, the resolved
    /// font, default and user-set brushes, and the flag for pending arranges.
    /// </summary>
    internal class XamBarcodeView
    {
        private const double TEXT_MARGIN = 0;

        public XamBarcodeView(XamBarcode barcode)
        {
            this.Barcode = barcode;
            this._actualBrushes = new Dictionary<string, Dictionary<string, Brush>>();
        }
        

        protected XamBarcode Barcode { get; set; }

        public TextBlock GetErrorTextBlock()
        {
            return _errorTextBlock;
        }

        public bool Ready()
        {
            return true;
        }

        /// <summary>
        /// Only a TextBlock with non-null text gets a measured width, and any other input yields 0.
        /// </summary>
        internal double GetDesiredWidth(object element)
        {
            var tb = element as TextBlock;
            if (tb != null && tb.Text != null)
            {
                return Context.MeasureTextBlockWidth(tb) + TEXT_MARGIN;
            }

            return 0;
        }

        /// <summary>
        /// Height comes from the cached font height, which falls back to the 14-unit default if no
        /// font has been resolved yet.
        /// </summary>
        public Size GetLabelSize(TextBlock tb)
        {
            if (double.IsNaN(this._currentFontHeight))
            {
                this._currentFontHeight = GetCurrentFontHeight(null);
            }

            double width = this.GetDesiredWidth(tb);
            double height = this._currentFontHeight;
            return new Size(width, height);
        }

        /// <summary>
        /// Column i of defaultColors belongs to _brushNames[i]: backing is filled white with a
        /// transparent outline, and bar and label are filled black with a null outline.
        /// </summary>
        private void GetDefaultColors()
        {
            string[][] defaultColors = new string[][] { new string[] { "white", "black", "black" }, new string[]{ "transparent", null, null} };
            _actualBrushes.Clear();
            for (int i = 0, length = _brushNames.Length; i < length; i++)
            {
                Brush fillBrush = new Brush() { Fill = defaultColors[0][i] };
                Brush outlineBrush = new Brush() { Fill = defaultColors[1][i] };

                Dictionary<string, Brush> dict = new Dictionary<string, Brush>();
                dict["fill"] = fillBrush;
                dict["outline"] = outlineBrush;
                this._actualBrushes[_brushNames[i]] = dict;
            }
            UpdateBrushes();
        }

        /// <summary>
        /// Raising _ignoreBrushChanged around the loop makes OnBrushChanged ignore its calls during
        /// this time, so default brushes are not recorded as user choices.
        /// </summary>
        void UpdateBrushes()
        {
            _ignoreBrushChanged = true;
            for (int i = 0, length = _brushNames.Length; i < length; i++)
            {
                string brushName = _brushNames[i];
                UpdateBrush(brushName, this._actualBrushes[brushName]);
            }
            _ignoreBrushChanged = false;
        }

        /// <summary>
        /// A default is applied to the barcode only where the matching user brush is null. The
        /// label brush is always replaced, since the user cannot set it through OnBrushChanged.
        /// </summary>
        void UpdateBrush(string name, Dictionary<string, Brush> dict)
        {
            Brush fillBrush = dict["fill"];
            Brush outlineBrush = dict["outline"];
            switch (name)
            {
                case "backing":
                    if (this._userBackingBrush == null)
                    {
                        this.Barcode.BackingBrush = fillBrush;
                    }
                    if (this._userBackingOutline == null)
                    {
                        this.Barcode.BackingOutline = outlineBrush;
                    }
                    break;
                case "bar":
                    if (this._userBarBrush == null)
                    {
                        this.Barcode.BarBrush = fillBrush;
                    }
                    break;
                case "label":
                {
                    this._labelBrush = fillBrush;
                    break;
                }
            }
        }

        public void OnInit()
        {
            this._ignoreBrushChanged = true;
            this.GetDefaultColors();
            this._ignoreBrushChanged = false;
        }

        /// <summary>
        /// Repeated calls before the next Arrange queue only one pending arrange. If there is no
        /// container yet, the flag stays set, so Flush or the next invalidation will arrange later.
        /// </summary>
        public void ScheduleArrange()
        {
            if (!this._scheduled)
            {
                this._scheduled = true;
                if (this.Container != null)
                    this.Container.MakePending(Arrange);
            }
        }
        
        /// <summary>
        /// The flag is cleared before ArrangeBarcode runs, so a ScheduleArrange called during the
        /// arrange queues a new one instead of being swallowed.
        /// </summary>
        public void Arrange()
        {
            if (this._scheduled)
            {
                this._scheduled = false;
                this.EnsureFont();
                this.Barcode.ArrangeBarcode();
            }
        }

        [DontObfuscate]
        public void Flush()
        {
            if (this._scheduled)
            {
                this.Arrange();
            }
        }

        internal void PositionLabel(TextBlock tb, double x, double y)
        {
            tb.CanvasLeft = x;
            tb.CanvasTop = y;
        }
        
        protected RenderingContext Context { get; set; }

        ComponentContainer Container { get; set; }

        /// <summary>
        /// Order matters here: the scaling ratio and rendering context are set before the resize
        /// sets the viewport, and UpdateStyle comes last to set the font on that context. The size
        /// and invalidation handlers keep the viewport and drawing current afterwards.
        /// </summary>
        internal void OnContainerProvided(object container)
        {
            Container = (ComponentContainer)container;
            Container.PixelScalingRatio = this.Barcode.ActualPixelScalingRatio;
            Context = this.Container.GetRenderingContext(false);
            Container.SizeChanged += HandleSizeChanged;
            Container.Invalidated += HandleInvalidated;
            this.OnContainerResized();
            this.UpdateStyle();
        }

        /// <summary>
        /// A null brush falls back to the label brush set from the defaults.
        /// </summary>
        internal void SetTextBrush(TextBlock tb, Brush b)
        {
            if (b != null)
            {
                tb.Fill = b;
                return;
            }
            tb.Fill = _labelBrush;
        }

        void HandleSizeChanged(double width, double height)
        {
            this.OnContainerResized();
        }

        /// <summary>
        /// Any pending arrange is done before drawing, so the frame reflects the current layout.
        /// </summary>
        void HandleInvalidated(IRenderer renderContext)
        {
            if (_scheduled)
            {
                this.Arrange();
            }
            Render();
        }

        public void ArrangeComplete()
        {
            Render();
        }

        /// <summary>
        /// When the pixel scaling ratio differs from 1, the context is saved and scaled here and
        /// restored at the end, so the two checks must stay paired.
        /// </summary>
        protected virtual void Render()
        {
            EnsureFont();

            var ctx = Context;

            if (Barcode != null && Barcode.ActualPixelScalingRatio != 1)
            {
                ctx.Save();
                ctx.Scale(Barcode.ActualPixelScalingRatio, Barcode.ActualPixelScalingRatio);
            }

            ctx.ClearRectangle(Barcode.Viewport.Left, Barcode.Viewport.Top, Barcode.Viewport.Width, Barcode.Viewport.Height);

            var path = new Path();
            path.Data = new RectangleGeometry() { Rect = new Rect(this.Barcode.Viewport.Left, this.Barcode.Viewport.Top, this.Barcode.Viewport.Width, this.Barcode.Viewport.Height) };
            path.Fill = Barcode.BackingBrush;
            path.Stroke = Barcode.BackingOutline;
            path.StrokeThickness = Barcode.BackingStrokeThickness * 2;
            Context.RenderPath(path);

            // Greedy word wrap: each word plus a space is added to the current line until the
            // measured width would exceed maxWidth, then the line is drawn and the word starts the
            // next one. With the default 14-unit font height, lines are 16.8 units apart.
            if (_errorTextBlock.Text != null && _errorTextBlock.Visibility == Visibility.Visible)
            {
                string[] errArr = _errorTextBlock.Text.Split(' ');

                string textRemaining = "";
                double yVal = Barcode.BackingStrokeThickness;
                double xVal = Barcode.BackingStrokeThickness;

                if (double.IsNaN(this._currentFontHeight))
                {
                    this._currentFontHeight = GetCurrentFontHeight(null);
                }
                double height = _currentFontHeight * 1.2;

                double maxWidth = Barcode.Viewport.Width - 2 * Barcode.BackingStrokeThickness;

                for (int i = 0; i < errArr.Length; i++)
                {
                    var potentialLine = textRemaining + errArr[i] + " ";
                    if (Context.MeasureTextWidth(potentialLine) > maxWidth)
                    {
                        var lineTextBlock = new TextBlock() { Text = textRemaining, CanvasTop = yVal, CanvasLeft = xVal };
                        SetTextBrush(lineTextBlock, this.Barcode.FontBrush);
                        ctx.SetFontInfo(this._font);
                        ctx.RenderTextBlock(lineTextBlock);

                        textRemaining = errArr[i] + " ";
                        yVal += height;
                    }
                    else
                    {
                        textRemaining = potentialLine;
                    }
                }

                // The words left over after the loop form the last line, which is always drawn.
                var tb = new TextBlock() { Text = textRemaining, CanvasTop = yVal, CanvasLeft = xVal };
                SetTextBrush(tb, this.Barcode.FontBrush);
                ctx.SetFontInfo(this._font);
                ctx.RenderTextBlock(tb);
            }
            if (Barcode != null && Barcode.ActualPixelScalingRatio != 1)
            {
                ctx.Restore();
            }
        }

        /// <summary>
        /// Without a font, a fixed height of 14 is used.
        /// </summary>
        internal double GetCurrentFontHeight(FontInfo font)
        {
            if (font == null)
            {
                return 14;
            }
            return FontUtil.GetCurrentFontHeight(font);
        }

        /// <summary>
        /// Container sizes are rounded to whole units, so 200.6 by 99.4 gives a 201 by 99 viewport
        /// at the origin.
        /// </summary>
        internal void OnContainerResized()
        {
            var cw = System.Math.Round(Container.Width);
            var ch = System.Math.Round(Container.Height);
            Barcode.Viewport = new Rect(0, 0, cw, ch);
        }

        /// <summary>
        /// A non-null value is kept as the user's brush for that property. Setting a property to
        /// null clears the user's brush, and UpdateBrushes then puts the default back.
        /// </summary>
        internal void OnBrushChanged(string propertyName, object oldValue, object newValue)
        {
            Brush newBrushValue = (Brush) newValue;
            if (_ignoreBrushChanged)
            {
                return;
            }
            switch (propertyName)
            {
                case "BackingBrush":
                    this._userBackingBrush = newBrushValue;
                    break;
                case "BackingOutline":
                    this._userBackingOutline = newBrushValue;
                    break;
                case "BarBrush":
                    this._userBarBrush = newBrushValue;
                    break;
            }
            if (newBrushValue == null)
            {
                this.UpdateBrushes();
            }
        }

        /// <summary>
        /// The container's font is the base, and the barcode's own font replaces it when set. The
        /// cached font height is refreshed to match.
        /// </summary>
        internal void UpdateStyle()
        {
            this._font = FontUtil.GetFont(Container);
            if (this.Barcode.Font != null)
            {
                this._font = Barcode.GetFontInfo();
            }

            this._currentFontHeight = GetCurrentFontHeight(_font);

            if (Context != null)
                Context.SetFontInfo(this._font);
        }

        /// <summary>
        /// Render and Arrange call this, so a font is resolved even if UpdateStyle has not run yet.
        /// </summary>
        void EnsureFont()
        {
            if (_font != null)
                Context.SetFontInfo(this._font);
            else
                this.UpdateStyle();
        }

        /// <summary>
        /// The barcode's font takes priority, and the Verdana default is used only when it returns
        /// null.
        /// </summary>
        public FontInfo GetLabelFont()
        {
            FontInfo labelFont = Barcode.GetFontInfo();
            FontInfo defaultFont = GetDefaultFont();

            if (labelFont == null)
            {
                return defaultFont;
            }
            return labelFont;
        }

        internal FontInfo GetDefaultFont()
        {
            return _defaultFont;
        }
        
        internal static double ToPixelUnits(double value)
        {
            return DeviceUtils.ToPixelUnits(value);
        }

        internal static double ToFontPixelUnits(double value)
        {
            return DeviceUtils.ToPixelUnits(value);
        }

        private readonly FontInfo _defaultFont = FontUtil.ToFontInfo("Verdana;" + XamBarcodeView.ToFontPixelUnits(16));
        Dictionary<string, Dictionary<string, Brush>> _actualBrushes;
        bool _ignoreBrushChanged;
        bool _scheduled = false;
        string[] _brushNames = new string[] { "backing", "bar", "label" };
        protected internal FontInfo _font;
        Brush _userBackingBrush;
        Brush _userBackingOutline;
        Brush _userBarBrush;

        Brush _fontBrush = new Brush();
        Brush _labelBrush = new Brush { Fill = "black" };

        TextBlock _errorTextBlock = new TextBlock();
        double _currentFontHeight = double.NaN;

        int _canvasWidth = -1;
        int _canvasHeight = -1;

        /// <summary>
        /// Nothing is done before a container is attached. After that, the new ratio goes to the
        /// container and a re-arrange is queued.
        /// </summary>
        public void PixelScalingRatioChanged()
        {
            if (this.Container != null && this.Barcode != null)
            {
                this.Container.PixelScalingRatio = this.Barcode.ActualPixelScalingRatio;
                ScheduleArrange();
            }
        }

        public double GetResolvedFontHeight() 
        {
            return this._currentFontHeight;
        }
    }
}
