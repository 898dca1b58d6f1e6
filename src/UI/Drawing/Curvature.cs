/*
 * Keeps four corner radii and routes every setter through SetCorners, which raises
 * CurvatureChanged only when at least one radius really changes. The grouped All, Top and Bottom
 * read their corners through SharedRadius and give null when those corners differ. Setting any of
 * them to null does nothing. No range is enforced, so negative radii are stored as given.
 */
using System;

namespace SyteVia.Common.Windows.UI.Drawing
{
    /// <summary>
    /// The corner radii of a rounded rectangle
    /// </summary>
    public class Curvature
    {
        private int _topLeft;
        private int _topRight;
        private int _bottomLeft;
        private int _bottomRight;

        /// <summary>
        /// Raised when a radius changes
        /// </summary>
        public event EventHandler CurvatureChanged;

        public int TopLeft
        {
            get { return _topLeft; }
            // Each single-corner setter passes the other three corners unchanged, so the change
            // check and the event live only in SetCorners.
            set { SetCorners(value, _topRight, _bottomLeft, _bottomRight); }
        }

        public int TopRight
        {
            get { return _topRight; }
            set { SetCorners(_topLeft, value, _bottomLeft, _bottomRight); }
        }

        public int BottomLeft
        {
            get { return _bottomLeft; }
            set { SetCorners(_topLeft, _topRight, value, _bottomRight); }
        }

        public int BottomRight
        {
            get { return _bottomRight; }
            set { SetCorners(_topLeft, _topRight, _bottomLeft, value); }
        }

        /// <summary>
        /// The radius of all corners, null when they differ
        /// </summary>
        public int? All
        {
            // For radii 4,4,4,4 this gives 4; for 4,4,0,4 it gives null.
            get { return SharedRadius(_topLeft, _topRight, _bottomLeft, _bottomRight); }
            set
            {
                // A null value is ignored rather than reset, so reading null from All and writing
                // it back leaves the corners as they are.
                if (value.HasValue)
                    SetCorners(value.Value, value.Value, value.Value, value.Value);
            }
        }

        /// <summary>
        /// The radius of both top corners, null when they differ
        /// </summary>
        public int? Top
        {
            get { return SharedRadius(_topLeft, _topRight); }
            set
            {
                if (value.HasValue)
                    SetCorners(value.Value, value.Value, _bottomLeft, _bottomRight);
            }
        }

        /// <summary>
        /// The radius of both bottom corners, null when they differ
        /// </summary>
        public int? Bottom
        {
            get { return SharedRadius(_bottomLeft, _bottomRight); }
            set
            {
                if (value.HasValue)
                    SetCorners(_topLeft, _topRight, value.Value, value.Value);
            }
        }

        /// <summary>
        /// The copy is a new instance with no handlers attached, so setting its radii raises
        /// nothing and the original's subscribers are not carried over.
        /// </summary>
        public Curvature Clone()
        {
            Curvature clone = new Curvature();
            clone.SetCorners(_topLeft, _topRight, _bottomLeft, _bottomRight);
            return clone;
        }

        private void SetCorners(int topLeft, int topRight, int bottomLeft, int bottomRight)
        {
            // Skipping an unchanged set keeps listeners from redrawing for nothing, for example
            // when All is set to 5 while every corner is already 5.
            if (topLeft == _topLeft && topRight == _topRight && bottomLeft == _bottomLeft && bottomRight == _bottomRight)
                return;

            _topLeft = topLeft;
            _topRight = topRight;
            _bottomLeft = bottomLeft;
            _bottomRight = bottomRight;

            if (CurvatureChanged != null)
                CurvatureChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Compares each radius with the first one. Callers here always pass two or four values, so
        /// radii[0] always exists.
        /// </summary>
        private static int? SharedRadius(params int[] radii)
        {
            foreach (int radius in radii)
            {
                if (radius != radii[0])
                    return null;
            }
            return radii[0];
        }
    }
}
