/*
 * Holds the interop shapes that the shell folder browser calls in NativeMethods need: its callback
 * delegate, its parameter block and the COM allocator interface.
 */
using System;
using System.Runtime.InteropServices;

namespace SyteVia.Common.Windows.SystemLayer.NativeTypes
{
	public delegate int BrowseCallbackProc(IntPtr hwnd, uint uMsg, IntPtr lParam, IntPtr lpData);

	/// <summary>
	/// The fields must stay in this order, because Sequential layout maps them one to one onto the
	/// native BROWSEINFO; the Ansi charset marshals lpszTitle as an ANSI string.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct BROWSEINFO
	{
		public IntPtr hwndOwner;
		public IntPtr pidlRoot;
		public IntPtr pszDisplayName;
		public string lpszTitle;
		public uint ulFlags;
		public BrowseCallbackProc lpfn;
		public IntPtr lParam;
		public int iImage;
	}

	/// <summary>
	/// The methods must keep this order to match the interface's vtable; PreserveSig hands back raw
	/// return values instead of turning them into exceptions.
	/// </summary>
	[ComImport]
	[Guid("00000002-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IMalloc
	{
		[PreserveSig]
		IntPtr Alloc(int cb);

		[PreserveSig]
		IntPtr Realloc(IntPtr pv, int cb);

		[PreserveSig]
		void Free(IntPtr pv);

		[PreserveSig]
		int GetSize(IntPtr pv);

		[PreserveSig]
		int DidAlloc(IntPtr pv);

		[PreserveSig]
		void HeapMinimize();
	}
}
