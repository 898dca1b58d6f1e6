using System;
using System.Windows.Forms;
using SyteVia.Common.Windows.UI;

namespace SyteVia.Common.Communication
{
	/// <summary>
	/// Decides on retries of failed calls: a set number by itself, then as the user says
	/// </summary>
	public class RetryManager
	{
		private int _autoRetryCount = 3;
		private int _autoRetries;

		/// <summary>
		/// How many times a failed call is made again before the user is asked
		/// </summary>
		public int AutoRetryCount
		{
			get { return _autoRetryCount; }
			set { _autoRetryCount = value; }
		}

		/// <summary>
		/// Retries without asking while the automatic budget lasts, otherwise only if the user
		/// picks Retry. The count is reset to zero only after the retried call has returned.
		/// </summary>
		public void AutoRetryAndShowMessage(RetryEventArgs e)
		{
			if (ShouldRetry(e.Exception))
			{
				e.CallRetryFunction();
				_autoRetries = 0;
			}
		}

		/// <summary>
		/// Returns true for the first AutoRetryCount failures. Then it resets the count and asks
		/// the user. With the default of 3, the fourth failure in a row shows the message box.
		/// </summary>
		protected bool ShouldRetry(Exception exception)
		{
			if (_autoRetries < AutoRetryCount)
			{
				_autoRetries++;
				return true;
			}

			_autoRetries = 0;
			return TalroroMessageBox.Show(exception.Message, "Connection problem", TalroroMessageBoxButtons.RetryCancel, TalroroMessageBoxIcon.Warning) == DialogResult.Retry;
		}
	}
}
