/*
 * Selects all text of a text box when it takes focus with no mouse button held, or on the first
 * mouse release that leaves no selection; mouseActivated stops repeat select-alls until Leave
 * clears it.
 */
using System;
using System.Windows.Forms;
	
namespace SyteVia.Common.Windows
{
	public class TextBoxSelector
	{
		private bool mouseActivated;

		public TextBoxSelector(TextBoxBase textBox)
		{
			textBox.GotFocus += new EventHandler(textBox_GotFocus);
			textBox.Leave += new EventHandler(textBox_Leave);
			textBox.MouseUp += new MouseEventHandler(textBox_MouseUp);
		}

		private void textBox_GotFocus(object sender, EventArgs e)
		{
			if (Control.MouseButtons == MouseButtons.None)
			{
				((TextBoxBase)sender).SelectAll();
				mouseActivated = true;
			}
		}

		private void textBox_MouseUp(object sender, EventArgs e)
		{
			if (!mouseActivated)
			{
				// A selection made by dragging is kept as it is.
				if (((TextBoxBase)sender).SelectionLength == 0)
				{
					mouseActivated = true;
					((TextBoxBase)sender).SelectAll();
				}
			}
		}

		private void textBox_Leave(object sender, EventArgs e)
		{
			mouseActivated = false;
		}
	}
}
