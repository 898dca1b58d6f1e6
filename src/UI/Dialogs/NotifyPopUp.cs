/*
 * A fixed notification dialog that shows a message, an optional image, an optional "do not show"
 * checkbox and an optional two-part link, then sizes its height to fit when it loads. The
 * constructor applies a default font through ContentFont, which sets every child control's font
 * and keeps an underlined copy for the link. Callers set the text and visibility properties before
 * showing the form, because the Load handler measures that text and lays out the controls.
 * Pressing OK closes the form with one of two results depending on the checkbox, and clicking the
 * link raises ClickHereClicked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SyteVia.Common.Windows.UI.Controls;
using SyteVia.Common.Windows.UI.Drawing;

namespace SyteVia.Common.Windows.UI.Dialogs
{
    public partial class NotifyPopUp : Form
    {
        /// <summary>
        /// Returned when the checkbox is ticked, so callers can compare the dialog's result against
        /// this and NotifyResult.
        /// </summary>
        public static readonly DialogResult NotifyResultDoNotShow = DialogResult.OK;
        public static readonly DialogResult NotifyResult = DialogResult.No;

        public event EventHandler ClickHereClicked;

        private Font _defaultFont;
        private Font _linkFont;

        /// <summary>
        /// Get or set whether the user will see a click here link displayed or not
        /// </summary>
        public bool HasClickHere
        {
            get { return uxClickHere.Visible; }
            set { uxClickHere.Visible = value; }
        }
        /// <summary>
        /// The Font to use for the display, applies to all text
        /// </summary>
        public Font ContentFont
        {
            get { return Font; }
            set
            {
                btnOK.Font = value;
                uxDialogText.Font = value;
                uxClickHere.Font = value;
                // The old underlined font is disposed only after the link has switched to the new
                // one, so each change of font leaves one live link font.
                Font previousLinkFont = _linkFont;
                uxClickHere.LinkFont = _linkFont = new Font(value, FontStyle.Underline);
                if (previousLinkFont != null)
                    previousLinkFont.Dispose();
                chkDoNotDisplay.Font = value;
                Font = value;
            }
        }

        /// <summary>
        /// Get or set whether the user will see a do not show hint within the popup
        /// </summary>
        public bool HasDoNotShow
        {
            get { return chkDoNotDisplay.Visible; }
            set { chkDoNotDisplay.Visible = value; }
        }

        /// <summary>
        /// Get or Set the description before the click here text
        /// </summary>
        public string ClickHereDescriptiveText
        {
            get { return uxClickHere.Text; }
            set { uxClickHere.Text = value; }
        }

        /// <summary>
        /// Get or Set the click here link text
        /// </summary>
        public string ClickHereText
        {
            get { return uxClickHere.LinkText; }
            set { uxClickHere.LinkText = value; uxClickHere.Invalidate(); }
        }

        /// <summary>
        /// Get or Set the dialogs text
        /// </summary>
        public string DialogText
        {
            get { return uxDialogText.Text; }
            set { uxDialogText.Text = value; }
        }

        public Image NotifyImage
        {
            set { notifyImage.Image = value; }
        }

        private void RaiseClickHereClicked()
        {
            // Copying to a local means a handler removed between the null check and the call
            // cannot cause a null invocation.
            EventHandler clickClicked = ClickHereClicked;
            if (clickClicked != null)
            {
                clickClicked(this, EventArgs.Empty);
            }
        }

        public NotifyPopUp()
        {
            InitializeComponent();

            InitializeDefaults();
        }

        private void InitializeDefaults()
        {
            // Keeping the default font in a field lets Dispose release it; the ContentFont setter
            // also creates _linkFont here, so both fonts exist once construction finishes.
            ContentFont = _defaultFont = new Font("Arial", 10);
        }

        private int GetUseableWidth()
        {
            return GetUseableWidth(MaximumSize.Width);
        }

        private int GetUseableWidth(int width)
        {
            // The result is the form width less the label's left offset and a 29-pixel margin.
            return Width - uxDialogText.Left - 29;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            DialogResult = chkDoNotDisplay.Checked ? NotifyResultDoNotShow : NotifyResult;
            Close();
        }

        private void uxClickHere_LinkClicked(object sender, EventArgs e)
        {
            RaiseClickHereClicked();
        }

        private void NotifyPopUp_Load(object sender, EventArgs e)
        {
            // The height starts from the OK button plus 31 pixels of padding, then grows for each
            // visible part.
            int height = btnOK.Height + 31;

            if (HasDoNotShow)
            {
                height += chkDoNotDisplay.Height + 6;
            }

            using(var g = CreateGraphics())
            {
                if (!string.IsNullOrEmpty(DialogText))
                {
                    var dialogTextSize = GraphicsUtility.MeasureStringSize(g, DialogText, ContentFont);

                    // Ceiling division gives the wrapped line count: a text width of 500 with a
                    // usable width of 200 gives (500 + 199) / 200 = 3 lines, so the label becomes
                    // 3 * (text height + 3) tall.
                    int lines = (dialogTextSize.Width + GetUseableWidth() - 1) / GetUseableWidth();

                    // Text that fits on one line keeps the label's designer height.
                    if (lines > 1)
                    {
                        uxDialogText.Height = lines * (dialogTextSize.Height + 3);
                    }
                }

                height += uxDialogText.Height + 6;

                if (HasClickHere)
                {
                    var clickHereTextSize = GraphicsUtility.MeasureStringSize(g, ClickHereDescriptiveText + ClickHereText, ContentFont);

                    int clickHereLines = (clickHereTextSize.Width + GetUseableWidth() - 1) / GetUseableWidth();

                    if (clickHereLines > 1)
                    {
                        uxClickHere.Height = clickHereLines * (clickHereTextSize.Height + 3);
                    }

                    height += uxClickHere.Height + 6;
                }
            }

            var clientSize = ClientSize;
            // Only the height changes; the width set by the designer resources is kept.
            ClientSize = new Size(clientSize.Width, height);

            if (HasClickHere)
            {
                // The link is moved under the label, which may have grown taller above.
                uxClickHere.Top = uxDialogText.Bottom + 6;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            if (disposing)
            {
                // Both fonts are owned by this form, so they are released here after the base form
                // and its controls are disposed.
                _linkFont.Dispose();
                _defaultFont.Dispose();
            }
        }
    }
}
