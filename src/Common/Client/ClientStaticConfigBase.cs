using System.Globalization;
using System.Threading;

namespace SyteVia.Common.Client
{
	/// <summary>
	/// The calling program's fixed settings
	/// </summary>
	public abstract class ClientStaticConfigBase
	{
		public abstract string ProductName { get; }

		/// <summary>
		/// The process of the program being updated
		/// </summary>
		public abstract string ProcessName { get; }

		public abstract string ManifestApplicationID { get; }

		public abstract string ManifestURL { get; }

		/// <summary>
		/// The culture the program shows its texts in; null for the thread's own
		/// </summary>
		public virtual CultureInfo Culture
		{
			get { return null; }
		}

		/// <summary>
		/// Sets the thread's UI culture from Culture
		/// </summary>
		/// <returns>Whether it did</returns>
		public bool SetThreadCulture()
		{
			if (Culture == null)
				return false;

			Thread.CurrentThread.CurrentUICulture = Culture;
			return true;
		}
	}
}
