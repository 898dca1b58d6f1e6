/*
 * A Label that chooses which of its three images to show from its Enabled state and whether the
 * mouse is over it; every setter and every event override calls ShowImage, which writes the choice
 * into the Label's own Image.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SyteVia.Common.Windows.UI.Controls
{
    /// <summary>
    /// A clickable image with a caption, swapping its image while hovered or disabled
    /// </summary>
    public class ImageButton : Label
    {
        private Image _image;
        private Image _mouseOverImage;
        private Image _disabledImage;
        private bool _shadow;

        /// <summary>
        /// Hides Label.Image, so this holds the normal image, while base.Image holds whichever
        /// image ShowImage last chose.
        /// </summary>
        public new Image Image
        {
            get { return _image; }
            set
            {
                _image = value;
                ShowImage();
            }
        }

        public Image MouseOverImage
        {
            get { return _mouseOverImage; }
            set
            {
                _mouseOverImage = value;
                ShowImage();
            }
        }

        public Image DisabledImage
        {
            get { return _disabledImage; }
            set
            {
                _disabledImage = value;
                ShowImage();
            }
        }

        /// <summary>
        /// The flag marks the mouse as over the control; ShowImage reads it only while the control
        /// is enabled.
        /// </summary>
        internal void _showShadow()
        {
            _shadow = true;
            ShowImage();
        }

        internal void _hideShadow()
        {
            _shadow = false;
            ShowImage();
        }

        protected override void OnMouseEnter( EventArgs e )
        {
            _showShadow();
            base.OnMouseEnter( e );
        }

        protected override void OnMouseLeave( EventArgs e )
        {
            _hideShadow();
            base.OnMouseLeave( e );
        }

        /// <summary>
        /// Makes the image follow an Enabled change, for example back to MouseOverImage when the
        /// control is enabled again while the mouse is still over it.
        /// </summary>
        protected override void OnEnabledChanged( EventArgs e )
        {
            ShowImage();
            base.OnEnabledChanged( e );
        }

        /// <summary>
        /// DisabledImage comes first, then MouseOverImage, then Image. A missing image falls
        /// through to the next, so a disabled control with no DisabledImage shows Image.
        /// </summary>
        private void ShowImage()
        {
            if ( !Enabled && DisabledImage != null )
                base.Image = DisabledImage;
            else if ( Enabled && _shadow && MouseOverImage != null )
                base.Image = MouseOverImage;
            else
                base.Image = Image;
        }
    }
}
