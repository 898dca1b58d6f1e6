/*
 * Label that draws Text followed by a second string, LinkText, in an underlined font, optionally
 * centring the pair. Each paint records the link's bounds in HotTrackRect; mouse moves hit-test
 * against those bounds to switch to a hand cursor and attach a tooltip, and a click made while the
 * hand cursor is showing raises LinkClicked. Until the first paint the bounds are an empty
 * rectangle at the origin.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SyteVia.Common.Windows.UI.Controls
{
    public class LabelLink : Label
    {
        public event EventHandler LinkClicked;
        string _linkText = string.Empty;
        Rectangle _hotTrackRect;
        float _offSetY;
        float _offSetX;
        string _toolTipText;
        ToolTip _toolTip;
        bool _isShowingTooltip;
        Font _linkFont;
        Font _underlinedFont;
        bool _isCentered;
        bool _showTextAsToolTip;

        public LabelLink()
        {
        }

        [Localizable( true )]
        public string LinkText
        {
            get { return _linkText; }
            set
            {
                _linkText = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Runs on every move, so _isShowingTooltip keeps the tooltip from being rebuilt once
        /// attached; a move outside this case disposes it, restores the default cursor and clears
        /// the flag so the next entry builds a fresh one.
        /// </summary>
        protected override void OnMouseMove( MouseEventArgs e )
        {
            base.OnMouseMove( e );
            var isOverLink = IsOverLink(e);

            if ( ( isOverLink || _showTextAsToolTip ) && Enabled )
            {
                if ( isOverLink )
                    Cursor = Cursors.Hand;
                else
                    Cursor = Cursors.Default;

                if ( _isShowingTooltip )
                    return;

                // Explicit ToolTipText wins, then the label's own Text when _showTextAsToolTip is
                // set; with neither there is no tooltip.
                string text;
                if ( !string.IsNullOrEmpty( ToolTipText ) )
                    text = ToolTipText;
                else if ( _showTextAsToolTip )
                    text = Text;
                else
                    text = "";

                if ( string.IsNullOrEmpty(text))
                    return;

                if ( _toolTip != null )
                    _toolTip.Dispose();

                //Add tooltip
                _toolTip = new ToolTip();
                _toolTip.AutomaticDelay = 1000;
                _toolTip.SetToolTip( this, text );
                _isShowingTooltip = true;
                return;
            }

            if ( _toolTip != null )
                _toolTip.Dispose();

            Cursor = Cursors.Default;
            _isShowingTooltip = false;
        }

        protected override void OnPaint( PaintEventArgs e )
        {
            Graphics g = e.Graphics;
            // When centred, x is half the space left after the combined text-and-link width from
            // GetLinkCenter; otherwise both strings start at the left edge.
            float x = IsCentered ? ( Width - GetLinkCenter( g, Text ) ) / 2 : 0;
            SizeF textSize = g.MeasureString( Text, Font );
            SizeF linkSize = g.MeasureString( LinkText, LinkFont );

            using ( Brush brush = new SolidBrush( ForeColor ) )
            {
                g.DrawString( Text, Font, brush, x, 0 );

                PointF link = new PointF( x + textSize.Width + OffSetX, OffSetY );
                g.DrawString( LinkText, LinkFont, brush, link );
                // Rounded outward to whole pixels, this rectangle is what IsOverLink, and so the
                // cursor and LinkClicked, depend on.
                HotTrackRect = Rectangle.Ceiling( new RectangleF( link, linkSize ) );
            }
        }

        private bool IsOverLink( MouseEventArgs e)
        {

            if ( (e.X >= HotTrackRect.Left) && (e.X <= HotTrackRect.Right) && (e.Y >= HotTrackRect.Top) && (e.Y <= HotTrackRect.Bottom) )
                return true;
            else
                return false;
        }

        protected override void OnClick( EventArgs e )
        {
            // Whether the click hit the link is read from the cursor OnMouseMove last set, not
            // from the click position; LinkClicked is raised before the normal Click.
            if ( Cursor == Cursors.Hand )
                OnLinkClicked();

            base.OnClick( e );
        }

        private void OnLinkClicked()
        {
            if ( LinkClicked != null )
                LinkClicked( this, EventArgs.Empty );
        }

        [Localizable( true )]
        public Font LinkFont
        {
            // Without an explicit LinkFont, an underlined copy of Font is built once and cached
            // until OnFontChanged disposes it.
            get
            {
                if ( _linkFont == null )
                {
                    if ( _underlinedFont == null )
                        _underlinedFont = new Font( Font, Font.Style | FontStyle.Underline );
                    return _underlinedFont;
                }
                else
                    return _linkFont;
            }
            set
            {
                _linkFont = value;
                Invalidate();
            }
        }


        /// <summary>
        /// OffSetX shifts the link right of the end of Text and OffSetY sets its top; the control
        /// repaints on change only in the designer.
        /// </summary>
        public float OffSetY
        {
            get { return _offSetY; }
            set
            {
                _offSetY = value;
                if ( DesignMode )
                    Invalidate();
            }
        }

        public float OffSetX
        {
            get { return _offSetX; }
            set
            {
                _offSetX = value;
                if ( DesignMode )
                    Invalidate();
            }
        }

        protected override void OnFontChanged( EventArgs e )
        {
            if ( _underlinedFont != null )
                _underlinedFont.Dispose();
            _underlinedFont = null;
            base.OnFontChanged( e );
        }

        private Rectangle HotTrackRect
        {
            get { return _hotTrackRect; }
            set { _hotTrackRect = value; }
        }

        #region Calculate Centre

        /// <summary>
        /// Returns the combined width of text, link and OffSetX; if that exceeds the control width
        /// while the spare height is over three quarters of a text line, it is treated as wrapping
        /// and the control width is subtracted. E.g. Width 100, Height 40, text 60x15, link 50x15:
        /// 110 &gt; 100 and (40 - 15) / 15 is about 1.67, so 10 is returned and OnPaint starts at x
        /// = 45.
        /// </summary>
        private float GetLinkCenter( Graphics g, string sText )
        {
            SizeF offset = new SizeF(_offSetX, _offSetY);
            SizeF maxSize = new SizeF(this.Width, this.Height);

            SizeF normalTextSize = g.MeasureString(sText, this.Font);

            var emHeight = normalTextSize.Height;

            var linkTextSize = g.MeasureString(LinkText, LinkFont);

            normalTextSize = new SizeF( normalTextSize.Width + linkTextSize.Width + offset.Width, Math.Max( normalTextSize.Height, linkTextSize.Height ) );

            if ( ( maxSize.Height - normalTextSize.Height ) / emHeight > 0.75 &&
                 normalTextSize.Width > maxSize.Width )
            {
                normalTextSize.Height += emHeight;
                normalTextSize.Width -= maxSize.Width;
            }

            return normalTextSize.Width;
        }

        #endregion

        [Localizable( true )]
        public string ToolTipText
        {
            get { return _toolTipText; }
            set { _toolTipText = value; }
        }

        /// <summary>
        /// If set to true, then the centre text will be centre horizontally
        /// </summary>
        public bool IsCentered
        {
            get { return _isCentered; }
            set
            {
                _isCentered = value;
                if ( !DesignMode )
                    return;
                Invalidate();
            }
        }
    }
}
