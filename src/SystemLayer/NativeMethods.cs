/*
 * Declares platform-invoke entry points in user32 and shell32: the active window's handle, sending
 * a window message, and the shell folder browser calls, which turn a special folder into an item
 * id list, show the browse dialog, read a path from an id list and get the shell allocator.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using SyteVia.Common.Windows.SystemLayer.NativeTypes;

namespace SyteVia.Common.Windows.SystemLayer
{
	internal static class NativeMethods
	{
		[DllImport("user32.dll")]
		public static extern IntPtr GetActiveWindow();

		/// <summary>
		/// EntryPoint and CharSet.Ansi bind this to the ANSI form, SendMessageA, so any string
		/// reached through lParam is read as ANSI.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Ansi)]
		public static extern IntPtr SendWindowsMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam);

		[DllImport("shell32.dll")]
		public static extern int SHGetSpecialFolderLocation(IntPtr hwndOwner, int nFolder, out IntPtr ppidl);

		[DllImport("shell32.dll", CharSet = CharSet.Ansi)]
		public static extern IntPtr SHBrowseForFolder(ref BROWSEINFO lpbi);

		[DllImport("shell32.dll", CharSet = CharSet.Ansi)]
		public static extern int SHGetPathFromIDList(IntPtr pidl, StringBuilder pszPath);

		/// <summary>
		/// The returned IMalloc is the shell's allocator, which frees the item id lists that the
		/// shell functions above hand back.
		/// </summary>
		[DllImport("shell32.dll")]
		public static extern int SHGetMalloc(out IMalloc ppMalloc);
	}
}
