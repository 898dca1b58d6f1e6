/*
 * Label that draws its text in black at the top-left corner, then a horizontal line in LineColor
 * from two pixels past the measured text to the right edge, at half the text height.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SyteVia.Common.Windows.UI.Controls
{
    public class LabelDivider : Label 
    {
        private Color _lineColor = Color.Silver;

        protected override void OnPaint( PaintEventArgs e )
        {
            e.Graphics.DrawString( Text, Font, Brushes.Black, 0, 0 );
            SizeF size = e.Graphics.MeasureString( Text, Font );
            Pen pen = new Pen( LineColor );
            e.Graphics.DrawLine( pen, size.Width + 2, size.Height / 2, Width, size.Height / 2 );
            pen.Dispose();
        }

        public Color LineColor
        {
            get { return _lineColor; }
            set { _lineColor = value; }
        }
    }
}
