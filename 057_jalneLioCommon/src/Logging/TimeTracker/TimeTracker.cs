/*
 * Gives a disposable execution-time scope from ExtendedLogger only when enabled. When disabled it
 * keeps no logger and returns null, which a using statement accepts.
 */
using System;
using System.Runtime.CompilerServices;
using jalneLio.Common.Logging.Log4Net;

namespace jalneLio.Common.Logging.TimeTracker
{
	public class TimeTracker
	{
		private readonly bool isEnabled;
		private readonly ExtendedLogger logger;

		public TimeTracker(ExtendedLogger logger, bool isEnabled)
		{
			this.isEnabled = isEnabled;
			if (!this.isEnabled)
				return;

			this.logger = logger;
		}

		public IDisposable LogExecutionTime([CallerMemberName] string method = "")
		{
			if (!isEnabled)
				return null;
			return logger.LogExecutionTime(method, method);
		}
	}
}
