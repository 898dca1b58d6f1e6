using System;
using System.Collections;

namespace SyteVia.Common.Communication
{
	public class RetryEventArgs : EventArgs
	{
		private readonly Delegate _retryFunction;
		private readonly ArrayList _parameters;
		private readonly Exception _exception;
		private bool _handled;
		private bool _retryFunctionCalled;

		public RetryEventArgs(Delegate retryFunction, bool handled, ArrayList parameters, Exception exception)
		{
			_retryFunction = retryFunction;
			_handled = handled;
			_parameters = parameters;
			_exception = exception;
		}

		/// <summary>
		/// The call that failed
		/// </summary>
		public Delegate RetryFunction
		{
			get { return _retryFunction; }
		}

		public ArrayList Parameters
		{
			get { return _parameters; }
		}

		public Exception Exception
		{
			get { return _exception; }
		}

		/// <summary>
		/// Set where the caller is to throw the exception on
		/// </summary>
		public bool Handled
		{
			get { return _handled; }
			set { _handled = value; }
		}

		public bool RetryFunctionCalled
		{
			get { return _retryFunctionCalled; }
		}

		/// <summary>
		/// Makes the failed call again, with its parameters
		/// </summary>
		public void CallRetryFunction()
		{
			_retryFunctionCalled = true;
			_retryFunction.DynamicInvoke(_parameters == null ? null : _parameters.ToArray());
		}
	}
}
