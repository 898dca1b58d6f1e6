using System;

namespace SyteVia.Common.Windows.UI.Wizard
{
	public class WizardPanelEventArgs : EventArgs
	{
		/// <summary>
		/// Readonly and set once by the constructor. A null panel is stored as given.
		/// </summary>
		private readonly IWizardPanel _panel;

		public WizardPanelEventArgs(IWizardPanel panel)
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
