/*
 * Custom message box button sets: values 0 to 5 match WinForms MessageBoxButtons, and 10 to 12 add
 * new pairs.
 */
namespace SyteVia.Common.Windows.UI
{
	public enum TalroroMessageBoxButtons
	{
		OK = 0,
		OKCancel = 1,
		AbortRetryIgnore = 2,
		YesNoCancel = 3,
		YesNo = 4,
		RetryCancel = 5,

		DeleteCancel = 10,
		RefundCancel = 11,
		RefundProcessCancel = 12,


	}
}
