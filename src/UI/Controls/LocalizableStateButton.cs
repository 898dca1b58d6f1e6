#region Using Directives

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

#endregion

namespace SyteVia.Common.Windows.UI.Controls
{

    /// <summary>
    /// <para>Summary description for LocalizableStateButton.</para>
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class LocalizableStateButton : UserControl
    {
        #region Private Fields

        private const int DefaultShadowOffsetWidth = 2;

        private Color captionColor = Color.White;
        private Color captionColorPressed = Color.White;
        private Color captionColorHover = Color.White;
        private Color captionColorDisabled = Color.Gainsboro;
        private Color captionColorDisabledHover = Color.Gainsboro;
        private Color captionColorDisabledPressed = Color.Gainsboro;
        private Color shadowColor = Color.FromArgb(15, 74, 132);
        /// <summary>
        /// By default the shadow sits 2 pixels right of and 1 pixel below the caption; null turns
        /// it off.
        /// </summary>
        private Size? shadowOffset = new Size(DefaultShadowOffsetWidth, 1);
        /// <summary>
        /// Starts as an empty rectangle, which GetFont treats like null: no font fitting, and the
        /// caption starts at the origin.
        /// </summary>
        private Rectangle? captionBounds = new Rectangle(Point.Empty, Size.Empty);

        private Image imgOk;
        private Image imgPressed;
        private Image imgCurrent;
        private Image imgDisabled;
        private Image imgHover;
        private Size? captionOffsetPressed;
        private Size? captionOffsetHover;
        private Size? captionOffsetDisabled;

        private bool isMouseOver;
        private bool isMouseDown;

        private IContainer components;

        #endregion Private Fields

        #region Internal Properties

        private Image CurrentImage
        {
            get { return imgCurrent; }
            set { imgCurrent = value; }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// See <see cref="Control.Text">Control.Text</see>.
        /// </summary>
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), EditorBrowsable(EditorBrowsableState.Always), Bindable(false)]
        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                if (DesignMode)
                    Invalidate();
            }
        }

        /// <summary>
        /// A Image to draw when this button is neither hover,pressed nor disabled.
        /// </summary>
        public Image ButtonImage
        {
            get { return imgOk; }
            set
            {
                imgOk = value;
                // In the designer the control is resized to the new image at once. At run time its
                // size follows the image only through SetBoundsCore.
                if (DesignMode && value != null)
                {
                    Size = value.Size;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// A Image to draw when this button is disabled.
        /// </summary>
        public Image ButtonImageDisabled
        {
            get { return imgDisabled; }
            set
            {
                imgDisabled = value;
                // While enabled, the disabled image is not on screen, so no designer refresh is
                // needed.
                if (Enabled)
                    return;
                if (DesignMode && value != null)
                {
                    Size = value.Size;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// A Image to draw when this button is pressed.
        /// </summary>
        public Image ButtonImagePressed
        {
            get { return imgPressed; }
            set
            {
                imgPressed = value;
            }
        }

        /// <summary>
        /// A Image to draw when this button is hovered.
        /// </summary>
        public Image ButtonImageHover
        {
            get { return imgHover; }
            set
            {
                imgHover = value;
            }
        }

        /// <summary>
        /// Distance vetween the text and the top when this button is disabled.
        /// </summary>
        public Size? CaptionOffsetDisabled
        {
            get { return captionOffsetDisabled; }
            set
            {
                captionOffsetDisabled = value;
                // While enabled, the disabled offset is not in use, so no designer refresh is
                // needed.
                if (Enabled)
                    return;
                if (DesignMode)
                    Invalidate();
            }
        }

        /// <summary>
        /// Distance vetween the text and the top when this button is pressed.
        /// </summary>
        public Size? CaptionOffsetPressed
        {
            get { return captionOffsetPressed; }
            set { captionOffsetPressed = value; }
        }

        /// <summary>
        /// Distance vetween the text and the top when this button is hovered.
        /// </summary>
        public Size? CaptionOffsetHover
        {
            get { return captionOffsetHover; }
            set
            {
                captionOffsetHover = value;
            }
        }

        /// <summary>
        /// The caption color when this button is enabled, neither hovered nor pressed.
        /// </summary>
        public Color CaptionColor
        {
            get { return captionColor; }
            set
            {
                captionColor = value;
                if (DesignMode)
                    Invalidate();
            }
        }

        /// <summary>
        /// The caption color when this button is enabled and hovered.
        /// </summary>
        public Color CaptionColorHover
        {
            get { return captionColorHover; }
            set { captionColorHover = value; }
        }

        /// <summary>
        /// The caption color when this button is enabled and pressed.
        /// </summary>
        public Color CaptionColorPressed
        {
            get { return captionColorPressed; }
            set { captionColorPressed = value; }
        }

        /// <summary>
        /// The caption color when this button is disabled.
        /// </summary>
        public Color CaptionColorDisabled
        {
            get { return captionColorDisabled; }
            set { captionColorDisabled = value; }
        }

        /// <summary>
        /// The caption color when this button is disabled and hovered.
        /// </summary>
        public Color CaptionColorDisabledHover
        {
            get { return captionColorDisabledHover; }
            set { captionColorDisabledHover = value; }
        }

        /// <summary>
        /// The caption color when this button is disabled and pressed.
        /// </summary>
        public Color CaptionColorDisabledPressed
        {
            get { return captionColorDisabledPressed; }
            set { captionColorDisabledPressed = value; }
        }

        /// <summary>
        /// The Shadow color when this button is enabled.
        /// </summary>
        public Color ShadowColor
        {
            get { return shadowColor; }
            set
            {
                shadowColor = value;
                if (DesignMode)
                    Invalidate();
            }
        }

        /// <summary>
        /// <para>The Shadow position offset when this button is enabled.</para>
        /// <para>If null then there's no shadow.</para>
        /// </summary>
        public Size? ShadowOffset
        {
            get { return shadowOffset; }
            set
            {
                shadowOffset = value;
                if (DesignMode)
                    Invalidate();
            }
        }

        /// <summary>
        /// <para>Optionals caption bounds.</para>
        /// <para>Font size is adjusted to fit the bounds width, unless nulled.</para>
        /// </summary>
        public Rectangle?
            CaptionBounds
        {
            get { return captionBounds; }
            set
            {
                captionBounds = value;
                if (DesignMode)
                    Invalidate();
            }
        }

        #endregion

        #region Private Properties

        private bool IsMouseOver
        {
            get { return isMouseOver; }
            set { isMouseOver = value; }
        }

        private bool IsMouseDown
        {
            get { return isMouseDown; }
            set { isMouseDown = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// See <see cref="Control.SetBoundsCore(int, int, int, int, BoundsSpecified)">Control.SetBoundsCore(int, int, int, int, BoundsSpecified)</see>.
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // Whenever a state image exists, the control takes that image's size and ignores the
            // requested width and height. The requested size is used only when there is no image.
            Image img = GetImageCurrent();
            if (img != null)
                base.SetBoundsCore(x, y, img.Width, img.Height, specified);
            else
                base.SetBoundsCore(x, y, width, height, specified);
        }

        public LocalizableStateButton()
        {
            InitializeComponent();
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// See <see cref="Control.OnPaint">Control.OnPaint</see>.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // When no image applies to the current state, nothing is drawn, not even the caption.
            Image img = GetImageCurrent();

            if (img == null)
                return;

            // Draw Background Image
            Graphics g = e.Graphics;
            // Anti-aliasing applies to both the shadow and the caption strings drawn below.
            g.TextRenderingHint = TextRenderingHint.AntiAlias;
            // Drawn at its own size from the top-left corner; SetBoundsCore keeps the control the
            // same size as the image.
            g.DrawImage(img, 0, 0, img.Width, img.Height);

            Point point = Point.Empty;
            Size textSize = Size.Empty;
            Font font = GetFont(ref textSize);

            Rectangle? rectangle = captionBounds;

            // Bounds located at the origin give the same start point as no bounds; only their
            // width matters then, for font fitting.
            if (rectangle != null && rectangle.Value.Location != Point.Empty)
                point = rectangle.Value.Location;

            // The state offset is added after the bounds origin, so the pressed, hover and
            // disabled shifts are relative to it.
            point = Point.Add(point, GetDeltaOffset());

            // Draw Shadow
            if (ShadowOffset != null && Enabled)
            {
                Brush brushShadow = new SolidBrush(ShadowColor);
                try
                {
                    g.DrawString(Text, font, brushShadow, Point.Add(point, ShadowOffset.Value));
                }
                finally
                {
                    brushShadow.Dispose();
                }
            }

            // Draw Text
            Color captionColor = GetCaptionColor();
            Brush brushText = new SolidBrush(captionColor);
            try
            {
                g.DrawString(Text, font, brushText, point);
            }
            finally
            {
                brushText.Dispose();
                // GetFont returns either the control's own Font, which must not be disposed here,
                // or a smaller font created for this paint.
                if (font != Font)
                    font.Dispose();
            }
        }

        /// <summary>
        /// See <see cref="Control.OnMouseLeave">Control.OnMouseLeave</see>.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            // Every mouse state change repaints, because the image, caption color and caption
            // offset all depend on these flags.
            IsMouseOver = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// See <see cref="Control.OnMouseEnter">Control.OnMouseEnter</see>.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            IsMouseOver = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        /// <summary>
        /// See <see cref="Control.OnMouseDown">Control.OnMouseDown</see>.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            IsMouseDown = true;
            Invalidate();
            base.OnMouseDown(e);
        }

        /// <summary>
        /// See <see cref="Control.OnMouseUp">Control.OnMouseUp</see>.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            IsMouseDown = false;
            Invalidate();
            base.OnMouseUp(e);
        }

        /// <summary>
        /// See <see cref="Control.OnEnabledChanged">Control.OnEnabledChanged</see>.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// Retrieves the control mode state image as it is updated.
        /// </summary>
        /// <returns>The bitmap to be drawn.</returns>
        private Image GetImageCurrent()
        {
            // When disabled, falls back to ButtonImage if no disabled image is set. Pressed takes
            // precedence over hover, and each falls back to ButtonImage when null.
            if (!Enabled)
            {
                Image img = ButtonImageDisabled;
                return img ?? ButtonImage;
            }
            else if (IsMouseDown && ButtonImagePressed != null)
                return ButtonImagePressed;
            else if (IsMouseOver && ButtonImageHover != null)
                return ButtonImageHover;
            else
                return ButtonImage;
        }

        /// <summary>
        /// Retrieves the control mode caption color as it is updated.
        /// </summary>
        /// <returns>The color to be drawn.</returns>
        private Color GetCaptionColor()
        {
            // Color.Empty on a state color means unset and falls through to the next rule.
            // CaptionColor is used when enabled and neither pressed nor hovered, and when disabled
            // with all three disabled colors empty.
            if (Enabled)
            {
                if (IsMouseDown && CaptionColorPressed != Color.Empty)
                    return CaptionColorPressed;
                if (IsMouseOver && CaptionColorHover != Color.Empty)
                    return CaptionColorHover;
            }
            else
            {
                if (IsMouseDown && CaptionColorDisabledPressed != Color.Empty)
                    return CaptionColorDisabledPressed;
                if (IsMouseOver && CaptionColorDisabledHover != Color.Empty)
                    return CaptionColorDisabledHover;
                if (CaptionColorDisabled != Color.Empty)
                    return CaptionColorDisabled;
            }
            return CaptionColor;
        }

        /// <summary>
        /// Retrieves the control mode caption offset as it is updated.
        /// </summary>
        /// <returns>The distance to be added.</returns>
        private Size GetDeltaOffset()
        {
            // The disabled offset applies whatever the mouse state. When it is null, a disabled
            // button can still take the pressed or hover offset, because those checks do not test
            // Enabled.
            if (!Enabled && CaptionOffsetDisabled != null)
                return CaptionOffsetDisabled.Value;
            if (IsMouseDown && CaptionOffsetPressed != null)
                return CaptionOffsetPressed.Value;
            else
                return IsMouseOver && CaptionOffsetHover != null ? CaptionOffsetHover.Value : Size.Empty;
        }

        /// <summary>
        /// Retrieves the font whose caption fits the width of the caption bounds.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        private Font GetFont(ref Size textSize)
        {
            if (string.IsNullOrEmpty(Text))
                return Font;

            // Reading Handle creates the window handle if it does not exist yet.
            Graphics graphics = Graphics.FromHwnd(Handle);
            try
            {
                Font font = Font;
                textSize = graphics.MeasureString(Text, font).ToSize();
                Rectangle? rectangle = CaptionBounds;
                // Fitting runs only for non-empty bounds with a non-zero size. The default bounds
                // are empty, so by default the caption keeps Font.
                if (rectangle != null && rectangle.Value != Rectangle.Empty && rectangle.Value.Size != Size.Empty)
                {
                    // Shrinks one point at a time until the text fits or the size reaches 1.
                    // Example: 12 pt text 110 wide in bounds 100 wide tries 11 pt, then 10 pt, and
                    // so on. Each intermediate font is disposed; the control's own Font never is.
                    while (textSize.Width > rectangle.Value.Width && font.Size > 1)
                    {
                        Font smaller = new Font(font.FontFamily, font.Size - 1, font.Style);
                        if (font != Font)
                            font.Dispose();
                        font = smaller;
                        textSize = graphics.MeasureString(Text, font).ToSize();
                    }
                }
                return font;
            }
            finally
            {
                if (graphics != null)
                    graphics.Dispose();
            }
        }

        /// <summary>
        /// Dispose managed and unmanaged allocations.
        /// </summary>
        /// <param name="disposing">true if its called by Dispose().</param>
        protected override void Dispose(bool disposing)
        {
            //clean up managed memory only if explicitly called
            if (disposing)
                if (components != null)
                    components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialize your object.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            AutoSize = true;
            DoubleBuffered = true;
            Name = "Nextbutton";
            Size = new System.Drawing.Size(77, 45);
            ResumeLayout(false);
        }
        #endregion Methods

    }
}
