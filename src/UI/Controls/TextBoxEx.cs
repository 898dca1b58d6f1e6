using System;
using System.Drawing;
using System.Windows.Forms;

namespace SyteVia.Common.Windows.UI.Controls
{
    public class TextBoxEx : TextBox
    {
        /// <summary>
        /// How many lines the text takes as shown, wrapped lines included
        /// </summary>
        public int LineCount
        {
            get
            {
                // Empty text counts as zero lines without measuring.
                if ( TextLength == 0 )
                    return 0;

                // Measuring against the client width with unlimited height makes long lines wrap
                // as they do on screen.
                Size size = TextRenderer.MeasureText( Text, Font, new Size( ClientSize.Width, int.MaxValue ), TextFormatFlags.WordBreak | TextFormatFlags.TextBoxControl );
                // The measured height divided by the font height, rounded up, gives the line
                // count. For example, 45 / 15 = 3 lines and 46 / 15 = 4. Any non-empty text counts
                // as at least one line.
                return Math.Max( 1, (int)Math.Ceiling( size.Height / (double)Font.Height ) );
            }
        }
    }
}
