/*
 * Contract for a wizard page that reports which navigation buttons apply, optionally names itself
 * and its previous and next targets for named navigation, receives an Initialize argument, and is
 * told when it is shown or hidden.
 */
using System.Resources;
using System.Windows.Forms;

namespace SyteVia.Common.Windows.UI.Wizard
{
	public interface IWizardPanel
	{
		bool SupportNamedNavigation
		{ 
			get;
		}

		string NavigateName
		{ 
			get;
		}

		string NavigateNamePreviousTarget
		{ 
			get;
		}

		string NavigateNameNextTarget
		{ 
			get;
		}

		bool CanNavigatePrevious
		{ 
			get;
		}

		bool CanNavigateNext
		{ 
			get;
		}

		bool CanNavigateFinish
		{ 
			get;
		}

		bool Enabled
		{ 
			get;
			set;
		}

		void Initialize(object args);
		
		/// <summary>
		/// Passes the reason for leaving, either wizard navigation or the wizard closing, and
		/// returns a bool answer.
		/// </summary>
		bool QueryNavigateFrom(NavigateFromReasons reason);

		void PanelShown();

		void PanelHidden();

	}

	public enum NavigateFromReasons
	{
		WizardNavigation,
		WizardClosing
	}
}
