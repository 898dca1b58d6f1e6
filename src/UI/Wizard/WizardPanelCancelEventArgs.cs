using System.ComponentModel;

namespace SyteVia.Common.Windows.UI.Wizard
{
	public class WizardPanelCancelEventArgs : CancelEventArgs
	{
		/// <summary>
		/// Set once at construction. Handlers can set Cancel but cannot replace the panel.
		/// </summary>
		private readonly IWizardPanel _panel;

		public WizardPanelCancelEventArgs(IWizardPanel panel)
		{
			_panel = panel;
		}

		/// <summary>
		/// The panel the event is about
		/// </summary>
		public IWizardPanel Panel
		{
			get { return _panel; }
		}
	}
}
