using System;

namespace SyteVia.DriverDetective.ExceptionLogging
{
	public static class ExceptionProvider
	{
		/// <summary>
		/// Attaches a value to the exception's data under the key, for whoever logs it
		/// </summary>
		public static void SetExceptionData(Exception e, string key, string value)
		{
			// The indexer replaces any value already stored under the same key.
			e.Data[key] = value;
		}
	}
}
