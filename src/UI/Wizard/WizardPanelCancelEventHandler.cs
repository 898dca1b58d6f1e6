/*
 * Handler signature for wizard panel events that carry WizardPanelCancelEventArgs along with the
 * sender.
 */
namespace SyteVia.Common.Windows.UI.Wizard
{
	public delegate void WizardPanelCancelEventHandler(object sender, WizardPanelCancelEventArgs e);
}
