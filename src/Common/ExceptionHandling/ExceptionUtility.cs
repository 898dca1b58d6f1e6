using System;
using System.Diagnostics;
using System.Runtime.ExceptionServices;

namespace SyteVia.Common.ExceptionHandling
{
	public static class ExceptionUtility
	{
		/// <summary>
		/// Throws the exception again, keeping its original stack trace
		/// </summary>
		public static void PreserveStackTraceAndThrow(Exception e)
		{
			ExceptionDispatchInfo.Capture(e).Throw();
		}

		/// <summary>
		/// Reports the exception through Trace under the policy's name
		/// </summary>
		public static void HandleException(Exception e, string policy)
		{
			Trace.TraceError("{0}: {1}", policy, e);
		}
	}
}
