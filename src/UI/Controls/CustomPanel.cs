/*
 * Paints the panel itself as a layered card: an optional drop shadow, a rounded gradient body with
 * an outline, a gradient header band with a clipped caption, a header icon, a freely placed image
 * and freely placed text. Each appearance property setter stores its value and calls Invalidate,
 * so all drawing happens in one pass of OnPaint. OnPaint reads the current values and draws them
 * in a fixed back-to-front order. Corner rounding comes from a curvature object whose change event
 * also triggers a repaint, and GraphicsUtility builds the rounded outlines and clips the caption.
 * During painting, a tooltip with the full caption is created or removed depending on whether the
 * caption had to be shortened.
 */
using SyteVia.Common.Windows.UI.Drawing;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace SyteVia.Common.Windows.UI.Controls
{
    /// <summary>
    /// Custom Panel
    /// </summary>
    [ToolboxBitmap(typeof(Panel))]
    public class CustomPanel : Panel
    {
        #region Variables
        private Color _borderColor = Color.Black;
        private BorderStyle _borderStyle = BorderStyle.FixedSingle;
        private int _borderWidth = 0;
        private int _shadowThickness = 10;
        /// <summary>
        /// Held through the Curvature property, so the change handler is attached and detached
        /// together with the value.
        /// </summary>
        private CustomPanelCurvature _curvature;
        private bool _shadowVisible = true;
        private Color _shadowColor = Color.Gray;
        private int _shadowAlpha = 255;
        private Image _image;
        private Point _imageLocation = new Point(4, 4);
        /// <summary>
        /// Size.Empty here means that the image's own size is used; see the ImageSize getter.
        /// </summary>
        private Size _imageSize = Size.Empty;
        private string _text = string.Empty;
        private Point _textLocation = Point.Empty;
        private Color _backColor = SystemColors.Window;
        private Color _backColor2 = SystemColors.Window;
        private LinearGradientMode _gradientDirection = LinearGradientMode.Horizontal;
        private bool _headerVisible = true;
        private Image _headerImage;
        private string _headerText = "";
        private Color _headerForeColor = SystemColors.ControlText;
        private int _headerTextMaxWidth = 0;
        /// <summary>
        /// Each panel creates its own header font instance.
        /// </summary>
        private Font _headerFont = new Font("Arial", 8.25f, FontStyle.Bold);
        private int _headerPadding = 20;
        private Color _headerColor = Color.LightGray;
        private Color _headerColor2 = SystemColors.Window;
        private int _headerHeight = 20;
        private LinearGradientMode _headerGradientDirection = LinearGradientMode.Vertical;
        /// <summary>
        /// Created only when a header caption gets clipped, and disposed again once the caption
        /// fits.
        /// </summary>
        private ToolTip _toolTip;
        /// <summary>
        /// When true, OnPaint skips all custom drawing.
        /// </summary>
        private bool _suppressPaint;
        #endregion

        #region Constructor
        /// <summary>
        /// Switches the panel to fully owner-drawn, double-buffered painting. UserPaint and
        /// AllPaintingInWmPaint route all drawing into OnPaint, and DoubleBuffer avoids flicker.
        /// ResizeRedraw repaints the whole area on every size change, which the layout needs
        /// because every measurement derives from Width and Height.
        /// </summary>
        public CustomPanel()
        {
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            // Required before a transparent back color can be assigned below, since WinForms
            // rejects Color.Transparent for controls without this style.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            this.ResizeRedraw = true;
            // The underlying panel background is transparent, so the parent shows through the
            // areas outside the rounded path and the shadow margin.
            base.BackColor = Color.Transparent;
            // The native panel border is turned off; OnPaint draws the outline instead.
            base.BorderStyle = BorderStyle.None;
            // Assigned through the property rather than the field, so the change handler is hooked
            // up from the start.
            this.Curvature = new CustomPanelCurvature();
        }
        #endregion

        #region Border
        /// <summary>
        /// Panel outter line thickness (0 = no border)
        /// </summary>
        [Category("Appearance")]
        [Browsable(true)]
        [DefaultValue(0)]
        public int BorderWidth
        {
            get
            {
                return _borderWidth;
            }
            set
            {
                _borderWidth = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Returns true if panel has border
        /// </summary>
        public bool HasBorder
        {
            get
            {
                // Both conditions are needed: a width of 3 with BorderStyle.None or Fixed3D draws
                // no outline, and neither does FixedSingle with width 0.
                return this.BorderWidth > 0 && this.BorderStyle == BorderStyle.FixedSingle;
            }
        }
        /// <summary>
        /// Color of outter line
        /// </summary>
        [Category("Appearance")]
        [Browsable(true)]
        [DefaultValue("Color.Black")]
        public Color BorderColor
        {
            get
            {
                return _borderColor;
            }
            set
            {
                _borderColor = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Border Style (None, FixedSingle)
        /// </summary>
        [Category("Appearance")]
        [Description("The border style used to paint the control.")]
        [DefaultValue("BorderStyle.FixedSingle")]
        public BorderStyle BorderStyle
        {
            get { return _borderStyle; }
            set
            {
                _borderStyle = value;
                this.Invalidate();
            }
        }
        #endregion

        #region Shadow
        /// <summary>
        /// Shadow Thickness (0 = no shadow)
        /// </summary>
        [Category("Appearance")]
        [Browsable(true)]
        [DefaultValue(10)]
        public int ShadowThickness
        {
            get
            {
                return _shadowThickness;
            }
            set
            {
                // Stored as a magnitude, so -5 becomes 5; int.MinValue makes Math.Abs throw
                // OverflowException.
                _shadowThickness = Math.Abs(value);
                this.Invalidate();
            }
        }
        /// <summary>
        /// Returns true when control has shadow
        /// </summary>
        [Category("Appearance")]
        [Browsable(true)]
        [DefaultValue(true)]
        public bool ShadowVisible
        {
            get
            {
                // Reports false whenever the thickness is 0, even if the flag is true, so OnPaint
                // can rely on this single check.
                return _shadowVisible && ShadowThickness > 0;
            }
            set
            {
                _shadowVisible = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Shadow Color
        /// </summary>
        [Browsable(true)]
        [DefaultValue("Color.Gray")]
        [Category("Appearance")]
        public Color ShadowColor
        {
            get
            {
                return _shadowColor;
            }
            set
            {
                _shadowColor = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Shadow Transparency
        /// </summary>
        [Browsable(true)]
        [Category("Appearance")]
        [DefaultValue(255)]
        public int ShadowAlpha
        {
            get
            {
                return _shadowAlpha;
            }
            set
            {
                // Not range-checked here; the value becomes the alpha argument of Color.FromArgb
                // during painting, which throws ArgumentException outside 0 to 255.
                _shadowAlpha = value;
                this.Invalidate();
            }
        }
        #endregion

        #region Curvature
        /// <summary>
        /// Gets / Sets the curvature to a CustomPanelControl
        /// </summary>
        public CustomPanelCurvature Curvature
        {
            get { return _curvature; }
            set
            {
                // The handler is removed from the outgoing object first, so a replaced curvature
                // no longer repaints this panel when it changes. A null value is stored as is,
                // with no handler attached.
                if (_curvature != null)
                    _curvature.CurvatureChanged -= new EventHandler(Curvature_Changed);
                _curvature = value;
                if (_curvature != null)
                    _curvature.CurvatureChanged += new EventHandler(Curvature_Changed);
                this.Invalidate();
            }
        }
        /// <summary>
        /// Used to customize the springs of a Curvature.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public class CustomPanelCurvature : Curvature
        {
            /// <summary>
            /// Adds no members to Curvature; the ExpandableObjectConverter attribute lets the
            /// property grid expand it into its sub-properties.
            /// </summary>
            public CustomPanelCurvature() { }
        }
        #endregion

        #region Image
        /// <summary>
        /// Picture that is drawn at ImageLocation
        /// Recommended transparent .png image 256x256 or smaller
        /// </summary>
        [Category("Appearance")]
        [Browsable(true)]
        public Image Image
        {
            get
            {
                return _image;
            }
            set
            {
                _image = value;
                // Clearing the explicit size makes a newly assigned image show at its own
                // dimensions until ImageSize is set again.
                _imageSize = Size.Empty;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Returns true if control has image
        /// </summary>
        public bool HasImage
        {
            get
            {
                return Image != null;
            }
        }
        /// <summary>
        /// Location of the drawn image
        /// </summary>
        [Browsable(true)]
        [Category("Appearance")]
        [DefaultValue("4,4")]
        public Point ImageLocation
        {
            get
            {
                return _imageLocation;
            }
            set
            {
                _imageLocation = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Size of the inserted image (aspect ratio can be change by this)
        /// </summary>
        [Category("Appearance")]
        [Browsable(true)]
        [DefaultValue("Size.Empty")]
        public Size ImageSize
        {
            get
            {
                // Falls back to the image's natural size. With no explicit size and a 64x48 image
                // this returns 64x48; with no image it returns Size.Empty.
                if (_imageSize == Size.Empty && this.HasImage)
                    return Image.Size;
                return _imageSize;
            }
            set
            {
                _imageSize = value;
                this.Invalidate();
            }
        }
        #endregion

        #region TextStyle
        /// <summary>
        /// Gets / Sets the text displayed on the control
        /// </summary>
        [Category("Appearance")]
        [Browsable(true)]
        [DefaultValue("")]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // Invalidate follows so that the text drawn by OnPaint is refreshed.
                base.Text = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Returns true if Text is not empty
        /// </summary>
        public bool HasText
        {
            get
            {
                return !string.IsNullOrEmpty(this.Text);
            }
        }
        /// <summary>
        /// Location of Text
        /// </summary>
        [Category("Appearance")]
        [Browsable(true)]
        [DefaultValue("Point.Empty")]
        public Point TextLocation
        {
            get
            {
                return _textLocation;
            }
            set
            {
                _textLocation = value;
                this.Invalidate();
            }
        }
        #endregion

        #region BackColor
        /// <summary>
        /// First color of painting gradient background
        /// </summary>
        [Browsable(true)]
        [Category("Appearance")]
        [DefaultValue("SystemColors.Window")]
        public Color BackColor
        {
            get
            {
                return _backColor;
            }
            set
            {
                // Takes over from the inherited BackColor for painting: it only feeds the start
                // color of the body gradient, while the underlying panel background stays
                // transparent.
                _backColor = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Second color of painting gradient background
        /// </summary>
        [Category("Appearance")]
        [Browsable(true)]
        [DefaultValue("SystemColors.Window")]
        public Color BackColor2
        {
            get
            {
                return _backColor2;
            }
            set
            {
                _backColor2 = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Gradient painting direction
        /// </summary>
        [Browsable(true)]
        [Category("Appearance")]
        [DefaultValue("LinearGradientMode.Horizontal")]
        public LinearGradientMode GradientDirection
        {
            get
            {
                return _gradientDirection;
            }
            set
            {
                _gradientDirection = value;
                this.Invalidate();
            }
        }
        #endregion

        #region Header
        /// <summary>
        /// Returns true when the header is shown
        /// </summary>
        [Category("Appearance")]
        [Browsable(true)]
        [DefaultValue(true)]
        public bool HeaderVisible
        {
            get
            {
                // Hidden whenever HeaderHeight is 0 or negative, which also keeps a zero-height
                // rectangle away from the header gradient brush.
                return _headerVisible && HeaderHeight > 0;
            }
            set
            {
                _headerVisible = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Image painted at the left end of header
        /// Recommended .png 16x16
        /// </summary>
        [Category("Appearance")]
        [Browsable(true)]
        public Image HeaderImage
        {
            get
            {
                return _headerImage;
            }
            set
            {
                // The header image also shifts the body, because OnPaint moves the body right and
                // down by half the image's width and height.
                _headerImage = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Returns true when HeaderImage is not null
        /// </summary>
        public bool HasHeaderImage
        {
            get
            {
                return HeaderImage != null;
            }
        }
        /// <summary>
        /// Text painted at the left of the header, trimmed when exceeding limits
        /// </summary>
        [Category("Appearance")]
        [Browsable(true)]
        [DefaultValue("")]
        public string HeaderText
        {
            get
            {
                return _headerText;
            }
            set
            {
                _headerText = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Returns true when control has non-empty HeaderText
        /// </summary>
        public bool HasHeaderText
        {
            get
            {
                return !string.IsNullOrEmpty(HeaderText);
            }
        }
        /// <summary>
        /// Header text color
        /// </summary>
        [Browsable(true)]
        [DefaultValue("SystemColors.ControlText")]
        [Category("Appearance")]
        public Color HeaderForeColor
        {
            get
            {
                return _headerForeColor;
            }
            set
            {
                _headerForeColor = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Maximum width of header text in percentage of the available header width
        /// 10=10% of the available width
        /// Use 0 for the full available width
        /// </summary>
        [Category("Appearance")]
        [Browsable(true)]
        [DefaultValue(0)]
        public int HeaderTextMaxWidth
        {
            get
            {
                return _headerTextMaxWidth;
            }
            set
            {
                // Percentage of the header width left after the image and padding. With Width 200,
                // a 16-pixel header image, HeaderPadding 20 and a value of 50, the caption may use
                // (200 - 16 - 20) * 0.5 = 82 pixels; 0 allows all 164.
                _headerTextMaxWidth = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Font of header text
        /// </summary>
        [Category("Appearance")]
        [Browsable(true)]
        [DefaultValue(typeof(Font), "Arial")]
        public Font HeaderFont
        {
            get
            {
                return _headerFont;
            }
            set
            {
                _headerFont = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Padding of header text in header
        /// </summary>
        [Category("Appearance")]
        [Browsable(true)]
        [DefaultValue(20)]
        public int HeaderPadding
        {
            get
            {
                return _headerPadding;
            }
            set
            {
                // Serves both as the caption's offset after the header image width and as a
                // deduction from its width budget.
                _headerPadding = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Left header color
        /// </summary>
        [Category("Appearance")]
        [DefaultValue("Color.LightGray")]
        public Color HeaderColor
        {
            get
            {
                return _headerColor;
            }
            set
            {
                _headerColor = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Right/Bottom header color
        /// </summary>
        [Category("Appearance")]
        [DefaultValue("SystemColors.Window")]
        public Color HeaderColor2
        {
            get
            {
                return _headerColor2;
            }
            set
            {
                _headerColor2 = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Height of header
        /// </summary>
        [Category("Appearance")]
        [Browsable(true)]
        [DefaultValue(20)]
        public int HeaderHeight
        {
            get
            {
                return _headerHeight;
            }
            set
            {
                _headerHeight = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Header gradient direction
        /// </summary>
        [Category("Appearance")]
        [Browsable(true)]
        [DefaultValue("LinearGradientMode.Vertical")]
        public LinearGradientMode HeaderGradientDirection
        {
            get
            {
                return _headerGradientDirection;
            }
            set
            {
                _headerGradientDirection = value;
                this.Invalidate();
            }
        }
        #endregion

        #region Overrides
        protected override void OnControlAdded(ControlEventArgs e)
        {
            // Invalidate(true) repaints the child controls as well, so the new child and the
            // painted background are redrawn together.
            this.Invalidate(true);
            base.OnControlAdded(e);
        }

        #endregion

        #region OnPaint
        /// <summary>
        /// Draws back to front in this order: shadow, body fill, border, header band, header
        /// caption, header image, image, text. Each later layer covers the earlier ones. Every GDI+
        /// object is created per paint and disposed in a finally block, so nothing leaks when a
        /// drawing call throws.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            #region Base
            base.OnPaint(e);
            #endregion

            #region Vars
            int shadow = 0, left = 0, top = 0, width = 0, height = 0;
            GraphicsPath path_shadow = null;
            Rectangle rect_shadow;

            GraphicsPath path = null;
            LinearGradientBrush brush = null;
            Rectangle rect;

            GraphicsPath path_header = null;
            LinearGradientBrush brush_header = null;
            Pen pen = null;

            int textWidth = 0, hWidth = 0, hHeight = 0;
            bool clip = false;
            SolidBrush b_text = null, b_text2 = null;
            Rectangle rect_header;
            Curvature curvature;
            PathGradientBrush b_shadow;
            ColorBlend blender;
            string s;
            #endregion

            // Checked after base.OnPaint, so Paint event subscribers still draw while the custom
            // layers are skipped.
            if (SuppressPaint)
                return;

            #region 1. Calc Dimensions
            // Antialiasing smooths the rounded edges of every path drawn below.
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            #region Shadow
            // The shadow takes space at the right and bottom edges. With thickness 10 on a control
            // 8 pixels wide, the clamp below reduces it to 6.
            shadow = ShadowVisible ? ShadowThickness : 0;

            // No need for shadow when control is too small
            shadow = Math.Min(Math.Min(shadow, this.Width - 2), this.Height - 2);
            #endregion

            #region Border width
            // The body is moved by half of the header image so that the image overlaps its corner
            left = Math.Max((HeaderImage != null ? HeaderImage.Width / 2 : 0) + this.BorderWidth, 0);
            top = Math.Max((HeaderImage != null ? HeaderImage.Height / 2 : 0) + this.BorderWidth, 0);
            // The body ends BorderWidth plus the shadow before the right and bottom edges. For
            // example, Width 200, Height 100, shadow 10, BorderWidth 1 and a 16x16 header image
            // give left = top = 8 + 1 = 9, width = 200 - 10 - 1 - 9 = 180 and height = 100 - 10 -
            // 1 - 9 = 80.
            width = Math.Max(this.Width - shadow - this.BorderWidth, 0) - left;
            height = Math.Max(this.Height - shadow - this.BorderWidth, 0) - top;
            #endregion

            // A zero or negative size would make the gradient brush constructors below throw, so
            // nothing at all is painted here, including images and text.
            if (width <= 0 || height <= 0)
                return;
            #endregion

            #region 2. Shadow
            if (ShadowVisible)
            {
                // Same size as the body but offset by the shadow thickness on both axes. After the
                // body is painted over it, only a band of that width remains visible at the right
                // and bottom.
                rect_shadow = new Rectangle(left + shadow, top + shadow, width, height);
                path_shadow = GraphicsUtility.GetRoundedPath(rect_shadow, this.Curvature);
                // Nested try/finally blocks dispose the brush and the path even if filling throws.
                try
                {
                    b_shadow = new PathGradientBrush(path_shadow);
                    try
                    {
                        b_shadow.WrapMode = WrapMode.Clamp;
                        blender = new ColorBlend(3);
                        blender.Colors = new Color[]
                        {
                            Color.Transparent,
                            Color.FromArgb(this.ShadowAlpha, this.ShadowColor),
                            Color.FromArgb(this.ShadowAlpha, this.ShadowColor)
                        };
                        // For a path gradient brush, position 0 is the path outline and 1 its
                        // center. The outer tenth therefore fades from transparent to the shadow
                        // color and the rest is solid, which gives the shadow a soft edge.
                        blender.Positions = new float[] { 0f, 0.1f, 1f };
                        b_shadow.InterpolationColors = blender;
                        e.Graphics.FillPath(b_shadow, path_shadow);
                    }
                    finally
                    {
                        if (b_shadow != null)
                            b_shadow.Dispose();
                    }
                }
                finally
                {
                    if (path_shadow != null)
                        path_shadow.Dispose();
                }
            }
            #endregion

            #region 3. Body
            rect = new Rectangle(left, top, width, height);
            path = GraphicsUtility.GetRoundedPath(rect, this.Curvature);
            try
            {
                #region Paint Body
                // The gradient spans the body rectangle from BackColor to BackColor2 in
                // GradientDirection, and FillPath confines it to the rounded path.
                brush = new LinearGradientBrush(rect, this.BackColor, this.BackColor2, this.GradientDirection);
                try
                {
                    e.Graphics.FillPath(brush, path);
                }
                finally
                {
                    if (brush != null)
                        brush.Dispose();
                }
                #endregion

                #region Paint Border
                // The outline reuses the body path, so it follows the same rounded corners. The
                // pen is centered on the path, so half of BorderWidth falls outside the body into
                // the margin kept by the BorderWidth offsets.
                if (this.HasBorder)
                {
                    pen = new Pen(this.BorderColor, this.BorderWidth);
                    try
                    {
                        e.Graphics.DrawPath(pen, path);
                    }
                    finally
                    {
                        if (pen != null)
                            pen.Dispose();
                    }
                }
                #endregion
            }
            finally
            {
                if (path != null)
                    path.Dispose();
            }
            #endregion

            #region 4. Header
            // hWidth and hHeight stay 0 without a header image, so the caption then starts at
            // HeaderPadding.
            if (this.HasHeaderImage)
            {
                hWidth = HeaderImage.Width;
                hHeight = HeaderImage.Height;
            }

            if (this.HeaderVisible)
            {
                // The clone is modified so that the panel's own curvature object is left
                // untouched. The bottom corners are capped at 1: with a corner value of 8, the
                // header's top corners match the body while its lower edge meets the body nearly
                // square.
                curvature = this.Curvature.Clone();
                curvature.BottomLeft = Math.Min(this.Curvature.BottomLeft, 1);
                curvature.BottomRight = Math.Min(this.Curvature.BottomRight, 1);

                // The band starts at the body's top-left corner and spans the body width; its
                // height is positive because HeaderVisible requires it.
                rect_header = new Rectangle(left, top, width, this.HeaderHeight);
                path_header = GraphicsUtility.GetRoundedPath(rect_header, curvature);

                try
                {
                    brush_header = new LinearGradientBrush(rect_header, this.HeaderColor, this.HeaderColor2, this.HeaderGradientDirection);
                    try
                    {
                        e.Graphics.FillPath(brush_header, path_header);
                    }
                    finally
                    {
                        if (brush_header != null)
                            brush_header.Dispose();
                    }
                }
                finally
                {
                    if (path_header != null)
                        path_header.Dispose();
                }

                #region Header Text
                if (this.HasHeaderText)
                {
                    // Clip Text if needed
                    clip = false;
                    b_text2 = new SolidBrush(this.HeaderForeColor);
                    try
                    {
                        // The budget starts from the control's full Width, minus the header image
                        // and padding, and is scaled by HeaderTextMaxWidth as a percentage. The
                        // cast truncates the decimal product.
                        textWidth = (int)((this.Width - hWidth - this.HeaderPadding) * (this.HeaderTextMaxWidth == 0 ? 1m : this.HeaderTextMaxWidth / 100m));
                        // The helper returns the string to draw and reports through the ref flag
                        // whether it shortened the text; that flag drives the tooltip below.
                        s = GraphicsUtility.CalculateClipText(e.Graphics, this.HeaderText, this.HeaderFont, textWidth, ref clip);

                        // The caption is centered vertically in the band: with top 9, HeaderHeight
                        // 20 and a font height of 13, y = 9 + 10 - 6.5 = 12.5. Its x position is
                        // not offset by left.
                        e.Graphics.DrawString(s, this.HeaderFont, b_text2, hWidth + this.HeaderPadding, top + this.HeaderHeight / 2f - this.HeaderFont.Height / 2f);
                    }
                    finally
                    {
                        if (b_text2 != null)
                            b_text2.Dispose();
                    }

                    // Show the whole header text as tooltip when it was clipped
                    if (clip)
                    {
                        // The tooltip is created once and reused on later paints. SetToolTip
                        // refreshes its text each time, so a changed HeaderText shows up in the
                        // tip.
                        if (_toolTip == null)
                        {
                            _toolTip = new ToolTip();
                            _toolTip.Active = true;
                        }
                        _toolTip.SetToolTip(this, this.HeaderText);
                    }
                    else if (_toolTip != null)
                    {
                        // When the caption fits again, the tooltip is disposed and cleared, so no
                        // full-text tip lingers.
                        _toolTip.Dispose();
                        _toolTip = null;
                    }
                }
                #endregion
            }
            #endregion

            #region 5. Images & Text
            #region Header Image
            if (this.HasHeaderImage)
            {
                // Drawn at a fixed spot near the top-left at its natural size, after the body and
                // header. It therefore sits over the corner that the body was moved away from.
                Rectangle header_rect = new Rectangle(4, 2, hWidth, hHeight);
                e.Graphics.DrawImage(this.HeaderImage, header_rect);
            }
            #endregion

            #region Image
            // DrawImage scales the image into the rectangle, so an ImageSize different from the
            // image's own size stretches or shrinks it.
            if (this.HasImage)
                e.Graphics.DrawImage(this.Image, new Rectangle(this.ImageLocation, this.ImageSize));
            #endregion

            #region Text
            // Plain text is the last layer, so returning here skips nothing else.
            if (!this.HasText)
                return;
            // Prepare resources
            b_text = new SolidBrush(this.ForeColor);
            try
            {
                // Drawn at TextLocation with the inherited Font and ForeColor. Drawing from a
                // point neither wraps nor clips the text.
                e.Graphics.DrawString(this.Text, this.Font, b_text, this.TextLocation);
            }
            finally
            {
                if (b_text != null)
                    b_text.Dispose();
            }
            #endregion
            #endregion
        }
        /// <summary>
        /// Derived controls can set this to skip custom drawing. The setter does not invalidate, so
        /// a change shows only at the next repaint.
        /// </summary>
        protected bool SuppressPaint
        {
            get
            {
                return _suppressPaint;
            }
            set
            {
                _suppressPaint = value;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Fires when the curvature object changes in place, which bypasses the Curvature setter,
        /// so the panel repaints here instead.
        /// </summary>
        private void Curvature_Changed(object sender, EventArgs e)
        {
            this.Invalidate();
        }
        #endregion
    }
}
