// Stand-in for Microsoft's Updater Application Block: the events it raises (see Manifest.cs).
using System;

namespace Microsoft.ApplicationBlocks.Updater
{
	public delegate void DownloadStartedEventHandler(object sender, DownloadStartedEventArgs e);
	public delegate void DownloadProgressEventHandler(object sender, DownloadProgressEventArgs e);
	public delegate void DownloadCompletedEventHandler(object sender, ManifestEventArgs e);
	public delegate void DownloadErrorEventHandler(object sender, ManifestErrorEventArgs e);
	public delegate void DownloadRetryEventHandler(object sender, DownloadRetryEventArgs e);
	public delegate void ActivationInitializingEventHandler(object sender, ManifestEventArgs e);
	public delegate void ActivationInitializationAbortedEventHandler(object sender, ManifestEventArgs e);
	public delegate void ActivationStartedEventHandler(object sender, ManifestEventArgs e);
	public delegate void ActivationErrorEventHandler(object sender, ManifestErrorEventArgs e);
	public delegate void ActivationCompletedEventHandler(object sender, ActivationCompleteEventArgs e);

	public class ManifestEventArgs : EventArgs
	{
		public ManifestEventArgs(Manifest manifest)
		{
			Manifest = manifest;
		}

		public Manifest Manifest { get; private set; }
	}

	public class DownloadStartedEventArgs : ManifestEventArgs
	{
		public DownloadStartedEventArgs(Manifest manifest) : base(manifest) { }
	}

	public class ActivationCompleteEventArgs : ManifestEventArgs
	{
		public ActivationCompleteEventArgs(Manifest manifest) : base(manifest) { }
	}

	public class ManifestErrorEventArgs : ManifestEventArgs
	{
		public ManifestErrorEventArgs(Manifest manifest, Exception exception) : base(manifest)
		{
			Exception = exception;
		}

		public Exception Exception { get; private set; }
	}

	public class DownloadRetryEventArgs : ManifestErrorEventArgs
	{
		public DownloadRetryEventArgs(Manifest manifest, Exception exception) : base(manifest, exception) { }
	}

	public class DownloadProgressEventArgs : ManifestEventArgs
	{
		public DownloadProgressEventArgs(Manifest manifest, long bytesTransferred, long bytesTotal, int filesTransferred, int filesTotal) : base(manifest)
		{
			BytesTransferred = bytesTransferred;
			BytesTotal = bytesTotal;
			FilesTransferred = filesTransferred;
			FilesTotal = filesTotal;
		}

		public long BytesTransferred { get; private set; }

		public long BytesTotal { get; private set; }

		public int FilesTransferred { get; private set; }

		public int FilesTotal { get; private set; }
	}
}
