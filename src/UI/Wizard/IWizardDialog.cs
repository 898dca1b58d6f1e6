/*
 * Contract for a wizard host that exposes its Previous, Next and Finish controls, the container
 * that holds panel UI, and settable Display and Enabled flags.
 */
using System.Resources;
using System.Windows.Forms;

namespace SyteVia.Common.Windows.UI.Wizard
{
	public interface IWizardDialog
	{
		Control NavigatePreviousControl 
		{ 
			get;
		}

		Control NavigateNextControl
		{ 
			get;
		}

		Control NavigateFinishControl
		{ 
			get;
		}

		Control UserInterfaceContainerControl
		{ 
			get;
		}

		bool  Display
		{ 
			get;
			set;
		}

		bool Enabled
		{ 
			get;
			set;
		}
	}
}
