/*
 * Custom message box icons: names that share a value are aliases, and 128 and 129 are additions.
 */
namespace SyteVia.Common.Windows.UI
{
	public enum TalroroMessageBoxIcon
	{
		None = 0,
		Asterisk = 0x40,
		Error = 0x10,
		Exclamation = 0x30,
		Hand = 0x10,
		Information = 0x40,
		Question = 0x20,
		Stop = 0x10,
		Warning = 0x30,


		Delete = 128,
		Refund = 129,

	}
}
