/*
 * Composite button of an ImageButton plus a narrow arrow label on its right. Image, text, font,
 * tooltip and enabled settings pass through to the children; a button click is re-raised as this
 * control's Click, and an arrow click opens the assigned ContextMenuStrip below the arrow.
 * Hovering the arrow or the control swaps in the arrow's shadow image and calls the button's
 * _showShadow, and leaving restores both. OnPaint adds a white vertical separator beside the
 * button text.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using SyteVia.Common.Windows.Properties;

namespace SyteVia.Common.Windows.UI.Controls
{
    public partial class ImageButtonDropDown : UserControl
    {
        private int _verticalLineXOffset;
        private bool _enabled = true;
        private ContextMenuStrip _dropDownMenu;

        public ImageButtonDropDown()
        {
            InitializeComponent();
        }

        public Image Image
        {
            get { return imageButton1.Image; }
            set { imageButton1.Image = value; }
        }

        public Image MouseOverImage
        {
            get { return imageButton1.MouseOverImage; }
            set { imageButton1.MouseOverImage = value; }
        }

        public Image DisabledImage
        {
            get { return imageButton1.DisabledImage; }
            set { imageButton1.DisabledImage = value; }
        }

        /// <summary>
        /// At run time a new offset only appears at the next repaint; Invalidate is called just in
        /// the designer.
        /// </summary>
        [Localizable(true)]
        public int VerticalLineXOffset
        {
            get { return _verticalLineXOffset; }
            set
            {
                _verticalLineXOffset = value;
                if (!DesignMode)
                    return;
                Invalidate();
            }
        }

        private void _showShadow()
        {
            _label.Image = Resources.smallArrowShadow;
        }

        private void _hideShadow()
        {
            _label.Image = Resources.smallArrow;
        }

        [Localizable(true)]
        public string DropDownToolTip
        {
            get { return _addToolTip.GetToolTip(_label); }
            set { _addToolTip.SetToolTip(_label, value); }
        }

        [Localizable(true)]
        public string ImageToolTip
        {
            get { return _addToolTip.GetToolTip(imageButton1); }
            set { _addToolTip.SetToolTip(imageButton1, value); }
        }

        [Localizable(true)]
        public string ImageText
        {
            get { return imageButton1.Text; }
            set { imageButton1.Text = value; }
        }

        public ContextMenuStrip DropDownMenu
        {
            get { return _dropDownMenu; }
            set { _dropDownMenu = value; }
        }

        /// <summary>
        /// Copies the font to the button so OnPaint measures the text in the same font the button
        /// draws it with.
        /// </summary>
        protected override void OnFontChanged( EventArgs e )
        {
            imageButton1.Font = Font;
            base.OnFontChanged( e );
        }

        /// <summary>
        /// Pushes the hiding Enabled property below, that is _enabled, to both child controls.
        /// </summary>
        protected override void OnEnabledChanged( EventArgs e )
        {
            imageButton1.Enabled = Enabled;
            _label.Enabled = Enabled;
            base.OnEnabledChanged( e );
        }

        protected override void OnPaint( PaintEventArgs e )
        {
            base.OnPaint( e );
            using Pen pen = new Pen( Brushes.White );
            SizeF textSize = e.Graphics.MeasureString( imageButton1.Text, imageButton1.Font );

            // Width is halved in integers, then moved past half the text width; e.g. Width 62,
            // text 30 wide, offset 0 gives 31 + 15 + 1 = 47, and Height 48 with text 13 high runs
            // the line from y 33 to the bottom edge.
            float middle = ( Width / 2 ) + ( textSize.Width / 2 ) + 1 + VerticalLineXOffset;
            float bottom = Height - textSize.Height - 2;

            e.Graphics.DrawLine( pen, middle, bottom, middle, Height );
        }

        /// <summary>
        /// Hides the inherited Enabled: setting it stores _enabled and enables or disables the
        /// children through OnEnabledChanged, without changing the UserControl's own Enabled.
        /// </summary>
        public new bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                OnEnabledChanged(EventArgs.Empty);
            }
        }

        private void imageButton1_MouseEnter( object sender, EventArgs e )
        {
            _showShadow();
        }

        private void imageButton1_MouseLeave( object sender, EventArgs e )
        {
            _hideShadow();
        }

        private void _label_Click( object sender, EventArgs e )
        {
            // Anchors the menu to the arrow, 5 pixels in and at its bottom edge, so it drops below
            // it.
            if ( DropDownMenu != null )
                DropDownMenu.Show( _label, 5, _label.Height );
        }

        private void _label_MouseEnter( object sender, EventArgs e )
        {
            _showShadow();
            imageButton1._showShadow();
        }

        private void _label_MouseLeave( object sender, EventArgs e )
        {
            _hideShadow();
            imageButton1._hideShadow();
        }

        /// <summary>
        /// Forwarded as this control's Click only while the _enabled flag is set.
        /// </summary>
        private void imageButton1_Click( object sender, EventArgs e )
        {
            if ( !Enabled )
                return;
            OnClick(e);
        }

        private void ImageButtonDropDown_MouseEnter( object sender, EventArgs e )
        {
            imageButton1._showShadow();
            _showShadow();
        }

        private void ImageButtonDropDown_MouseLeave( object sender, EventArgs e )
        {
            imageButton1._hideShadow();
            _hideShadow();
        }
    }
}
