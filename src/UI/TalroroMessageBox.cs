/*
 * Shows a modal dialog that stands in for MessageBox: each static Show overload builds a new
 * instance, calls SetUp to apply text, title, font and colours and to size the form, then
 * SetButtons to pick and label up to three buttons, optionally setIcon, and returns the
 * DialogResult from ShowDialog before the using declaration disposes the form. Sizing builds up
 * step by step and depends on call order: SetUp measures the text and sets width and height (or
 * applies a caller's Size), SetButtons raises the width to a minimum that fits the visible
 * buttons, and setIcon widens by 50 pixels when an image is set. The Resize handler keeps the
 * button strip centred, and the colour change handlers copy the form's colours onto the text box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyteVia.Common.Windows.UI.Controls;

namespace SyteVia.Common.Windows.UI
{
    /// <summary>
    /// A replacement object for the dotnet MessageBox
    /// </summary>
    public class TalroroMessageBox : System.Windows.Forms.Form
    {

        #region APILookups
        /// <summary>
        /// Edit control message identifiers that GetLine and GetLineCount pass to Message.Create.
        /// </summary>
        private const int EM_GETLINECOUNT = 186;
        private const int EM_LINEINDEX = 187;
        private const int EM_LINEFROMCHAR = 193;
        /// <summary>
        /// Starting margin of the minimum width. SetButtons adds the button strip width to it, so
        /// one button gives 50 + 110 = 160 pixels. Because it adds to the field, it is a one-time
        /// step per instance, which holds because each Show builds a fresh form.
        /// </summary>
        private int _minWidth = 50;
        /// <summary>
        /// Upper bound for the measured width, taken from the primary screen when the form is
        /// constructed; a 1920-pixel working area caps the width at 960. It does not limit a Size
        /// passed by the caller.
        /// </summary>
        private int _maxWidth = Screen.PrimaryScreen.WorkingArea.Width / 2;

        /// <summary>
        /// Shows text with an empty title and a single OK button. The form's own Size is passed
        /// with ResetSizing false, so it is ignored and the measured size is used.
        /// </summary>
        public static DialogResult Show(string text)
        {
            using TalroroMessageBox msgbox = new TalroroMessageBox();
            msgbox.SetUp(text, "", msgbox.Size, msgbox.Font, msgbox.BackColor, msgbox.ForeColor, false);
            msgbox.SetButtons(TalroroMessageBoxButtons.OK);
            return msgbox.ShowDialog();
        }

        public static DialogResult Show(string text, string title)
        {
            using TalroroMessageBox msgbox = new TalroroMessageBox();
            msgbox.SetUp(text, title, msgbox.Size, msgbox.Font, msgbox.BackColor, msgbox.ForeColor, false);
            msgbox.SetButtons(TalroroMessageBoxButtons.OK);
            return msgbox.ShowDialog();
        }

        public static DialogResult Show(string text, string title, TalroroMessageBoxButtons buttons)
        {
            using TalroroMessageBox msgbox = new TalroroMessageBox();
            msgbox.SetUp(text, title, msgbox.Size, msgbox.Font, msgbox.BackColor, msgbox.ForeColor, false);
            msgbox.SetButtons(buttons);
            return msgbox.ShowDialog();
        }

        public static DialogResult Show(string text, string title, TalroroMessageBoxButtons buttons, TalroroMessageBoxIcon icon)
        {
            using TalroroMessageBox msgbox = new TalroroMessageBox();
            msgbox.SetUp(text, title, msgbox.Size, msgbox.Font, msgbox.BackColor, msgbox.ForeColor, false);
            msgbox.SetButtons(buttons);
            // setIcon runs after SetButtons, so its 50-pixel widening is added on top of any
            // minimum width the buttons forced.
            msgbox.setIcon(icon);
            return msgbox.ShowDialog();
        }

        /// <summary>
        /// Passing ResetSizing true makes SetUp discard the measured width and height and apply the
        /// given size instead; SetButtons may still widen it to fit the buttons.
        /// </summary>
        public static DialogResult Show(string text, string title, TalroroMessageBoxButtons buttons, Size size)
        {
            using TalroroMessageBox msgbox = new TalroroMessageBox();
            msgbox.SetUp(text, title, size, msgbox.Font, msgbox.BackColor, msgbox.ForeColor, true);
            msgbox.SetButtons(buttons);
            return msgbox.ShowDialog();
        }

        public static DialogResult Show(string text, string title, TalroroMessageBoxButtons buttons, TalroroMessageBoxIcon icon, Size size)
        {
            using TalroroMessageBox msgbox = new TalroroMessageBox();
            msgbox.SetUp(text, title, size, msgbox.Font, msgbox.BackColor, msgbox.ForeColor, true);
            msgbox.SetButtons(buttons);
            msgbox.setIcon(icon);
            return msgbox.ShowDialog();
        }

        public static DialogResult Show(string text, string title, TalroroMessageBoxButtons buttons, Size size, Font font)
        {
            using TalroroMessageBox msgbox = new TalroroMessageBox();
            msgbox.SetUp(text, title, size, font, msgbox.BackColor, msgbox.ForeColor, true);
            msgbox.SetButtons(buttons);
            return msgbox.ShowDialog();
        }

        public static DialogResult Show(string text, string title, TalroroMessageBoxButtons buttons, TalroroMessageBoxIcon icon, Size size, Font font)
        {
            using TalroroMessageBox msgbox = new TalroroMessageBox();
            msgbox.SetUp(text, title, size, font, msgbox.BackColor, msgbox.ForeColor, true);
            msgbox.SetButtons(buttons);
            msgbox.setIcon(icon);
            return msgbox.ShowDialog();
        }

        /// <summary>
        /// The colours are assigned to the form in SetUp, and the colour change handlers then copy
        /// them onto the text box.
        /// </summary>
        public static DialogResult Show(string text, string title, Color backColor, Color foreColor)
        {
            using TalroroMessageBox msgbox = new TalroroMessageBox();
            msgbox.SetUp(text, title, msgbox.Size, msgbox.Font, backColor, foreColor, false);
            msgbox.SetButtons(TalroroMessageBoxButtons.OK);
            return msgbox.ShowDialog();
        }

        public static DialogResult Show(string text, string title, Color backColor, Color foreColor, TalroroMessageBoxButtons buttons)
        {
            using TalroroMessageBox msgbox = new TalroroMessageBox();
            msgbox.SetUp(text, title, msgbox.Size, msgbox.Font, backColor, foreColor, false);
            msgbox.SetButtons(buttons);
            return msgbox.ShowDialog();
        }

        public static DialogResult Show(string text, string title, Color backColor, Color foreColor, TalroroMessageBoxButtons buttons, TalroroMessageBoxIcon icon)
        {
            using TalroroMessageBox msgbox = new TalroroMessageBox();
            msgbox.SetUp(text, title, msgbox.Size, msgbox.Font, backColor, foreColor, false);
            msgbox.SetButtons(buttons);
            msgbox.setIcon(icon);
            return msgbox.ShowDialog();
        }

        public static DialogResult Show(string text, string title, Color backColor, Color foreColor, TalroroMessageBoxButtons buttons, Size size, Font font)
        {
            using TalroroMessageBox msgbox = new TalroroMessageBox();
            msgbox.SetUp(text, title, size, font, backColor, foreColor, true);
            msgbox.SetButtons(buttons);
            return msgbox.ShowDialog();
        }

        public static DialogResult Show(string text, string title, Color backColor, Color foreColor, TalroroMessageBoxButtons buttons, TalroroMessageBoxIcon icon, Size size, Font font)
        {
            using TalroroMessageBox msgbox = new TalroroMessageBox();
            msgbox.SetUp(text, title, size, font, backColor, foreColor, true);
            msgbox.SetButtons(buttons);
            msgbox.setIcon(icon);
            return msgbox.ShowDialog();
        }
        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // Components are released only when disposing is true, that is from Dispose() and not
            // from a finalizer; child controls are handled by base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Constructor

        public TalroroMessageBox()
        {
            // Builds the controls with their designer sizes, which SetUp and SetButtons later
            // adjust.
            InitializeComponent();
        }
        #endregion


        #region APICalls
        /// <summary>
        /// Get line of TextBox
        /// </summary>
        /// <param name="txt">The required TextBox</param>
        /// <returns>The index of the line</returns>
        private int GetLine(System.Windows.Forms.TextBox txt)
        {
            // Wraps EM_LINEFROMCHAR for the text box handle with both parameters zero and passes
            // it through the form's DefWndProc; the message's Result is read back as the line
            // index.
            Message wm = Message.Create(txt.Handle, EM_LINEFROMCHAR, IntPtr.Zero, IntPtr.Zero);
            base.DefWndProc(ref wm);
            return wm.Result.ToInt32();
        }

        /// <summary>
        /// Get line count of TextBox
        /// </summary>
        /// <param name="txt">The required TextBox</param>
        /// <returns>The line count</returns>
        private int GetLineCount(System.Windows.Forms.TextBox txt)
        {
            // Same pattern as GetLine, with EM_GETLINECOUNT; the Result is read back as the count.
            Message wm = Message.Create(txt.Handle, EM_GETLINECOUNT, IntPtr.Zero, IntPtr.Zero);
            base.DefWndProc(ref wm);
            return wm.Result.ToInt32();
        }
        #endregion

        #region CustomMethods
        /// <summary>
        /// Sets up the newley created MessageBox instance.
        /// </summary>
        /// <param name="Text">Text to display.</param>
        /// <param name="Title">MessageBox title.</param>
        /// <param name="Size">Size of MessageBox.</param>
        /// <param name="Font">Font of displayed text.</param>
        /// <param name="BackColor">The background colour of the MessageBox.</param>
        /// <param name="ForeColor">The foreground colour of the MessageBox.</param>
        /// <param name="ResetSizing">Whether the given size is applied instead of the measured one.</param>
        private void SetUp(string Text, string Title, Size Size, Font Font, Color BackColor, Color ForeColor, bool ResetSizing)
        {
            // The Text parameter shadows the form's Text property, so this.Text is the caption and
            // receives Title, while the Text parameter goes to the read-only text box.
            this.Text = Title;
            txt.Text = Text;
            // txt has no Font set in the designer, so through the ambient Font property it follows
            // this form font; the height calculation below reads txt.Font.
            this.Font = Font;
            // Assigning the colours raises BackColorChanged and ForeColorChanged, whose handlers
            // copy them onto txt.
            this.BackColor = BackColor;
            this.ForeColor = ForeColor;

            #region Size

            int newWidth;
            int newHeight;

            //measure the width of the text to be displayed
            SizeF singleLineStringSize = SizeF.Empty;
            // A Graphics for the form is needed to measure the text in pixels with the chosen
            // font; it is disposed at the end of the block.
            using (Graphics g = this.CreateGraphics())
            {
                singleLineStringSize = g.MeasureString(Text, Font);
            }
            // Width is the measured text width plus the icon panel width (63 from the designer,
            // counted even when no icon is shown) plus a 10-pixel margin; text measuring 300.4
            // pixels gives 300 + 63 + 10 = 373.
            newWidth = (int)singleLineStringSize.Width + leftPanel.Width + 10;

            //a max width
            if (newWidth > _maxWidth) newWidth = _maxWidth;

            // When ResetSizing is true the measured values are computed but not applied.
            if (!ResetSizing) this.Width = newWidth;

            // Height is the text box's LineCount (at least one, so empty text still gets a row)
            // times the text line height, plus the form's top and bottom padding (10 and 0 from
            // the designer), the 51-pixel button strip and 70 more; two lines at 13 pixels give 26
            // + 10 + 0 + 51 + 70 = 157.
            newHeight = (Math.Max(txt.LineCount, 1) * txt.Font.Height) + Padding.Top + Padding.Bottom + bottomPanel.Height + 70; //70 is offset to account for the icon height

            if (!ResetSizing) this.Height = newHeight;

            //set over-riding here
            if (ResetSizing) this.Size = Size;
            #endregion
        }

        /// <summary>
        /// Sets up the buttons across the bottom of the MessageBox
        /// </summary>
        /// <param name="buttonConfig">The TalroroMessageBoxButtons enum which is used to specify what <see cref="System.Windows.Forms.Button"/> should be visible.</param>
        private void SetButtons(TalroroMessageBoxButtons buttonConfig)
        {
            // Stays 0 when buttonConfig matches none of the cases. That leaves all buttons hidden,
            // with no AcceptButton or CancelButton assigned.
            int numOfVisibleButtons = 0;

            switch (buttonConfig)
            {
                // With a single button, button2 is used and later moved to button1's place.
                case TalroroMessageBoxButtons.OK:
                    numOfVisibleButtons = 1;
                    button2.Text = "OK";
                    button2.DialogResult = DialogResult.OK;
                    break;
                case TalroroMessageBoxButtons.OKCancel:
                    numOfVisibleButtons = 2;
                    button1.Text = "OK";
                    button1.DialogResult = DialogResult.OK;
                    button2.Text = "Cancel";
                    button2.DialogResult = DialogResult.Cancel;
                    break;
                case TalroroMessageBoxButtons.AbortRetryIgnore:
                    numOfVisibleButtons = 3;
                    button1.Text = "Abort";
                    button1.DialogResult = DialogResult.Abort;
                    button2.Text = "Retry";
                    button2.DialogResult = DialogResult.Retry;
                    button3.Text = "Ignore";
                    button3.DialogResult = DialogResult.Ignore;
                    break;
                case TalroroMessageBoxButtons.YesNoCancel:
                    numOfVisibleButtons = 3;
                    button1.Text = "Yes";
                    button1.DialogResult = DialogResult.Yes;
                    button2.Text = "No";
                    button2.DialogResult = DialogResult.No;
                    button3.Text = "Cancel";
                    button3.DialogResult = DialogResult.Cancel;
                    break;
                case TalroroMessageBoxButtons.YesNo:
                    numOfVisibleButtons = 2;
                    button1.Text = "Yes";
                    button1.DialogResult = DialogResult.Yes;
                    button2.Text = "No";
                    button2.DialogResult = DialogResult.No;
                    break;
                case TalroroMessageBoxButtons.RetryCancel:
                    numOfVisibleButtons = 2;
                    button1.Text = "Retry";
                    button1.DialogResult = DialogResult.Retry;
                    button2.Text = "Cancel";
                    button2.DialogResult = DialogResult.Cancel;
                    break;
                // Delete, Refund and Queue Refund all return DialogResult.OK, and Process Refund
                // returns Retry, so callers tell these choices apart by those standard results.
                case TalroroMessageBoxButtons.DeleteCancel:
                    numOfVisibleButtons = 2;
                    button1.Text = "Delete";
                    button1.DialogResult = DialogResult.OK;
                    button2.Text = "Cancel";
                    button2.DialogResult = DialogResult.Cancel;
                    break;
                case TalroroMessageBoxButtons.RefundCancel:
                    numOfVisibleButtons = 2;
                    button1.Text = "Refund";
                    button1.DialogResult = DialogResult.OK;
                    button2.Text = "Cancel";
                    button2.DialogResult = DialogResult.Cancel;
                    break;
                case TalroroMessageBoxButtons.RefundProcessCancel:
                    numOfVisibleButtons = 3;
                    button1.Text = "Queue Refund";
                    button1.DialogResult = DialogResult.OK;
                    button2.Text = "Process Refund";
                    button2.DialogResult = DialogResult.Retry;
                    button3.Text = "Cancel";
                    button3.DialogResult = DialogResult.Cancel;
                    break;
            }

            // This should setup the message box width and button positions
            // The aim is to make sure the the buttons and the text are centred along the bottom
            // and that there is adequate space for the buttons to be positioned next to each other.

            switch (numOfVisibleButtons)
            {
                // button2 is moved to button1's position at x = 0 and the inner panel shrinks to
                // one 110-pixel button. It is both AcceptButton and CancelButton, so Enter and Esc
                // each close the box with the single result.
                case 1:
                    button1.Visible = false;
                    button2.Visible = true;
                    button3.Visible = false;
                    bottomInnerPanel.Width = button1.Width;
                    button2.Location = button1.Location;
                    AcceptButton = button2;
                    CancelButton = button2;
                    break;
                case 2:
                    button1.Visible = true;
                    button2.Visible = true;
                    button3.Visible = false;
                    // Two 110-pixel buttons with the 6-pixel gap of the designer layout (button2
                    // at x = 116) give 226.
                    bottomInnerPanel.Width = button1.Width + button2.Width + 6;
                    AcceptButton = button1;
                    CancelButton = button2;
                    break;
                // The inner panel keeps its designer width of 342, which spans the three buttons
                // at x = 0, 116 and 232.
                case 3:
                    button1.Visible = true;
                    button2.Visible = true;
                    button3.Visible = true;
                    AcceptButton = button1;
                    CancelButton = button3;
                    break;
            }

            // Changing bottomInnerPanel.Width does not raise the form's Resize event, so centring
            // is run by hand here.
            OnResize(this, EventArgs.Empty);
            // The minimum is the 50-pixel margin plus the button strip: 160 for one button, 276
            // for two, 392 for three.
            _minWidth += bottomInnerPanel.Width;
            if (this.Width >= _minWidth) return;
            // Setting Width raises Resize, which centres the button strip again for the new width.
            this.Width = _minWidth;
        }

        /// <summary>
        /// Sets the icon on the left hand side of the MessageBox
        /// </summary>
        /// <param name="icon">The TalroroMessageBoxIcons enum which defines the icon to display.</param>
        private void setIcon(TalroroMessageBoxIcon icon)
        {
            // The icon column is shown even for a value matching no case, but the form is widened
            // only when an image was assigned.
            leftPanel.Visible = true;

            switch (icon)
            {
                case TalroroMessageBoxIcon.Exclamation:
                    pictureBox1.BackgroundImage = Common.Windows.Properties.Resources.msgbox_warning;
                    break;
                case TalroroMessageBoxIcon.Question:
                    pictureBox1.BackgroundImage = Common.Windows.Properties.Resources.msgbox_question;
                    break;
                case TalroroMessageBoxIcon.Refund:
                    pictureBox1.BackgroundImage = Common.Windows.Properties.Resources.msgbox_refund;
                    break;
                case TalroroMessageBoxIcon.Delete:
                    pictureBox1.BackgroundImage = Common.Windows.Properties.Resources.msgbox_delete;
                    break;
                case TalroroMessageBoxIcon.Asterisk:
                    pictureBox1.BackgroundImage = Common.Windows.Properties.Resources.msgbox_information;
                    break;
                case TalroroMessageBoxIcon.Error:
                    pictureBox1.BackgroundImage = Common.Windows.Properties.Resources.msgbox_error;
                    break;
            }

            // BackgroundImage is null from the designer on a new form, so null here means no case
            // matched.
            if (pictureBox1.BackgroundImage == null) return;
            // Makes room for the icon on top of any minimum width set by SetButtons, so a
            // 276-pixel two-button box becomes 326.
            this.Width = this.Width + 50;
        }
        #endregion

        #region EventHandlers

        /// <summary>
        /// Event handler which keeps the buttons at the bottom of the MessageBox centered even if it is resized.
        /// </summary>
        private void OnResize(object sender, EventArgs e)
        {
            // bottomPanel is docked to the bottom and spans the form's client width, so centring
            // inside it centres on the form; a 400-pixel panel with a 226-pixel strip puts the
            // strip at 200 - 113 = 87. Integer halving can leave the strip one pixel left of
            // centre.
            int panelCenter = bottomPanel.Width / 2;
            int panelElementCenter = bottomInnerPanel.Width / 2;
            bottomInnerPanel.Location = new System.Drawing.Point(panelCenter - panelElementCenter, bottomInnerPanel.Location.Y);
        }

        /// <summary>
        /// Handles a foreground colour has been changed.
        /// </summary>
        private void txt_ForeColorChanged(object sender, EventArgs e)
        {
            // Runs on the form's ForeColorChanged event and copies the form colour onto txt.
            txt.ForeColor = this.ForeColor;
        }

        /// <summary>
        /// Handles a background colour change.
        /// </summary>
        private void txt_BackColorChanged(object sender, EventArgs e)
        {
            // Runs on the form's BackColorChanged event so the text box background matches the
            // form.
            txt.BackColor = this.BackColor;
        }

        #endregion

        #region MyGeneratedCode
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// bottomPanel is docked at the bottom and holds bottomInnerPanel with the three buttons.
        /// leftPanel is docked left with the icon in pictureBox1 and stays hidden until setIcon
        /// runs. textPanel fills the rest and holds txt, a borderless, read-only multiline text
        /// box.
        /// </summary>
        private Panel bottomPanel;
        private Panel leftPanel;
        private PictureBox pictureBox1;
        private Panel textPanel;
        private TextBoxEx txt;
        private Panel bottomInnerPanel;
        /// <summary>
        /// All three buttons are 110 by 27 pixels and hidden until SetButtons shows the ones a
        /// configuration needs.
        /// </summary>
        private Button button2;
        private Button button1;
        private Button button3;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            bottomPanel = new Panel();
            bottomInnerPanel = new Panel();
            button2 = new Button();
            button1 = new Button();
            button3 = new Button();
            leftPanel = new Panel();
            pictureBox1 = new PictureBox();
            textPanel = new Panel();
            txt = new TextBoxEx();
            bottomPanel.SuspendLayout();
            bottomInnerPanel.SuspendLayout();
            leftPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
            textPanel.SuspendLayout();
            SuspendLayout();
            // 
            // bottomPanel
            // 
            bottomPanel.BackColor = Color.WhiteSmoke;
            bottomPanel.Controls.Add(bottomInnerPanel);
            bottomPanel.Dock = DockStyle.Bottom;
            bottomPanel.Location = new Point(0, 82);
            bottomPanel.Name = "bottomPanel";
            bottomPanel.Size = new Size(219, 51);
            bottomPanel.TabIndex = 1;
            // 
            // bottomInnerPanel
            // 
            bottomInnerPanel.Controls.Add(this.button2);
            bottomInnerPanel.Controls.Add(this.button1);
            bottomInnerPanel.Controls.Add(this.button3);
            bottomInnerPanel.Location = new Point(43, 12);
            bottomInnerPanel.Name = "bottomInnerPanel";
            bottomInnerPanel.Size = new Size(342, 27);
            bottomInnerPanel.TabIndex = 7;
            // 
            // button2
            // 
            this.button2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button2.Location = new System.Drawing.Point(116, 0);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(110, 27);
            this.button2.TabIndex = 7;
            this.button2.Text = "Button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Visible = false;
            // 
            // button1
            // 
            this.button1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button1.Location = new System.Drawing.Point(0, 0);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(110, 27);
            this.button1.TabIndex = 8;
            this.button1.Text = "Button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            // 
            // button3
            // 
            this.button3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button3.Location = new System.Drawing.Point(232, 0);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(110, 27);
            this.button3.TabIndex = 9;
            this.button3.Text = "Button3";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Visible = false;
            // 
            // leftPanel
            // 
            leftPanel.Controls.Add(pictureBox1);
            leftPanel.Dock = DockStyle.Left;
            leftPanel.Location = new Point(0, 10);
            leftPanel.Name = "leftPanel";
            leftPanel.Padding = new Padding(20, 0, 0, 0);
            leftPanel.Size = new Size(63, 72);
            leftPanel.TabIndex = 3;
            leftPanel.Visible = false;
            // 
            // pictureBox1
            // 
            pictureBox1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            pictureBox1.BackgroundImageLayout = ImageLayout.Stretch;
            pictureBox1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            pictureBox1.Location = new Point(25, 18);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(32, 32);
            pictureBox1.TabIndex = 0;
            pictureBox1.TabStop = false;
            // 
            // textPanel
            // 
            textPanel.Controls.Add(txt);
            textPanel.Dock = DockStyle.Fill;
            textPanel.Location = new Point(63, 10);
            textPanel.Name = "textPanel";
            textPanel.Size = new Size(156, 72);
            textPanel.TabIndex = 4;
            // 
            // txt
            // 
            txt.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            txt.BackColor = Color.White;
            txt.BorderStyle = BorderStyle.None;
            txt.Cursor = Cursors.IBeam;
            txt.Location = new Point(3, 18);
            txt.MaxLength = 0;
            txt.Multiline = true;
            txt.Name = "TextBox1";
            txt.ReadOnly = true;
            txt.Size = new Size(137, 34);
            txt.TabIndex = 1;
            txt.TabStop = false;
            // 
            // TalroroMessageBox
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            ClientSize = new Size(219, 133);
            Controls.Add(textPanel);
            Controls.Add(leftPanel);
            Controls.Add(bottomPanel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "TalroroMessageBox";
            Padding = new Padding(0, 10, 0, 0);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Form1";
            ForeColorChanged += new EventHandler(txt_ForeColorChanged);
            Resize += new EventHandler(OnResize);
            BackColorChanged += new EventHandler(txt_BackColorChanged);
            bottomPanel.ResumeLayout(false);
            bottomInnerPanel.ResumeLayout(false);
            leftPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
            textPanel.ResumeLayout(false);
            textPanel.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    
    }
}
