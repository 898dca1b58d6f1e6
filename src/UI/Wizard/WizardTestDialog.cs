/*
 * Builds a wizard dialog in code: a fill panel serves as the panel container and a bottom strip
 * holds Previous, Next and Finish buttons, all handed to WizardDialog through its properties and
 * fields.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace SyteVia.Common.Windows.UI.Wizard
{
    public class WizardTestDialog : WizardDialog
    {
        private string _Title;
        private Panel _BottomPanel = new Panel();

        public WizardTestDialog(string title)
        {
            this._Title = title;
            this.DesignDialog();
        }

        private void DesignDialog()
        {
            this._BottomPanel = new Panel();
            this._BottomPanel.Height = 30;
            this._BottomPanel.Dock = DockStyle.Bottom;

            this._UserInterfaceContainer = new Panel();
            this._UserInterfaceContainer.Dock = DockStyle.Fill;

            this.Text = this._Title;

            // WinForms docks controls from the end of the collection first, so the bottom panel
            // takes its 30 pixels before the container fills what remains.
            this.Controls.AddRange(new Control[2] { this._UserInterfaceContainer, this._BottomPanel});

            this.NavigateFinishControl = new Button();
            this.NavigateFinishControl.Text = "Finish";
            // Buttons are laid out right to left with a 10-pixel margin and 5-pixel gaps; with a
            // 300-pixel strip and 75-pixel buttons, Finish sits at 215, Next at 135 and Previous
            // at 55.
            this.NavigateFinishControl.Left = this._BottomPanel.Width - (this.NavigateFinishControl.Width + 10);
            this.NavigateFinishControl.Anchor = AnchorStyles.Right;

            this.NavigateNextControl = new Button();
            this.NavigateNextControl.Text = "Next";
            this.NavigateNextControl.Left = this.NavigateFinishControl.Left - (this.NavigateNextControl.Width + 5);
            this.NavigateNextControl.Anchor = AnchorStyles.Right;

            this.NavigatePreviousControl = new Button();
            this.NavigatePreviousControl.Text = "Previous";
            this.NavigatePreviousControl.Left = this.NavigateNextControl.Left - (this.NavigatePreviousControl.Width + 5);
            this.NavigatePreviousControl.Anchor = AnchorStyles.Right;

            this._BottomPanel.Controls.AddRange(new Control[3] { this._PreviousControl, this._NextControl, this._FinishControl });
        }
    }
}
