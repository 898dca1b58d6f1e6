/*
 * Drawing helpers. One builds a rounded-rectangle outline from a Curvature, one shortens text with
 * an ellipsis until it fits a width, and one gives a string's measured size rounded up to whole
 * pixels.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SyteVia.Common.Windows.UI.Drawing
{
    public static class GraphicsUtility
    {
        private const string Ellipsis = "...";

        /// <summary>
        /// A closed path of the rectangle, each corner rounded by its radius (0: square)
        /// </summary>
        public static GraphicsPath GetRoundedPath(Rectangle rect, Curvature curvature)
        {
            GraphicsPath path = new GraphicsPath();
            // The corners are added clockwise from the top left. Each arc starts where the
            // previous one ended in angle, and GraphicsPath joins consecutive segments with
            // straight lines, which become the rectangle's edges.
            AddCorner(path, rect.Left, rect.Top, curvature.TopLeft, rect, 180);
            AddCorner(path, rect.Right, rect.Top, curvature.TopRight, rect, 270);
            AddCorner(path, rect.Right, rect.Bottom, curvature.BottomRight, rect, 0);
            AddCorner(path, rect.Left, rect.Bottom, curvature.BottomLeft, rect, 90);
            path.CloseFigure();
            return path;
        }

        private static void AddCorner(GraphicsPath path, int x, int y, int radius, Rectangle rect, float startAngle)
        {
            // The diameter is capped at the shorter side, so a radius of 30 on a 40 by 20
            // rectangle gives a diameter of min(60, 20) = 20.
            int diameter = Math.Min(radius * 2, Math.Min(rect.Width, rect.Height));
            if (diameter <= 0)
            {
                // A zero-length line keeps the square corner point in the figure, so the edges on
                // either side meet at it.
                path.AddLine(x, y, x, y);
                return;
            }

            // An arc's bounding box must lie inside the rectangle, so right and bottom corners
            // move in by the diameter. For example, with Right = 100 and a diameter of 20, the box
            // starts at 80.
            int left = x == rect.Left ? x : x - diameter;
            int top = y == rect.Top ? y : y - diameter;
            path.AddArc(left, top, diameter, diameter, startAngle, 90);
        }

        /// <summary>
        /// The text as it fits the width, cut with an ellipsis where it does not
        /// </summary>
        public static string CalculateClipText(Graphics g, string text, Font font, int width, ref bool clipped)
        {
            // The loop drops one character at a time from the end and measures each candidate, so
            // a long text costs up to Length measurements.
            clipped = false;
            if (g.MeasureString(text, font).Width <= width)
                return text;

            clipped = true;
            for (int length = text.Length - 1; length > 0; length--)
            {
                string clip = text.Substring(0, length) + Ellipsis;
                if (g.MeasureString(clip, font).Width <= width)
                    return clip;
            }
            // This is reached only when no prefix of one or more characters fits, and the ellipsis
            // is returned even if it is wider than width.
            return Ellipsis;
        }

        public static Size MeasureStringSize(Graphics g, string text, Font font)
        {
            // Size.Ceiling rounds each side up, so 10.2 by 13.1 becomes 11 by 14.
            return Size.Ceiling(g.MeasureString(text, font));
        }
    }
}
