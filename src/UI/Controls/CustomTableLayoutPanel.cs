/*
 * Subclasses TableLayoutPanel only to set its protected DoubleBuffered flag, reducing redraw
 * flicker.
 */
using System.Windows.Forms;

namespace SyteVia.Common.Windows.UI.Controls;

public class CustomTableLayoutPanel : TableLayoutPanel
{
    public CustomTableLayoutPanel() => this.DoubleBuffered = true;
}
