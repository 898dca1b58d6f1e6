using System;
using System.Collections;

namespace SyteVia.Common.Communication
{
	/// <summary>
	/// Base of the classes that talk to a server, offering their failed calls for a retry
	/// </summary>
	public abstract class CommBase : IDisposable
	{
		public event EventHandler<RetryEventArgs> Retry;

		/// <summary>
		/// Raises Retry for a failed call
		/// </summary>
		/// <returns>The arguments, as the handlers left them</returns>
		protected RetryEventArgs OnRetry(Delegate retryFunction, bool handled, ArrayList parameters, Exception exception)
		{
			RetryEventArgs e = new RetryEventArgs(retryFunction, handled, parameters, exception);
			if (Retry != null)
				Retry(this, e);
			return e;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
		}
	}
}
