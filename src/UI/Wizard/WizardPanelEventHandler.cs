/*
 * Handler signature for wizard panel events that carry WizardPanelEventArgs along with the sender.
 */
namespace SyteVia.Common.Windows.UI.Wizard
{
	public delegate void WizardPanelEventHandler(object sender, WizardPanelEventArgs e);
}
