using Microsoft.ApplicationBlocks.Updater;

namespace SyteVia.Common.Communication
{
	public class ClientRetryManager : RetryManager
	{
		/// <summary>
		/// Decides on a retry of the updater's download
		/// </summary>
		/// <returns>True to go on, false to give up</returns>
		public bool AutoRetryAndShowMessage(DownloadRetryEventArgs e)
		{
			return ShouldRetry(e.Exception);
		}
	}
}
