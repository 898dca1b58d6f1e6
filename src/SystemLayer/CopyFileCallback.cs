/*
 * Declares a file-copy progress callback, which receives both files, a caller state object, the
 * total size and the bytes copied so far and returns an action for the copy, plus combinable copy
 * option flags.
 */
using System;
using System.IO;

namespace SyteVia.Common.Windows.SystemLayer
{
	public delegate CopyFileCallbackAction	CopyFileCallback(FileInfo source, FileInfo destination, object state, long totalFileSize, long totalBytesTransferred);
	
	public enum CopyFileCallbackAction
	{
		Continue				= 0,
		Cancel					= 1,
		Stop					= 2,
		Quiet					= 3,
	}

	[Flags]
	public enum CopyFileOptions
	{
		None						= 0x00000000,
		FailIfDestinationExists		= 0x00000001,
		Restartable					= 0x00000002,	// Restart if destination file already exists
		AllowDecryptedDestination	= 0x00000008,
		All							= FailIfDestinationExists | Restartable | AllowDecryptedDestination,
	}



}
